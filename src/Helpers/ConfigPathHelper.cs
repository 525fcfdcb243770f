/*
 * Builds the settings file path, atol_config.json inside the host's configs directory.
 */
using System.IO;

namespace Plugin.App.Helpers
{
    internal class ConfigPathHelper
    {
        public static string GetPath()
        {
            return Path.Combine(PluginContext.Integration.GetConfigsDirectoryPath(), "atol_config.json");
        }
    }
}
