using SyreRa.Core.Entities.Interfaces.Repositories.Auth;

namespace SyreRa.Core.Repositories.Auth;

/// <summary>
/// Registered at start; no caller uses a member of it yet.
/// </summary>
public class LaunchRepository : ILaunchRepository
{
}
