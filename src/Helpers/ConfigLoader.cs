/*
 * Loads the plugin settings from the JSON file at ConfigPathHelper.GetPath(), or returns a new
 * Config with default values when that file does not exist.
 */
using Newtonsoft.Json;
using Plugin.App.Models;
using System.IO;

namespace Plugin.App.Helpers
{
    internal static class ConfigLoader
    {
        public static IConfig ConfigLoad()
        {
            string path = ConfigPathHelper.GetPath();
            if (File.Exists(path))
            {
                return JsonConvert.DeserializeObject<Config>(File.ReadAllText(path));
            }
            else
                return new Config();
        }
    }
}
