/*
 * Base model for three-line list rows with an optional chevron and image, which the change-order
 * row models extend. Every property goes through SetProperty, so bindings update only when a newly
 * assigned value differs from the stored one.
 */
using SyreRa.UI.Entities.Enums;
using MvvmHelpers;

namespace SyreRa.UI.Entities.DisplayModels.Defaults
{
    public class DefaultThreeRowDisplayModel : ObservableObject
    {
        #region private variables
        private string? _chevronText;
        private string? _firstLabelText;
        private string? _secondLabelText;
        /// <summary>
        /// Defaults to false, so ShowChevron has to be set separately from ChevronText.
        /// </summary>
        private bool _showChevron;
        private string? _thirdLabelText;
        private string? _primaryImageSource;
        private string? _itemType;
        private int _itemId;
        #endregion

        #region public properties
        public string? ChevronText
        {
            get => _chevronText;
            set => SetProperty(ref _chevronText, value);
        }

        public string? FirstLabelText
        {
            get => _firstLabelText;
            set => SetProperty(ref _firstLabelText, value);
        }

        /// <summary>
        /// Unlike in DefaultOneRowDisplayModel, the item id here raises change notifications.
        /// </summary>
        public int ItemId
        {
            get => _itemId;
            set => SetProperty(ref _itemId, value);
        }

        /// <summary>
        /// Kept as a free string; nothing here checks its content.
        /// </summary>
        public string? ItemType
        {
            get => _itemType;
            set => SetProperty(ref _itemType, value);
        }

        public string? SecondLabelText
        {
            get => _secondLabelText;
            set => SetProperty(ref _secondLabelText, value);
        }

        public bool ShowChevron
        {
            get => _showChevron;
            set => SetProperty(ref _showChevron, value);
        }

        public string? ThirdLabelText
        {
            get => _thirdLabelText;
            set => SetProperty(ref _thirdLabelText, value);
        }

        public string? PrimaryImageSource
        {
            get => _primaryImageSource;
            set => SetProperty(ref _primaryImageSource, value);
        }
        #endregion
    }
}
