/*
 * Builds the web address for a project's file list, shown in a web view, from a project id handed
 * over on navigation. TransferredData stores that id, and Url reads it on every access, so the id
 * must be set before the web view asks for the address. Back navigation pops the page and then
 * clears the validation token.
 */
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Files;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;

using System.Globalization;
using System.Net;
using System.Threading.Tasks;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Files;

public class FilesListPageViewModel : WebPageViewModel, IFilesListPageViewModel
{

  #region Public Properties


  public override object TransferredData
  {
    set
    {
      // Any value that is not an int is ignored, and the previous ProjectId is kept.
      if (value is not int projectId)
      {
        return;
      }

      ProjectId = projectId;
    }
  }

  public override string Url
  {
    get
    {
      // InvariantCulture keeps the id as plain digits whatever the device locale; for example,
      // 12345 becomes "projectoid=12345".
      string urlSring = string.Format(CultureInfo.InvariantCulture,
        "shared/files.aspx?projectoid={0}",
        ProjectId);

      // The whole inner address, query included, is URL-encoded before being appended to the
      // client web-view base. Its "?" and "=" become %3F and %3D, so it travels as one value
      // instead of splitting the outer query.
      string fileUrl = $"{ClientConstants.SyreRaContractorClientWebViewBaseUri.AbsoluteUri}" +
                       $"{WebUtility.UrlEncode(ClientConstants.SyreRaBaseUri.AbsoluteUri + "mobile/" + urlSring)}";

      return fileUrl;
    }
  }

  #endregion


  #region Constructor


  public FilesListPageViewModel(IAnalyticsService analyticsService,
    IMessageDialogService dialogService,
    IUserDataHelper userDataHelper,
    INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
  {
    HandleNavigation = BaseCommand.FromTask(NavigateBackAsync);
  }

  #endregion


  #region Private Methods
  

  private async Task NavigateBackAsync()
  {
    await NavigationHelper.PopAsync<IFilesListPageViewModel>(Navigation);
    // The token is cleared only after the pop has finished.
    ValidationToken = string.Empty;
  }

  #endregion


  #region Protected Methods


  /// <summary>
  /// The body is empty, so web navigation events reported by the base class cause no action on this
  /// page.
  /// </summary>
  protected override void HandleNavigationAsync(string eventValue,
                                                string url,
                                                bool isEventParsed,
                                                bool isUrlParsed)
  {
  }

  #endregion

  /// <summary>
  /// The explicit interface member forwards to the base IsBusy, so both names read and write the
  /// same flag.
  /// </summary>
  bool INavigatingViewModel.IsBusy
  {
    get => IsBusy;
    set => IsBusy = value;
  }
}
