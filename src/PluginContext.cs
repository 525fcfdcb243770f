using AtolRestClient;
using Plugin.App.Models;
using Resto.Front.Api;
using Serilog;

namespace Plugin.App
{
    /// <summary>
    /// The front's services and the plug-in's own state, shared by its processors.
    /// </summary>
    internal static class PluginContext
    {
        public static IOperationService Operations { get; set; }
        public static IIntegrationService Integration { get; set; }
        public static ILog IikoLogger { get; set; }
        public static ILogger Logger { get; set; }
        public static AtolClient AtolClient { get; set; }
        public static IConfig Config { get; set; }

        /// <summary>
        /// The config and a client made from it are taken together, at start and on save.
        /// </summary>
        public static void SetConfig(IConfig config)
        {
            Config = config;
            AtolClient = new AtolClient(config.Login, config.Pwd, config.GroupCode, config.FFDVersion);
        }
    }
}
