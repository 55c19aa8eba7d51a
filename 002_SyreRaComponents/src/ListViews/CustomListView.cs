namespace SyreRa.Components.ListViews;

/// <summary>
/// ListView drawn by the platform's custom list renderer.
/// </summary>
public class CustomListView : ListView
{
}
