using System.Threading.Tasks;
using SyreRa.UI.Entities.Interfaces.Platform;

namespace SyreRa.UI.Entities.Implementations.SpeechRecognition;

/// <summary>
/// Platform subclasses start recording and push the recognised text through SetResult; GetResult
/// returns the last text stored, or null before any result.
/// </summary>
public abstract class SpeechRecognitionServiceBase : ISpeechRecognitionServiceBase
{
    private string _speechTextValue;
    public abstract void StartRecording();

    /// <summary>
    /// Gets its result
    /// </summary>
    /// <returns>Returns text</returns>
    public async Task<string> GetResult()
    {
        return await Task.FromResult(_speechTextValue);
    }

    /// <summary>
    /// Sets the result
    /// </summary>
    /// <param name="result">Sets the text</param>
    public void SetResult(string result)
    {
        _speechTextValue = result;
    }
}
