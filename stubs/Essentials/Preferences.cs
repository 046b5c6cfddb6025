// Stand-in for Xamarin.Essentials' Preferences: the served package only throws off a device.
// The values are kept in preferences.txt beside the program, one "key=value" a line, so that
// they are read again at the next start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly string path = Path.Combine(AppContext.BaseDirectory, "preferences.txt");

        static Dictionary<string, string> Load() => !File.Exists(path)
            ? new Dictionary<string, string>()
            : File.ReadAllLines(path).Select(line => line.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1]);

        public static string Get(string key, string defaultValue) =>
            Load().TryGetValue(key, out string value) ? value : defaultValue;

        public static int Get(string key, int defaultValue) =>
            int.TryParse(Get(key, null), out int value) ? value : defaultValue;

        public static bool Get(string key, bool defaultValue) =>
            bool.TryParse(Get(key, null), out bool value) ? value : defaultValue;

        public static void Set(string key, string value)
        {
            var values = Load();
            values[key] = value;
            File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
        }

        public static void Set(string key, int value) => Set(key, value.ToString());

        public static void Set(string key, bool value) => Set(key, value.ToString());
    }
}
