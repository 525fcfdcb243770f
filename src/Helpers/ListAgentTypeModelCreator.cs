/*
 * Builds the agent type choices for the settings UI: a first entry wrapping null, then one entry
 * for each AgentType value with its display name. A value that has no name in the dictionary is
 * still listed, labelled with the enum's ToString.
 */
using AtolRestClient.ClientV4.Enums;
using Plugin.App.UI.Models;
using System;
using System.Collections.Generic;

namespace Plugin.App.Helpers
{
    internal class ListAgentTypeModelCreator
    {
        private static readonly Dictionary<AgentType, string> _agentTypeDictionary = new Dictionary<AgentType, string>()
        {
            { AgentType.BankPayingAgent, "Банковский платёжный агент" },
            { AgentType.BankPayingSubagent, "Банковский платёжный субагент" },
            { AgentType.PayingAgent, "Платёжный агент" },
            { AgentType.PayingSubagent, "Платёжный субагент" },
            { AgentType.AttorneyAgent, "Поверенный" },
            { AgentType.ComissionAgent, "Комиссионер" },
            { AgentType.OtherAgent, "Иной агент" },
        };

        internal static List<AgentTypeModel> GetList()
        {
            var listModel = new List<AgentTypeModel>
            {
                new()
                {
                    AgentTypeVisibleName = "Без агента",
                    AgentTypeWrapper = new AgentTypeWrapper(null)
                }
            };

            // The order follows Enum.GetValues, which sorts by numeric value, not by the order of
            // the dictionary entries.
            foreach (AgentType value in Enum.GetValues(typeof(AgentType)))
            {
                // TryGetValue leaves visibleName null when the value has no entry, and that null
                // triggers the ToString fallback.
                _agentTypeDictionary.TryGetValue(value, out var visibleName);
                listModel.Add(new AgentTypeModel() { AgentTypeWrapper = new AgentTypeWrapper(value), AgentTypeVisibleName = visibleName ?? value.ToString() });
            }
            return listModel;
        }
    }
}
