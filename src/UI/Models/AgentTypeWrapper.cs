using AtolRestClient.ClientV4.Enums;

namespace Plugin.App.UI.Models
{
    /// <summary>
    /// A combo box can't select a null value, so "no agent" is a wrapper around null. Wrappers of
    /// the same value are equal, so a new wrapper selects the list's entry.
    /// </summary>
    public class AgentTypeWrapper
    {
        public AgentTypeWrapper(AgentType? agentType)
        {
            AgentType = agentType;
        }

        public AgentType? AgentType { get; }

        public override bool Equals(object obj) => obj is AgentTypeWrapper other && other.AgentType == AgentType;

        public override int GetHashCode() => AgentType.GetHashCode();
    }
}
