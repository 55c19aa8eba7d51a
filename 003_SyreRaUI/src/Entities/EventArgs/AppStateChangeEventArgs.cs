/*
 * Carries an AppState value; it does not derive from System.EventArgs.
 */
using SyreRa.UI.Entities.Enums;

namespace SyreRa.UI.Entities.EventArgs;

public class AppStateChangeEventArgs
{
    public AppState AppState { get; set; }
}
