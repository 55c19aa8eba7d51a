// Stand-in for Syncfusion.Maui.TabView: callers only import its namespace (no member is used), so it holds the tab view as a plain content view.
namespace Syncfusion.Maui.TabView
{
	public class SfTabView : ContentView
	{
	}
}
