/*
 * One agent-type choice: the shown text and the wrapper it selects.
 */
namespace Plugin.App.UI.Models
{
    public class AgentTypeModel
    {
        public string AgentTypeVisibleName { get; set; }
        public AgentTypeWrapper AgentTypeWrapper { get; set; }
    }
}
