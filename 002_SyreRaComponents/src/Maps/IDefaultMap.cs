/*
 * Describes a MAUI view that exposes a settable, observable range collection of custom pins.
 */
using Microsoft.Maui;
using MvvmHelpers;

namespace SyreRa.Components.Maps;

public interface IDefaultMap : IView
{
    ObservableRangeCollection<CustomPin> CustomPins { get; set; }
}
