/*
 * Turns an image data URL into raw bytes, the image subtype used as a file extension, and a
 * generated file name. It returns null for blank input, for text with no image data URL, or for
 * base64 that fails to decode.
 */
using System.Text.RegularExpressions;

namespace SyreRa.UI.Entities.Implementations.Common
{
    public static class DecodeBase64Image
    {
        public static (byte[] Bytes, string ImageExtension, string FileName)? Decode(string? dataUrl)
        {
            if (string.IsNullOrWhiteSpace(dataUrl))
            {
                return null;
            }

            // Match the data URL (e.g. "data:image/png;base64,...")
            var match = Regex.Match(dataUrl, @"data:image\/(.*?);base64,(.*)");
            if (!match.Success)
            {
                return null;
            }

            var imageExtension = match.Groups[1].Value;
            var base64 = match.Groups[2].Value;

            byte[] bytes;
            try
            {
                bytes = Convert.FromBase64String(base64);
            }
            catch (FormatException)
            {
                return null;
            }

            // Build a file name
            var fileName = $"image_{DateTime.Now:yyyyMMdd_HHmmss}.{imageExtension}";
            return (bytes, imageExtension, fileName);
        }
    }
}
