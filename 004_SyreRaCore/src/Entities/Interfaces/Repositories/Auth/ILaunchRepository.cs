namespace SyreRa.Core.Entities.Interfaces.Repositories.Auth;

public interface ILaunchRepository
{
    /// <summary>Registered at start; no caller uses a member yet.</summary>
}
