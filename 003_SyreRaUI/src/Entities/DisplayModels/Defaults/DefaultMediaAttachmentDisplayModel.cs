/*
 * Row model for one media attachment that adds image bytes, file details and upload data to the
 * two-row base. Only IsSelected and the two byte-array properties notify bindings; the rest are
 * plain auto-properties.
 */
using SyreRa.Core.Entities.Enums;
using System;

namespace SyreRa.UI.Entities.DisplayModels.Defaults
{
    public class DefaultMediaAttachmentDisplayModel : DefaultTwoRowDisplayModel
    {
        private byte[]? _mainImageWithBytes;
        private byte[]? _thumbnailImageWithBytes;
        private bool _isSelected;
        /// <summary>
        /// Starts as Guid.Empty until a caller assigns one.
        /// </summary>
        public Guid NewlyUploadedMediaGuid { get; set; } = Guid.Empty;

        public string MediaExtension { get; set; } = string.Empty;

        public string MediaThumbnailSource { get; set; }

        public SpecialFileType SpecialFileType { get; set; }

        public bool IsPhoto { get; set; }

        public int ProjectOrContractorId { get; set; }

        public DateTime UploadedDate { get; set; }

        public bool IsNewlyUploadedMedia { get; set; }

        /// <summary>
        /// Ticked by an approver who has seen the file; the row's check image follows it.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public byte[]? MainImageWithBytes 
        {
            get => _mainImageWithBytes; 
            set
            {
                _mainImageWithBytes = value;
                // Raised on every assignment, even when the same array is assigned again, unlike
                // SetProperty, which skips equal values. Changing bytes inside the array raises
                // nothing.
                OnPropertyChanged(nameof(MainImageWithBytes));
            }
        }

        public byte[]? ThumbnailImageWithBytes
        {
            get => _thumbnailImageWithBytes;
            set
            {
                _thumbnailImageWithBytes = value;
                OnPropertyChanged(nameof(ThumbnailImageWithBytes));
            }
        }
    }
}
