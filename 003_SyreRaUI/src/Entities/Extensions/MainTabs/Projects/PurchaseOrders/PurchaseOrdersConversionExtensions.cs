/*
 * Converts purchase-order responses into the display models the purchase-order screens bind to. A
 * purchase order's basic info becomes a list row with translated status text and its total. A line
 * item becomes a detail row whose second line reads as quantity, unit and unit cost. A file
 * attachment becomes a detail row with a file category, extension and size text, where
 * GetMediaAttachmentDisplayModel supplies the category if the attachment carries none. Purchase
 * orders can also become selectable items.
 */
using SyreRa.Components.MarkupExtensions;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Entities.Responses.Projects.PurchaseOrders;
using SyreRa.UI.Entities.DisplayModels.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Enums.MainTabs.Projects.PurchaseOrders;

namespace SyreRa.UI.Entities.Extensions.MainTabs.Projects.PurchaseOrders;

public static class PurchaseOrdersConversionExtensions
{
    public static PurchaseOrderListItemDisplayModel GetPurchaseOrderListItemDisplayModel(this PurchaseOrderBasicInfo purchaseOrderBasicInfo) => new()
    {
        FirstLabelText = purchaseOrderBasicInfo.DisplayName,
        SecondLabelText = purchaseOrderBasicInfo.IssuedTo,
        ThirdLabelText = TranslateExtension.GetValue(purchaseOrderBasicInfo.PurchaseOrderStatusType.ToString(), false, false),
        ShowChevron = true,
        PurchaseOrderTotal = purchaseOrderBasicInfo.Total,
		ItemType = purchaseOrderBasicInfo.PurchaseOrderStatusType is Core.Entities.Enums.PurchaseOrderStatusType.Declined or Core.Entities.Enums.PurchaseOrderStatusType.Void ? $"{TranslateExtension.GetValue("Declined", true, false)} & {TranslateExtension.GetValue("Voided", true, false)}" : string.Empty,
		PurchaseOrderStatusType = purchaseOrderBasicInfo.PurchaseOrderStatusType,
        ItemId = purchaseOrderBasicInfo.PurchaseOrderId,
        IssuedTo = purchaseOrderBasicInfo.ContractorPartnerID,
        PurchaseOrderVarianceType = purchaseOrderBasicInfo.PurchaseOrderVariance,
        Number = purchaseOrderBasicInfo.Number,
    };

    public static PurchaseOrderDetailListItemDisplayModel GetPurchaseOrderDetailListItemDisplayModel(
        this PurchaseOrderLineItem purchaseOrderLineItem, string currencySymbol) => new()
    {
        PrimaryText = purchaseOrderLineItem.Description,
        Amount = purchaseOrderLineItem.Total,
        SecondaryText =
            $"{purchaseOrderLineItem.Quantity:0.###} {(purchaseOrderLineItem.UnitType.IsBlank() ? string.Empty : purchaseOrderLineItem.UnitType + ' ')}x {purchaseOrderLineItem.UnitCost.GetCurrencyString(currencySymbol)}",
        ShowChevron = true,
        PurchaseOrderDetailListItemType = PurchaseOrderDetailListItemType.LineItem,
        ItemId = purchaseOrderLineItem.PurchaseOrderLineId,
        TempUniqueId = purchaseOrderLineItem.POLineTempId
    };

    /// <summary>
    /// Rows default to the File type; passing another PurchaseOrderDetailListItemType reuses the
    /// same attachment mapping for a different row kind.
    /// </summary>
    public static PurchaseOrderDetailListItemDisplayModel GetPurchaseOrderDetailListItemDisplayModel(
        this FileAttachment fileAttachment,
        PurchaseOrderDetailListItemType listItemType = PurchaseOrderDetailListItemType.File) => new()
    {
        PurchaseOrderDetailListItemType = listItemType,
        ItemId = fileAttachment.UserFileOId,
        PrimaryText = fileAttachment.FileAttachmentName,
        SecondaryText = fileAttachment.Description,
        SpecialFileType = fileAttachment.SpecialFileType ==
                          Core.Entities.Enums.SpecialFileType.DefaultValue
            ? GetMediaAttachmentDisplayModel(fileAttachment.FileAttachmentName, fileAttachment.IsPhoto)
            : fileAttachment.SpecialFileType,
        MediaThumbnailSource = fileAttachment.ThumbNailFileUrl,
        MainImageWithBytes = fileAttachment.DataArray,
        MediaExtension = !string.IsNullOrEmpty(fileAttachment.FileAttachmentName) &&
                         fileAttachment.FileAttachmentName.Contains('.') && !fileAttachment.IsPhoto
            ? fileAttachment.FileAttachmentName.Substring(
                fileAttachment.FileAttachmentName.LastIndexOf('.') + 1,
                fileAttachment.FileAttachmentName.Length -
                (fileAttachment.FileAttachmentName.LastIndexOf('.') + 1))
            : string.Empty,
        MediaItemGuid = fileAttachment.FileAttachmentGuid,
        IsPhoto = fileAttachment.IsPhoto,
        ChevronText = fileAttachment.SizeKB.ToMegaBytes()
    };

    /// <summary>
    /// Tests the name in a fixed order, PDF, document, video, presentation, then spreadsheet, so
    /// the first match wins; the photo flag gives Image only when no name test matches, and
    /// anything else stays DefaultValue.
    /// </summary>
    private static Core.Entities.Enums.SpecialFileType GetMediaAttachmentDisplayModel(string fileName, bool isPhoto) => fileName switch
    {
        _ when fileName.IsPdfFile() => Core.Entities.Enums.SpecialFileType.Pdf,
        _ when fileName.IsDocumentFile() => Core.Entities.Enums.SpecialFileType.Document,
        _ when fileName.IsVideoFile() => Core.Entities.Enums.SpecialFileType.Video,
        _ when fileName.IsPresentationFile() => Core.Entities.Enums.SpecialFileType.Presentation,
        _ when fileName.IsSpreadsheetFile() => Core.Entities.Enums.SpecialFileType.Spreadsheet,
        _ when isPhoto => Core.Entities.Enums.SpecialFileType.Image,
        _ => Core.Entities.Enums.SpecialFileType.DefaultValue,
    };

    /// <summary>
    /// isSelected defaults to false, so callers mark an order as selected explicitly.
    /// </summary>
    public static Components.DisplayModels.SelectableItemDisplayModel ConvertToDisplayModel(
        this PurchaseOrderBasicInfo purchaseOrder, bool isSelected = false) => new()
    {
        Description = purchaseOrder.DisplayName,
        IsSelected = isSelected,
        TypeId = purchaseOrder.PurchaseOrderId
    };
}
