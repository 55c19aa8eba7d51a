/*
 * Turns numeric error codes, exceptions, file extensions and error lists into messages for time
 * clock, specs and selections, scheduling, purchase orders, change orders, media and extra
 * charges. The time clock and specs list methods return a plain string; the others return a
 * ValidationErrorModel. Several overloads take a messageBodyPrefix, and the cost line one also
 * takes the names of invalid markup, margin or tax entries. The change order method also takes a
 * custom plural name and a flag for whether the order is being released.
 */
using System.Collections.Generic;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using System;
using Syncfusion.Maui.Scheduler;

namespace SyreRa.UI.Entities.Interfaces.Common
{
    public interface IValidationHelper
    {
        string GetTimeClockErroMessages(List<int> errorCodes);
        string GetSpecsAndSelectionsErrorMessages(List<int> errorCodes);
        ValidationErrorModel GetSchedulingErrorMessage(int errorCode);
        ValidationErrorModel GetPurchaseOrderErrorMessage(int errorCode);
        ValidationErrorModel GetPurchaseOrderErrorMessage(List<int> errorCodes, string messageBodyPrefix);
        ValidationErrorModel GetSpecsAndSelectionCostLineErrorMessage(List<int> errorCodes, string messageBodyPrefix, List<string> invalidMarkupMarginTaxNames);
        ValidationErrorModel GetExceptionErrorMessage(Exception e);
        ValidationErrorModel GetMediaValidationErrorMessage(List<string> fileExtensions, string messageBodyPrefix);
        ValidationErrorModel GetDefaultErrorMessage();
        ValidationErrorModel GetSpecsAndSelectionSaveErrorMessage(List<int> errorCodes);
        ValidationErrorModel GetExtraChargeValidationErrorMessage(List<string> listOfErrors, string messageBodyPrefix);
        ValidationErrorModel GetChangeOrderValidationErrorModel(List<int> errorCodes, string customChangeOrderPluralName, bool shouldReleaseChangeOrder);
    }
}
