using SyreRa.Core.Entities.Enums;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Communications
{
    /// <summary>
    /// Sent to a project's conversations (its name for the title, whether the user has only this
    /// project) or to the list of one kind of its topics (the chosen type).
    /// </summary>
    public class ConversationsPageDataTransfer
    {
        public bool IsSingleProjectUser { get; set; }

        public int ProjectId { get; set; }

        public string ProjectName { get; set; }

        public ProjectStatus ProjectStatus { get; set; }

        public ItemType SelectedType { get; set; }
    }
}
