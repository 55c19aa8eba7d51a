/*
 * Holds a web page URL handed in through navigation data and supplies it to the base web page
 * model. When the page's web content raises a navigation event, it sends true to the new media
 * labels page model, pops this page without animation and then clears the validation token.
 */
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.UI.Entities.Constants;
using SyreRa.UI.Entities.Enums;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.DeadEnds;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Shared;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;

namespace SyreRa.UI.Entities.PageModels.DeadEnds;

public class AttachPhotoPageViewModel :
    WebPageViewModel, IAttachPhotoPageViewModel
{
    #region Private Properties

    string _url = string.Empty;

    #endregion

    #region ViewModel Methods

    public AttachPhotoPageViewModel(
        IAnalyticsService analyticsService,
        IMessageDialogService dialogService,
        IUserDataHelper userDataHelper,
        INavigationHelper navigationHelper
    ) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
    }

    public override string Url
    {
        get => _url;
    }

    public override object TransferredData
    {
        set
        {
            // Any value that is not a string is ignored, so the URL stays as it was, which is
            // empty until a string arrives.
            if (value is not string url) return;

            _url = url;
        }
    }

    #endregion

    #region Public Methods

    protected override async void HandleNavigationAsync(
        string eventValue, string url, bool isEventParsed, bool isUrlParsed
    )
    {
        try
        {
            // The event and URL arguments are not inspected, so every navigation event leads to
            // this same exit.
            NavigationHelper.SendDataToModel<IAttachPhotoPageViewModel, INewMediaLabelsPageViewModel>(true);
            await NavigationHelper.PopAsync(Navigation, false);

            // The token is cleared only after the pop finishes; if sending or popping throws, the
            // exception is swallowed and the token keeps its value.
            ValidationToken = string.Empty;
        }
        catch (Exception)
        {
        }
    }

    #endregion

    /// <summary>
    /// Explicit interface implementation that forwards to the base IsBusy, so both names refer to
    /// the same flag.
    /// </summary>
    bool INavigatingViewModel.IsBusy
    {
        get => IsBusy;
        set => IsBusy = value;
    }

}
