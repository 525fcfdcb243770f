// Stand-in for the ATOL REST client library (AtolRestClient): the enums the plug-in names, with
// the values that ../shared/atol-api.md gives them on the wire.
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace AtolRestClient.Common.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum Sno
    {
        [EnumMember(Value = "osn")] OSN,
        [EnumMember(Value = "usn_income")] Usn6,
        [EnumMember(Value = "usn_income_outcome")] Usn15,
        [EnumMember(Value = "envd")] Envd,
        [EnumMember(Value = "esn")] ESHD,
        [EnumMember(Value = "patent")] Patent,
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum VatType
    {
        [EnumMember(Value = "none")] None,
        [EnumMember(Value = "vat0")] Vat0,
        [EnumMember(Value = "vat10")] Vat10,
        [EnumMember(Value = "vat20")] Vat20,
    }

    public enum PaymentType { Cash = 0, Prepay = 2, Credit = 3, Other = 4 }

    /// <summary>
    /// FFD 1.05 is sent to the service's v4 addresses, FFD 1.2 to its v5 addresses.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum FFDVersion { Ffd105, Ffd12 }
}

namespace AtolRestClient.ClientV4.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AgentType
    {
        [EnumMember(Value = "bank_paying_agent")] BankPayingAgent,
        [EnumMember(Value = "bank_paying_subagent")] BankPayingSubagent,
        [EnumMember(Value = "paying_agent")] PayingAgent,
        [EnumMember(Value = "paying_subagent")] PayingSubagent,
        [EnumMember(Value = "attorney")] AttorneyAgent,
        [EnumMember(Value = "commission_agent")] ComissionAgent,
        [EnumMember(Value = "another")] OtherAgent,
    }
}
