/*
 * One tax-system choice for the settings list: value and shown name.
 */
using AtolRestClient.Common.Enums;

namespace Plugin.App.UI.Models
{
    public class SnoModel
    {
        public Sno Sno { get; set; }
        public string SnoVisibleName { get; set; }
    }
}
