/*
 * Shows one contact activity in a web view. TransferredData stores the activity id from the passed
 * data and the contact id from the shared contact helper. Url builds the web address from the two
 * ids, HandleNavigation goes back after a short wait, and ClearModelData resets the helper and
 * both ids.
 */
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Contacts;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Contacts;
using SyreRa.UI.Entities.Interfaces.Navigation;
using System.Globalization;
using System.Net;
using static SyreRa.UI.Entities.Commands.BaseCommand;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Contacts;
public class ContactActivityDetailPageViewModel : WebPageViewModel, IContactActivityDetailsPageViewModel
{
    private readonly ICurrentContactHelper _contactHelper;
    private int _currentContactActivityId;
    private int _currentContactId;

    public ContactActivityDetailPageViewModel(ICurrentContactHelper contactHelper,
                                        IAnalyticsService analyticsService,
                                        IMessageDialogService dialogService,
                                        IUserDataHelper userDataHelper,
                                        INavigationHelper navigationHelper)
                : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _contactHelper = contactHelper;

        HandleNavigation = FromTask(BackToContactDetailsAsync);
    }

    /// <summary>
    /// Sets the TransferredData.
    /// </summary>
    public override object TransferredData
    {
        set
        {
            if (value is not ContactAcitivityDataTransfer dataToTransfer) return;

            // The contact id is taken from the shared helper when the data arrives, not from the
            // transferred data.
            _currentContactId = _contactHelper.CurrentContact.ContactId;
            _currentContactActivityId = dataToTransfer.ContactActivity.ActivityId;
        }
    }

    /// <summary>
    /// Rebuilt on each read, so after ClearModelData it holds -1 for both ids.
    /// </summary>
    public override string Url => ConstructContactActivityWebUrl(_currentContactId, _currentContactActivityId);

    protected override Task ClearModelData()
    {
        _contactHelper.CurrentContact = null;
        _contactHelper.AvailableContactTypes.Clear();
        _contactHelper.CurrentFilterType = null;
        _currentContactActivityId = _currentContactId = -1;


        base.ClearModelData();

        return Task.CompletedTask;
    }

    /// <summary>
    /// Waits 100 ms, then pops the page registered for IContactActivityDetailsPageViewModel.
    /// </summary>
    private async Task BackToContactDetailsAsync()
    {
        await Task.Delay(100);

        await NavigationHelper.PopAsync<IContactActivityDetailsPageViewModel>(Navigation);
    }

    /// <summary>
    /// The invariant culture keeps the ids in plain digits. The whole inner URL, with fromNewApp
    /// added, is URL-encoded so its ? and &amp; stay inside the outer URL. For example, contact 12
    /// and activity 34 give ...contactid=12&amp;activityid=34&amp;fromNewApp=true, with &amp; sent
    /// as %26.
    /// </summary>
    private string ConstructContactActivityWebUrl(int contactId, int activityId)
    {
        string contactActivityPath = string.Format(CultureInfo.InvariantCulture, "contractor/contactactivity.aspx?contactid={0}&activityid={1}", contactId, activityId);

        string encodedPath = WebUtility.UrlEncode(ClientConstants.SyreRaBaseUri.AbsoluteUri + "mobile/" + contactActivityPath + "&fromNewApp=true");

        string url = ClientConstants.SyreRaContractorClientWebViewBaseUri.AbsoluteUri + encodedPath;

        return url;
    }

    protected override void HandleNavigationAsync(string eventValue, string url, bool isEventParsed, bool isUrlParsed)
    {
    }
}
