/*
 * Looks up a localized string by key in the Resources resource set and can upper- or lower-case it
 * with the given culture. It tries the given culture first, then the default lookup, then a
 * platform-suffixed key.
 */
using System;
using System.Globalization;
using System.Resources;
using Core.Entities.Shared.Strings;
using Microsoft.Maui.Devices;

namespace Core.Entities.Shared;

public class TranslateHelper
{
    public static string GetValue(CultureInfo cultureInfo, string key, bool allCaps = false, bool allLower = false)
    {
       
        // A new manager is created on each call rather than shared.
        var resourceManager = new ResourceManager(typeof(Resources));
        
        //Get Value normally with default device language
        string returnValue = null;
        try
        {
            returnValue = resourceManager.GetString(key, cultureInfo);
        }
        catch(Exception ex)
        {
            Console.WriteLine(ex);
        }

        //Get Value normally without default device language
        if(returnValue == null)
        {
            try
            {
                // Without a culture argument, this lookup uses the current UI culture.
                returnValue = resourceManager.GetString(key);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            
        }

        if (returnValue == null)
        {
            // For key "Title" on Android this asks for "Title_Android". Unlike the lookups above,
            // an exception here is not caught.
            string platformKey = $"{key}_{DeviceInfo.Platform}";
            returnValue = resourceManager.GetString(platformKey, cultureInfo); 
        }
        
        if(returnValue == null)
        {
            return string.Empty;
        }
        else
        {
            // allCaps is checked first, so when both flags are true the text is upper-cased.
            if(allCaps)
            {
                return returnValue.ToUpper(cultureInfo);
            }
            else if(allLower)
            {
                return returnValue.ToLower(cultureInfo);
            }
            else
            {
                return returnValue;
            }
            
        }
    }
}
