/*
 * Starts Android's speech recognizer activity and turns its result into one recognized string.
 * StartRecording launches the recognizer from MainActivity.Instance with request code 0.
 * HandleResult must then receive that activity result, and it passes the top match, or null, to
 * the base class's SetResult.
 */
using Android.App;
using Android.Content;
using Android.Speech;
using SyreRa.Android.Interfaces;
using SyreRa.UI.Entities.Implementations.SpeechRecognition;
using SyreRa.UI.Entities.Interfaces.Platform;

#nullable disable
namespace SyreRa.Android.Platform
{
    public class SpeechRecognitionService : SpeechRecognitionServiceBase, ISpeechRecognitionService, ISpeechRecognitionServiceBase
    {
        public bool CanRecord()
        {
            string deviceMicrophone = "android.hardware.microphone";
            return deviceMicrophone == "android.hardware.microphone";
        }

        public override void StartRecording()
        {
            var speechIntent = new Intent(RecognizerIntent.ActionRecognizeSpeech);
            speechIntent.PutExtra(RecognizerIntent.ExtraLanguageModel, RecognizerIntent.LanguageModelFreeForm);
            // The silence extras are in milliseconds: 1500 ms of silence ends input, and 15000 ms
            // is the minimum listening length requested. Recognizers may treat these only as
            // hints.
            speechIntent.PutExtra("android.speech.extras.SPEECH_INPUT_COMPLETE_SILENCE_LENGTH_MILLIS", 1500);
            speechIntent.PutExtra("android.speech.extras.SPEECH_INPUT_POSSIBLY_COMPLETE_SILENCE_LENGTH_MILLIS", 1500);
            speechIntent.PutExtra("android.speech.extras.SPEECH_INPUT_MINIMUM_LENGTH_MILLIS", 15000);
            // Only one match is requested, which is why HandleResult reads index 0.
            speechIntent.PutExtra(RecognizerIntent.ExtraMaxResults, 1);
            speechIntent.PutExtra(RecognizerIntent.ExtraLanguage, Java.Util.Locale.Default);

            ((Activity)MainActivity.Instance).StartActivityForResult(speechIntent, 0);
        }

        public void HandleResult(int requestCode, Result resultCode, Intent data)
        {
            // A cancelled or other non-OK result, and an OK result with an empty match list, both
            // report null.
            if (resultCode == Result.Ok)
            {
                var matches = data.GetStringArrayListExtra(RecognizerIntent.ExtraResults);
                if (matches.Count != 0)
                {
                    SetResult(matches[0]);
                    return;
                }
            }
            SetResult(null);
        }
    }
}
