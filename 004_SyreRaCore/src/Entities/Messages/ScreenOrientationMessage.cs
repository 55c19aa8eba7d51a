/*
 * Defines three orientation requests, plus alias names that share their values, and a message that
 * carries one of these requests as its Value.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace SyreRa.Core.Entities.Messages;

public enum OrientationLockState
{
    /// <summary>
    /// The underlying values are 0, 1 and 2, and each alias below equals one of them, so a switch
    /// cannot list both an alias and its target.
    /// </summary>
    LockToLandscape,
    PreventLandscape,
    AllowAll,
    // Names the pages use for the same three requests.
    Landscape = LockToLandscape,
    MustBeLandscape = LockToLandscape,
    LandscapeLocked = LockToLandscape,
    Portrait = PreventLandscape,
    LockedToPortraitOnly = PreventLandscape,
    Unlocked = AllowAll
}

public class ScreenOrientationMessage : ValueChangedMessage<OrientationLockState>
{
    public ScreenOrientationMessage(OrientationLockState lockState) : base(lockState)
    {
    }
}
