/*
 * Contract with two calls, StartAll and CancelAll, covering every job the implementation manages.
 */
namespace SyreRa.Core.Entities.Interfaces.BackgroundServices;

public interface ISyreRaJobManager
{
    void CancelAll();
    void StartAll();
}
