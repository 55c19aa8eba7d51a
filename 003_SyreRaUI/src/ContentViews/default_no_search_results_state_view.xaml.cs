/*
 * Backs a MAUI content view whose layout lives entirely in its compiled XAML.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace SyreRa.UI.ContentViews;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DefaultNoSearchResultsStateView : ContentView 
{
	public DefaultNoSearchResultsStateView()
	{
		// Without this call the content declared in the XAML never appears.
		InitializeComponent();
	}
}
