using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Enums;

namespace SyreRa.UI.Entities.DisplayModels.Defaults
{
    /// <summary>
    /// A selectable row for a person (assignee, approver, notification recipient): the selectable
    /// item's id, name, group and selection, plus the person's picture or initials, assignee id and
    /// whether they confirmed an assignment.
    /// </summary>
    public class SelectableUserDisplayModel : SelectableItemDisplayModel
    {
        private string _thumbnailUrl;
        private string _avatarText;
        private ScheduleTaskAssigneeConfirmationType _confirmationType;
        private int _assigneeId;

        /// <summary>
        /// The list's name and the text its placeholder row (IsEmpty) shows when it has no one.
        /// </summary>
        public string ItemType { get; set; }

        public string EmptyPlaceHolderText { get; set; }

        public string ThumbnailUrl
        {
            get => _thumbnailUrl;
            set
            {
                _thumbnailUrl = value;
                OnPropertyChanged(nameof(ThumbnailUrl));
            }
        }

        public string AvatarText
        {
            get => _avatarText;
            set
            {
                _avatarText = value;
                OnPropertyChanged(nameof(AvatarText));
            }
        }

        public ScheduleTaskAssigneeConfirmationType ConfirmationType
        {
            get => _confirmationType;
            set
            {
                _confirmationType = value;
                OnPropertyChanged(nameof(ConfirmationType));
            }
        }

        public int AssigneeId
        {
            get => _assigneeId;
            set
            {
                _assigneeId = value;
                OnPropertyChanged(nameof(AssigneeId));
            }
        }
    }
}
