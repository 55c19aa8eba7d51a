/*
 * Map control that carries its own observable collection of custom pins, distinct from the base
 * map's pin list.
 */
using Microsoft.Maui.Controls.Maps;
using MvvmHelpers;
using Map = Microsoft.Maui.Controls.Maps.Map;

namespace SyreRa.Components.Maps
{
    public class DefaultMap : Map, IDefaultMap
    {
        public ObservableRangeCollection<CustomPin> CustomPins { get; set; } = new ObservableRangeCollection<CustomPin>();     
    }
}
