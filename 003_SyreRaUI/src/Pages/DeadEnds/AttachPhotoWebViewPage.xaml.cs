/*
 * Page bound to IAttachPhotoPageViewModel whose only logic of its own pops the page off the
 * navigation stack.
 */
using SyreRa.UI.Entities.Interfaces.DeadEnds;

namespace SyreRa.UI.Pages.DeadEnds
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AttachPhotoWebViewPage : BaseAppPage<IAttachPhotoPageViewModel>
	{
		public AttachPhotoWebViewPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Declared async void to match the event handler signature.
		/// </summary>
		private async void NavigateBack(object sender, EventArgs args)
		{
			await Navigation.PopAsync();
		}
	}
}
