using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AtolRestClient.Common.Enums;
using Newtonsoft.Json;
using Plugin.App.Helpers;
using Plugin.App.Models;
using Plugin.App.UI.Base;

namespace Plugin.App.UI.Models
{
    /// <summary>
    /// The settings dialog's data: the config as loaded, and the lists its fields choose from.
    /// </summary>
    public class AtolConfigEditorModel : BaseModel
    {
        public AtolConfigEditorModel()
        {
            Config = ConfigLoader.ConfigLoad();
            PaymentList = PaymentListCreator.GetList(Config);
        }

        public IConfig Config { get; }
        public List<SnoModel> SnoList { get; } = ListSnoModelCreator.GetList();
        public List<AgentTypeModel> AgentTypeList { get; } = ListAgentTypeModelCreator.GetList();
        public List<PaymentListItem> PaymentList { get; }
        public Array FfdVersions { get; } = Enum.GetValues(typeof(FFDVersion));

        /// <summary>
        /// Writes atol_config.json, and the running plug-in goes on with the new settings.
        /// </summary>
        public void Save()
        {
            Config.ActivePaymentTypes = PaymentList.Where(p => p.IsSelected).Select(p => p.ItemValue).ToList();
            File.WriteAllText(ConfigPathHelper.GetPath(), JsonConvert.SerializeObject(Config, Formatting.Indented));
            PluginContext.SetConfig(Config);
            SendMessage("Настройки сохранены", "Конфигурация Атол");
        }
    }
}
