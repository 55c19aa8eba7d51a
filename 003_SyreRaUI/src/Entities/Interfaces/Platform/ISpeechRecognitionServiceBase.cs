/*
 * StartRecording begins capture, GetResult awaits the text, and SetResult stores a result.
 */
namespace SyreRa.UI.Entities.Interfaces.Platform
{
    public interface ISpeechRecognitionServiceBase
    {
        void StartRecording();
        Task<string> GetResult();
        void SetResult(string result);
    }
}
