// Stand-in for BepInEx, the plug-in loader: only what the plug-in calls. The log goes to the console;
// the config file holds "key = value" lines under "[section]", each after a "## description" line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    public class BepInPlugin : Attribute
    {
        public readonly string GUID, Name;

        public BepInPlugin(string GUID, string Name, string Version) { (this.GUID, this.Name) = (GUID, Name); }
    }

    public class BepInDependency : Attribute
    {
        public enum DependencyFlags { HardDependency = 1 }

        public BepInDependency(string DependencyGUID, DependencyFlags Flags) { }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected ManualLogSource Logger { get; }
        public ConfigFile Config { get; }

        protected BaseUnityPlugin()
        {
            BepInPlugin info = GetType().GetCustomAttribute<BepInPlugin>();
            Logger = new ManualLogSource(info.Name);
            Config = new ConfigFile(Path.Combine(AppContext.BaseDirectory, "BepInEx", "config", info.GUID + ".cfg"));
        }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource(string sourceName)
    {
        public void LogInfo(object data) => Console.WriteLine($"[Info   :{sourceName}] {data}");
    }
}

namespace BepInEx.Configuration
{
    public class ConfigEntry<T> { public T Value { get; set; } }

    public class ConfigFile
    {
        private readonly string path;
        private readonly string[] saved;
        private readonly List<(string section, string text)> entries = new List<(string, string)>();

        public ConfigFile(string path)
        {
            this.path = path;
            saved = File.Exists(path) ? File.ReadAllLines(path) : new string[0];
        }

        // Takes the value the file held, else the default, then writes every bound entry back.
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            ConfigEntry<T> entry = new ConfigEntry<T> { Value = defaultValue };
            string current = null;
            foreach (string line in saved)
            {
                if (line.StartsWith("[")) current = line;
                else if (current == $"[{section}]" && line.Split('=', 2) is [string name, string value] && name.Trim() == key)
                {
                    entry.Value = (T)Convert.ChangeType(value.Trim(), typeof(T), CultureInfo.InvariantCulture);
                }
            }
            // Binding the same key twice here adds a second entry and writes it twice, whereas
            // BepInEx returns the entry already bound. The stub also writes only the description
            // and the value, without the type and default-value lines that BepInEx writes.
            entries.Add((section, $"\n## {description}\n{key} = {Convert.ToString(entry.Value, CultureInfo.InvariantCulture)}"));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, entries.GroupBy(e => e.section).Select(s => $"[{s.Key}]{string.Concat(s.Select(e => e.text))}\n"));
            return entry;
        }
    }
}
