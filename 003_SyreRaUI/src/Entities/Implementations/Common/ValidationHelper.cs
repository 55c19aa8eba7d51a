/*
 * Builds localized error messages for display, each a ValidationErrorModel with a title and
 * content. Most methods look up resource keys made from a prefix plus the numeric error code and
 * fall back to default strings when a lookup is blank. Multi-code methods append one bulleted line
 * per message to a caller-supplied prefix. The bullet characters and indentation differ on
 * Android. Two list lookups are delegated to IResourcesHelper.
 */
using SyreRa.Components.MarkupExtensions;
using SyreRa.Core.Entities.Exceptions;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Constants;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.Enums;
using SyreRa.UI.Entities.Interfaces.Common;
using Microsoft.Maui.Devices;
using System.Linq;

namespace SyreRa.UI.Entities.Implementations.Common;

public class ValidationHelper : IValidationHelper
{
    private IResourcesHelper _resourcesHelper;

    public ValidationHelper(IResourcesHelper resourcesHelper)
    {
        _resourcesHelper = resourcesHelper;
    }

    /// <summary>
    /// Delegates to the resources helper with key prefix "ErrorCodeTC" and the general exception
    /// code as its third argument.
    /// </summary>
    public string GetTimeClockErroMessages(List<int> errorCodes)
    {
        return _resourcesHelper.GetErrorMessage(errorCodes, "ErrorCodeTC", PresentationConstants.ErrorCodes.GeneralExceptionErrorCode);
    }

    public string GetSpecsAndSelectionsErrorMessages(List<int> errorCodes)
    {
        return _resourcesHelper.GetErrorMessage(errorCodes, "ErrorCodeSAS", -1600);
    }
    
    /// <summary>
    /// Code 5 looks up "ErrorCodeSC5" for content and "ErrorCodeSCT5" for title. Each falls back to
    /// a generic string when blank.
    /// </summary>
    public ValidationErrorModel GetSchedulingErrorMessage(int errorCode)
    {
        var content = $"ErrorCodeSC{errorCode}".GetValue();
        var title = $"ErrorCodeSCT{errorCode}".GetValue();
        var validationModel = new ValidationErrorModel
        {
            Content = content.IsBlank() ? "Error_Saving_Schedule".GetValue() : content,
            Title = title.IsBlank() ? "Oops_Error_Title".GetValue() : title
        };
        
        return validationModel;
    }
    
    public ValidationErrorModel GetPurchaseOrderErrorMessage(int errorCode)
    {
        var content = $"ErrorCodePO{errorCode}".GetValue();
        var title = $"ErrorCodePOT{errorCode}".GetValue();
        var validationModel = new ValidationErrorModel
        {
            Content = content.IsBlank() ? "Default_Error_Body".GetValue() : content,
            Title = title.IsBlank() ? "Oops_Error_Title".GetValue() : title
        };
        
        return validationModel;
    }
    
    /// <summary>
    /// Returns the default model unchanged if the general exception code appears anywhere. The
    /// first of the three cost-line codes adds a "Complete_CostLines" header line once, before its
    /// own line. After that header, Android nests later lines deeper with "○", while other
    /// platforms keep "\t•". For Android codes [A, costline] the result is prefix, "• A", "●
    /// Complete_CostLines", "○ costline text".
    /// </summary>
    public ValidationErrorModel GetPurchaseOrderErrorMessage(List<int> errorCodes, string messageBodyPrefix)
    {
        var validationModel = GetDefaultErrorMessage();
        
        if (errorCodes.Contains(PresentationConstants.ErrorCodes.GeneralExceptionErrorCode)) return validationModel;
        
        bool seenCostLineErrorCode = false;
        foreach (var errorCode in errorCodes)
        {
            if ((errorCode is PresentationConstants.ErrorCodes.PurchaseOrderLineItemVarianceCodeRequired or PresentationConstants.ErrorCodes.PurchaseOrderLineItemAcctCodeRequired or PresentationConstants.ErrorCodes.PurchaseOrderLineItemDescriptionRequired)
                && !seenCostLineErrorCode)
            {
                messageBodyPrefix = DeviceInfo.Platform == DevicePlatform.Android ? 
                    $"{messageBodyPrefix} \n\t● {"Complete_CostLines".GetValue()}" : 
                    $"{messageBodyPrefix} \n• {"Complete_CostLines".GetValue()}";
                
                seenCostLineErrorCode = true;
            }
            
            var content = $"ErrorCodePO{errorCode}".GetValue();
            // A code with no resource text discards everything built so far and returns the
            // default title and body.
            if (content.IsBlank()) return validationModel;

            messageBodyPrefix = seenCostLineErrorCode && DeviceInfo.Platform == DevicePlatform.Android ?
                $"{messageBodyPrefix} \n\t\t\t\t○ {content}" :
                $"{messageBodyPrefix} \n\t• {content}";
        }
        
        validationModel.Content = messageBodyPrefix;
        
        return validationModel;
    }

