/*
 * Shows purchase order details and, while the page is on screen, listens for a view-model message
 * that copies the latest comment, date format and attachment command into the chat display.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.PurchaseOrders;
namespace SyreRa.UI.Pages.MainTabs.Projects.PurchaseOrders;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PurchaseOrderDetailsPage : BaseAppPage<IPurchaseOrderDetailsPageViewModel>
{
    #region Constructors

    public PurchaseOrderDetailsPage()
	{
		this.InitializeComponent();
	}

    #endregion

    #region Methods

    protected override void OnAppearing()
    {
        // Subscribing here and unsubscribing in OnDisappearing limits chat updates to the time the
        // page is visible; the page itself is the subscriber key, so the unsubscribe call must use
        // the same message name.
        MessagingCenter.Instance.Subscribe<PurchaseOrderDetailsPageViewModel>(
            this, "UpdatePurchaseOrderDetailsPageChatDisplay", 
            (viewModel) => UpdateChatDisplay()
        );

        base.OnAppearing();
    }

    protected override void OnDisappearing()
    {
        MessagingCenter.Instance.Unsubscribe<PurchaseOrderDetailsPageViewModel>(
            this, "UpdatePurchaseOrderDetailsPageChatDisplay"
        );

        Model.PurchaseOrderTitle = string.Empty;

        base.OnDisappearing();
    }

    /// <summary>
    /// Updates the ChatDisplay with the latest comment when IsLatestCommentVisible is true.
    /// </summary>
    private void UpdateChatDisplay()
    {
        // When the latest comment is hidden, the message is ignored and the chat display keeps
        // whatever it showed before.
        if (Model.IsLatestCommentVisible)
        {
            // Force UI update on the main thread
            MainThread.BeginInvokeOnMainThread(() =>
            {
                ChatDisplay.UserDateFormat = Model.UserDateFormat;
                ChatDisplay.CommentToDisplay = Model.LatestComment;
                ChatDisplay.CommentAttachmentSelectedCommand = Model.HandleCommentAttachmentSelected;
            });
        }
    }

    #endregion
}
