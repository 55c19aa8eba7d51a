/*
 * Extends the MAUI Android search bar handler so the magnifier icon is tinted with the text colour
 * and an inner layout's background is cleared.
 */
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace SyreRa.Handlers;

public class SearchBarExHandler : SearchBarHandler
{
    public SearchBarExHandler() : base(CustomMapper, CommandMapper)
    {
    }

    /// <summary>
    /// Copies the base mapper and adds two keys, so both custom mappers run alongside the standard
    /// ones during full mapping.
    /// </summary>
    public static readonly IPropertyMapper<ISearchBar, SearchBarHandler> CustomMapper =
    new PropertyMapper<ISearchBar, SearchBarHandler>(SearchBarHandler.Mapper)
    {
        ["IconColor"] = MapIconColor,
        [nameof(SearchBar)] = MapNoUnderline,
    };

    public override void UpdateValue(string propertyName)
    {
        base.UpdateValue(propertyName);

        // Base runs first so the new text colour is in place; a null colour leaves the current
        // icon tint.
        if (propertyName == SearchBar.TextColorProperty.PropertyName && VirtualView.TextColor is not null)
            SetIconColor(GetTextColor());
    }

    public void SetIconColor(global::Android.Graphics.Color value)
    {
        var icon = PlatformView.FindViewById(Resource.Id.search_mag_icon) as global::Android.Widget.ImageView;
        // SrcAtop keeps the icon's shape while replacing its colour; a missing icon view is
        // skipped.
        icon?.SetColorFilter(value, global::Android.Graphics.PorterDuff.Mode.SrcAtop);
    }

    public global::Android.Graphics.Color GetTextColor()
    {
        return VirtualView.TextColor.ToAndroid();
    }

    public static void MapIconColor(ISearchBarHandler handler, ISearchBar searchBar)
    {
        if (handler is SearchBarExHandler searchBarEx && searchBar.TextColor is not null)
            searchBarEx.SetIconColor(searchBarEx.GetTextColor());
    }

    public static void MapNoUnderline(SearchBarHandler handler, ISearchBar view)
    {
        // Walks children at indexes 0, 2, then 1; any missing or non-LinearLayout step stops
        // quietly without changes.
        var baseLayout1 = handler.PlatformView.GetChildAt(0) as global::Android.Widget.LinearLayout;
        var baseLayout2 = baseLayout1?.GetChildAt(2) as global::Android.Widget.LinearLayout;
        var baseLayout3 = baseLayout2?.GetChildAt(1) as global::Android.Widget.LinearLayout;

        if (baseLayout3 is not null)
            baseLayout3.Background = null;
    }

}