    /// <summary>
    /// The markup-digits code is skipped in the first pass. It is then rendered once per invalid
    /// name, with the name filled into the resource's {0}. Those lines therefore always follow the
    /// other codes' lines, and an empty name list adds none of them.
    /// </summary>
    public ValidationErrorModel GetSpecsAndSelectionCostLineErrorMessage(List<int> errorCodes, string messageBodyPrefix, List<string> invalidMarkupMarginTaxNames)
    {
        var validationModel = GetDefaultErrorMessage();
        
        foreach (var errorCode in errorCodes)
        {
            if (errorCode == PresentationConstants.ErrorCodes.EstimatingMarkupValueCannotExceed7Point2Digits) continue;
            
            var content = $"ErrorCodeSpecsAndSels{errorCode}".GetValue();
            messageBodyPrefix = GetFormattedValidationBodyMessage(messageBodyPrefix, content);
        }
        
        if (errorCodes.Contains(PresentationConstants.ErrorCodes.EstimatingMarkupValueCannotExceed7Point2Digits))
        {
            foreach (var invalidMarkupMarginTaxName in invalidMarkupMarginTaxNames)
            {
                var content = string.Format($"ErrorCodeSpecsAndSels{PresentationConstants.ErrorCodes.EstimatingMarkupValueCannotExceed7Point2Digits}".GetValue(), invalidMarkupMarginTaxName);
                messageBodyPrefix = GetFormattedValidationBodyMessage(messageBodyPrefix, content);
            }
        }

        validationModel.Content = messageBodyPrefix;
        
        return validationModel;
    }

    public ValidationErrorModel GetExceptionErrorMessage(Exception exception)
    {
        // Matches the exact message text only; any other exception, or null, gets the default
        // message.
        if (exception is not null && exception.Message == "Connection failure, please check your network connection.")
        {
            return new ValidationErrorModel
            {
                Title = "Connection_Lost_Title".GetValue(),
                Content = "UpdateFail_ConnectionLost_Body".GetValue()
            };
        }
        
        return GetDefaultErrorMessage();
    }

    /// <summary>
    /// Returns a new instance on each call, so callers here can overwrite its Content freely.
    /// </summary>
    public ValidationErrorModel GetDefaultErrorMessage() => new ValidationErrorModel
    {
        Title = "Oops_Error_Title".GetValue(),
        Content = "Default_Error_Body".GetValue()
    };

    /// <summary>
    /// A general exception code yields the default message. A config-changed code yields its own
    /// title and body alone, ignoring any other codes. Otherwise each code is appended under the
    /// "SaveRequiresFollowing" header.
    /// </summary>
    public ValidationErrorModel GetSpecsAndSelectionSaveErrorMessage(List<int> errorCodes)
    {
        var content = "SaveRequiresFollowing".GetValue();
        var validationModel = GetDefaultErrorMessage();
        
        if (errorCodes.Contains(PresentationConstants.ErrorCodes.GeneralExceptionErrorCode))
            return validationModel;

        if (errorCodes.Contains(PresentationConstants.ErrorCodes.EstimatingColumnConfigChangedWhileEditingEstimate))
        {
            validationModel.Title = "MarkupConfigHasChanged".GetValue();
            validationModel.Content = $"ErrorCodeSpecsAndSels{PresentationConstants.ErrorCodes.EstimatingColumnConfigChangedWhileEditingEstimate}".GetValue();
            return validationModel;
        }
        
        foreach (var errorCode in errorCodes)
        {
            var validationBody = $"ErrorCodeSpecsAndSels{errorCode}".GetValue();
            content = GetFormattedValidationBodyMessage(content, validationBody);
        }
        
        validationModel.Content = content;
        
        return validationModel;
    }
    
