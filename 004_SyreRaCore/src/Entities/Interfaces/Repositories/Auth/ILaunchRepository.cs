namespace SyreRa.Core.Entities.Interfaces.Repositories.Auth;

/// <summary>Registered at start; no caller uses a member yet.</summary>
public interface ILaunchRepository
{
}
