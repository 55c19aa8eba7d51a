using System;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace SyreRa.Core.Entities.Messages;

/// <summary>
/// Only the member matching Type is expected to be set for a given image.
/// </summary>
public class ImageMessage
{
    public string Url { get; set; }
    public string Base64 { get; set; }
    public byte[] DataArray { get; set; }
    public ImageType Type { get; set; }
}

/// <summary>
/// Selects which ImageMessage member holds the image data.
/// </summary>
public enum ImageType
{
    Url,
    Base64,
    Bytes,
    // Names the senders and the handler use for the same three kinds.
    Normal = Url,
    Data = Bytes,
    DataArray = Bytes
}

/// <summary>
/// Carries the pressed image's data to whichever receiver handles the long press.
/// </summary>
public class ImageLongPressMessage : ValueChangedMessage<ImageMessage>
{
    public ImageLongPressMessage(ImageMessage message) : base(message)
    {
    }
}