    /// <summary>
    /// Content ends up as the prefix plus one bullet per extension, using "●" on Android and "•"
    /// elsewhere, without the tab used by GetFormattedValidationBodyMessage. An empty list leaves
    /// just the prefix.
    /// </summary>
    public ValidationErrorModel GetMediaValidationErrorMessage(List<string> fileExtensions, string messageBodyPrefix)
    {
        var validationModel = new ValidationErrorModel
        {
            Content = "Default_Error_Body".GetValue(),
            Title = "Oops_Error_Title".GetValue()
        };
        
        messageBodyPrefix = fileExtensions.Aggregate(messageBodyPrefix, (current, extension) => 
            DeviceInfo.Platform == DevicePlatform.Android ? 
                $"{current} \n● {extension}" : 
                $"{current} \n• {extension}");
        
        validationModel.Content = messageBodyPrefix;
        
        return validationModel;
    }

    public ValidationErrorModel GetExtraChargeValidationErrorMessage(List<string> listOfErrors, string messageBodyPrefix)
    {
        var validationModel = new ValidationErrorModel
        {
            Content = "Error_ExtraCharge_Body".GetValue(),
            Title = "Oops_Error_Title".GetValue()
        };

        messageBodyPrefix = listOfErrors.Aggregate(messageBodyPrefix, (current, extension) =>
            DeviceInfo.Platform == DevicePlatform.Android ? $"{current} \n● {extension}" : $"{current} \n• {extension}");

        validationModel.Content = messageBodyPrefix;
        
        return validationModel;
    }
    
    /// <summary>
    /// The prefix is chosen by shouldReleaseChangeOrder, with the plural name placed into the
    /// resource's {0}. Each code then adds a line from "ErrorCodeChangeOrder{code}".
    /// </summary>
    public ValidationErrorModel GetChangeOrderValidationErrorModel(List<int> errorCodes, string customChangeOrderPluralName, bool shouldReleaseChangeOrder)
    {
        string messageBodyPrefix = string.Empty;

        if (shouldReleaseChangeOrder)
        {
            messageBodyPrefix = string.Format("Release_ChangeOrder_ValidationBody".GetValue(), customChangeOrderPluralName);
        }
        else
        {
            messageBodyPrefix = string.Format("Save_ChangeOrderDraft_ValidationBody".GetValue(), customChangeOrderPluralName);
        }
        
        var validationModel = GetDefaultErrorMessage();
        
        foreach (var errorCode in errorCodes)
        {
            var content = $"ErrorCodeChangeOrder{errorCode}".GetValue();       
            messageBodyPrefix = GetFormattedValidationBodyMessage(messageBodyPrefix, content);
        }
        
        validationModel.Content = messageBodyPrefix;
        
        return validationModel;
    }

    /// <summary>
    /// Adds a space, a newline and a bullet: "\t●" on Android, "•" elsewhere. "Fix:" plus "Name
    /// required" gives "Fix: \n• Name required" off Android.
    /// </summary>
    private string GetFormattedValidationBodyMessage(string messageBodyPrefix, string contentToAdd)
    {
        messageBodyPrefix = DeviceInfo.Platform == DevicePlatform.Android ?
            $"{messageBodyPrefix} \n\t● {contentToAdd}" :
            $"{messageBodyPrefix} \n• {contentToAdd}";

        return messageBodyPrefix;
    }
}
