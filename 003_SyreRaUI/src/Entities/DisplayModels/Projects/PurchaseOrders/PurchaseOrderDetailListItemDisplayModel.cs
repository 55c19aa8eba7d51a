/*
 * Extends the two-row list item for an entry in a purchase order's detail list, with its type,
 * amount and media fields. Only MainImageWithBytes raises a change notification, so setting the
 * image bytes after the row is displayed updates the view; the other properties are read as they
 * stand when bound.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.Enums.MainTabs.Projects.PurchaseOrders;

namespace SyreRa.UI.Entities.DisplayModels.Projects.PurchaseOrders;

public class PurchaseOrderDetailListItemDisplayModel : DefaultTwoRowDisplayModel
{
    private byte[] _mainImageWithBytes;

    public PurchaseOrderDetailListItemType PurchaseOrderDetailListItemType { get; set; }
    public decimal Amount { get; set; }
    public string MediaThumbnailSource { get; set; }
    public SpecialFileType SpecialFileType { get; set; }
    public Guid TempUniqueId { get; set; }

    public byte[] MainImageWithBytes
    {
        get => _mainImageWithBytes;
        set
        {
            _mainImageWithBytes = value;
            OnPropertyChanged(nameof(MainImageWithBytes));
        }
    }
    public string MediaExtension { get; set; }
    public Guid MediaItemGuid { get; set; }
    public bool IsPhoto { get; set; }
}
