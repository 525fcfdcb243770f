/*
 * Settings object read from JSON by ConfigLoader; most properties get snake_case names through
 * JsonProperty.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using AtolRestClient.Common.Enums;
using AtolRestClient.ClientV4.Enums;

namespace Plugin.App.Models
{
    public class Config : IConfig
    {
        [JsonProperty("company_name")]
        public string CompanyName { get; set; }

        [JsonProperty("inn")]
        public string Inn { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("group_code")]
        public string GroupCode { get; set; }

        [JsonProperty("login")]
        public string Login { get; set; }

        [JsonProperty("pwd")]
        public string Pwd { get; set; }

        [JsonProperty("sno")]
        public Sno Sno { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        /// <summary>
        /// IsEnabled, ActivePaymentTypes and FFDVersion have no JsonProperty, so they use their C#
        /// names in JSON; RegisterCheckHelper sets IsEnabled to false on some error codes.
        /// </summary>
        public bool IsEnabled { get; set; }

        public List<string> ActivePaymentTypes { get; set; }

        public FFDVersion FFDVersion { get; set; }

        [JsonProperty("agent_type")]
        public AgentType? AgentType { get; set; }
    }
}
