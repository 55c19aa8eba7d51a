/*
 * Code-behind for a page typed by BaseAppPage to IMoveCommentTopicPageViewModel; its constructor
 * loads the XAML-defined UI.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.MoveComment;
using Syncfusion.Maui.TabView;

namespace SyreRa.UI.Pages.MainTabs.Communications.MoveComment;

public partial class MoveCommentTopicPage : BaseAppPage<IMoveCommentTopicPageViewModel>
{
	public MoveCommentTopicPage()
	{
		// Builds the controls declared in the page's XAML; they are not created before this call.
		InitializeComponent();
	}
}
