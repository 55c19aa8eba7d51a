/*
 * Payloads for the MVVM messenger: HandleResultMessage carries an activity result (request code,
 * result code, returned intent), and StartActivityForResultMessage carries an intent to launch
 * together with an ActivityId.
 */
using Android.Content;
using Android.App;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace MAUI.Core.Messages;

public class HandleResultMessage(ResultMessage resultMessage) : ValueChangedMessage<ResultMessage>(resultMessage)
{
}

public class ResultMessage
{
    public int RequestCode { get; set; }

    public Result ResultCode { get; set; }

    public Intent Data { get; set; }
}

public class StartActivityForResultMessage(ImagePickerMessage imagePickerMessage) : ValueChangedMessage<ImagePickerMessage>(imagePickerMessage)
{
}

public class ImagePickerMessage
{
    public Intent Intent { get; set; }

    public int ActivityId { get; set; }
}
