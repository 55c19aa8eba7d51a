/*
 * Handler signatures for position changing and changed events, each taking the sender and its own
 * args type.
 */
namespace SyreRa.Components.Tabs;

public delegate void PositionChangingEventHandler(
    object sender,
    PositionChangingEventArgs e
);

public delegate void PositionChangedEventHandler(
    object sender,
    PositionChangedEventArgs e
);
