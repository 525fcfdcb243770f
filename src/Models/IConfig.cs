/*
 * The settings the plug-in runs with: the seller's details printed on receipts, the ATOL login and
 * group, which payment types trigger a receipt, the FFD version and an optional agent type.
 */
using System.Collections.Generic;
using AtolRestClient.ClientV4.Enums;
using AtolRestClient.Common.Enums;

namespace Plugin.App.Models
{
    public interface IConfig
    {
        string CompanyName { get; set; }
        string Inn { get; set; }
        string Address { get; set; }
        string GroupCode { get; set; }
        string Login { get; set; }
        string Pwd { get; set; }
        Sno Sno { get; set; }
        string Email { get; set; }
        bool IsEnabled { get; set; }
        List<string> ActivePaymentTypes { get; set; }
        FFDVersion FFDVersion { get; set; }
        AgentType? AgentType { get; set; }
    }
}
