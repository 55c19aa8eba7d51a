/*
 * Async hooks an implementer receives for app start, sleep and resume.
 */
using System.Threading.Tasks;

namespace SyreRa.UI.Entities.Interfaces.Common
{
    public interface IAppStateAware
    {
        Task OnResumeApplicationAsync();
        Task OnStartApplicationAsync();
        Task OnSleepApplicationAsync();
    }
}
