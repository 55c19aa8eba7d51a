using MvvmHelpers;

namespace SyreRa.UI.Entities.DisplayModels.Defaults
{
    /// <summary>
    /// Base for two-line list rows (primary and secondary text, a chevron and its text, a
    /// right-hand image); every property raises change notifications through SetProperty.
    /// </summary>
    public class DefaultTwoRowDisplayModel : ObservableObject
    {
        #region private variables
        private int _itemId;
        private string? _itemType;
        private string? _primaryText;
        private string? _secondaryText;
        private string? _chevronText;
        private string? _rightImageSource;
        private bool _isEmpty;
        private bool _showChevron;
        private bool _isAddButton;
        #endregion

        #region public properties
        public int ItemId
        {
            get => _itemId;
            set => SetProperty(ref _itemId, value);
        }

        public string? ItemType
        {
            get => _itemType;
            set => SetProperty(ref _itemType, value);
        }

        public string? PrimaryText
        {
            get => _primaryText;
            set => SetProperty(ref _primaryText, value);
        }

        public string? SecondaryText
        {
            get => _secondaryText;
            set => SetProperty(ref _secondaryText, value);
        }

        public string? ChevronText
        {
            get => _chevronText;
            set => SetProperty(ref _chevronText, value);
        }

        public string? RightImageSource
        {
            get => _rightImageSource;
            set => SetProperty(ref _rightImageSource, value);
        }

        public bool ShowChevron
        {
            get => _showChevron;
            set => SetProperty(ref _showChevron, value);
        }

        /// <summary>
        /// Marks the placeholder row shown when a list has nothing to show.
        /// </summary>
        public bool IsEmpty
        {
            get => _isEmpty;
            set => SetProperty(ref _isEmpty, value);
        }

        /// <summary>
        /// Marks the "add" row a list shows after its items.
        /// </summary>
        public bool IsAddButton
        {
            get => _isAddButton;
            set => SetProperty(ref _isAddButton, value);
        }
        #endregion
    }
}
