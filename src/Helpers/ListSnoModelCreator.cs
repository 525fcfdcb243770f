/*
 * Builds one SnoModel for each Sno enum value for the settings UI, labelled from the dictionary,
 * or with the enum name when the dictionary has no entry.
 */
using Plugin.App.UI.Models;
using System.Collections.Generic;
using System;
using AtolRestClient.Common.Enums;

namespace Plugin.App.Helpers;

internal class ListSnoModelCreator
{
    private static readonly Dictionary<Sno, string> _snoDictionary = new Dictionary<Sno, string>()
        {
                { Sno.Usn6, "УСН (доходы)" },
                { Sno.Usn15, "УСН (доходы минус расходы)" },
                { Sno.OSN, "Общая СН" },
                { Sno.ESHD, "Единый с/х налог" },
                { Sno.Envd, "ЕНВД" },
                { Sno.Patent, "Патент" }
        };

    internal static List<SnoModel> GetList()
    {
        var listModel = new List<SnoModel>();
        // Each enum value is listed in Enum.GetValues numeric order, so a new Sno member becomes a
        // choice even without a label.
        foreach (Sno value in Enum.GetValues(typeof(Sno)))
        {
            _snoDictionary.TryGetValue(value, out var visibleName);
            listModel.Add(new SnoModel() { Sno = value, SnoVisibleName = visibleName ?? value.ToString() });
        }
        return listModel;
    }
}
