/*
 * Declares the Android speech recognition contract, adding a record-capability check and a handler
 * for activity results.
 */
using Android.App;
using Android.Content;
using Android.Speech;
using SyreRa.UI.Entities.Interfaces.Platform;

namespace SyreRa.Android.Interfaces;

public interface ISpeechRecognitionService : ISpeechRecognitionServiceBase
{
    bool CanRecord();
    void HandleResult(int requestCode, Result resultCode, Intent data);
}
