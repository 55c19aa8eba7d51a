/*
 * Turns a list of error codes into a localized message by looking up prefix-plus-code keys in the
 * device's current culture. Texts that are found are joined one per line, and codes with no text
 * are counted into a trailing summary.
 */
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Common;
using SyreRa.Core.Entities.Interfaces.Platform;
using Core.Entities.Shared;

namespace SyreRa.Core.Common;

public class ResourcesHelper : IResourcesHelper 
{
   private readonly IDevice _device;
   public ResourcesHelper(IDevice device) 
    {
       _device = device;
    }

   public string GetErrorMessage(List<int> errorCodes, string prefix, int defaultErrorCode)
   {
      var errorStringToReturn = String.Empty;
      var numUnspecifiedErrors = 0;

      var defaultErrorMessage = $"{prefix}{defaultErrorCode}";

      foreach (var errorCode in errorCodes)
      {
         var valueForErrorCode = GetResourceValue(key: $"{prefix}{errorCode}");
         // With exactly one code and no text for it, the default code's text is returned instead:
         // prefix "Err", codes [7] and no "Err7" entry give the text stored for "Err" followed by
         // defaultErrorCode.
         if (valueForErrorCode.IsBlank() && errorCodes.Count == 1)
         {
            return GetResourceValue(key: defaultErrorMessage);
         }

         if (valueForErrorCode.IsBlank())
         {
            numUnspecifiedErrors++;
            continue;
         }

         errorStringToReturn += $"{valueForErrorCode}\n";
      }
      if(numUnspecifiedErrors > 0)
      {
         string errorString = "error";
         if(numUnspecifiedErrors > 1)
            errorString += "s";
         // Two found texts and three missing codes give "A\nB\n3 Unspecified errors occurred."; a
         // single missing code says "error". An empty list yields an empty string.
         errorStringToReturn += $"{numUnspecifiedErrors} Unspecified {errorString} occurred.";
      }

      return errorStringToReturn;
   }
   
   private string GetResourceValue(string key)
   {
      var cultureInfo = _device.GetCurrentCulture();
      return TranslateHelper.GetValue(cultureInfo: cultureInfo, key: key);
   }
}
