/*
 * Code-behind for a XAML page typed through BaseAppPage to an ICommentVisibilityPageViewModel,
 * with its markup compiled at build time.
 */
using SyreRa.Components.Chat;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.Visibility;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Syncfusion.Maui.Core;

namespace SyreRa.UI.Pages.MainTabs.Communications.Visibility;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CommentVisibilityPage : BaseAppPage<ICommentVisibilityPageViewModel>
{
	public CommentVisibilityPage()
	{
		// Loads the page's XAML-declared elements, so it must run before any of them are used.
		InitializeComponent();
	}
}
