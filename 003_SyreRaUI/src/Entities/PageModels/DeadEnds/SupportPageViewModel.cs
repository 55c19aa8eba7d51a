/*
 * View model for the support page, which shows fixed regional phone numbers and a support email
 * address. Tapping a number or the address opens a tel: or mailto: URI through the device service.
 * A long press opens an action sheet that lets the user either call or email, or copy the value to
 * the clipboard. Copying also shows a short toast. Loading only sets the busy and completed flags,
 * because there is nothing to fetch. All command handlers ignore a blank value.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.DeadEnds;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using CommunityToolkit.Maui.Core;

namespace SyreRa.UI.Entities.PageModels.DeadEnds;

public class SupportPageViewModel : NavigatingViewModel, ISupportPageViewModel
{
    private readonly IDevice _device;
    private readonly IClipboardHelper _clipboardHelper;
    private readonly IToastHelper _toastHelper;

    public SupportPageViewModel(
        IToastHelper toastHelper,
        IClipboardHelper clipboardHelper,
        IDevice device,
        IAnalyticsService analyticsService,
        IMessageDialogService dialogService,
        IUserDataHelper userDataHelper,
        INavigationHelper navigationHelper)
        : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _device = device;
        _clipboardHelper = clipboardHelper;
        _toastHelper = toastHelper;

        Load = BaseCommand.FromTask(async () => await LoadSupportAsync());
        // Each command casts its parameter to string; null passes through and is stopped by the
        // blank checks, while a non-string parameter makes the cast throw.
        CallPhoneNumber = BaseCommand.FromTask(async p => await CallPhoneNumberAsync((string)p));
        ShowEmailLongPressMenu = BaseCommand.FromTask(async e => await ShowEmailLongPressmenuAsync((string)e));
        ShowPhoneLongPressMenu = BaseCommand.FromTask(async p => await ShowPhoneLongPressMenuAsync((string)p));
        SendEmail = BaseCommand.FromTask(async e => await SendEmailAsync((string)e));
    }

    public ICommand ShowEmailLongPressMenu { get; }
    public ICommand ShowPhoneLongPressMenu { get; }
    public ICommand CallPhoneNumber { get; }
    public ICommand SendEmail { get; }

    public string UsCanadaPhoneNumber => "1-800-555-0100";
    public string AusPhoneNumber => "+61 (1800) 555010";
    public string NzPhoneNumber => "+64 (80) 0555010";
    public string UkPhoneNumber => "+44 (800) 5550100";
    public string SupportEmailAddress => "support@helpdesk.example";
    /// <summary>
    /// The translation is looked up again on every read, and it is compared against the action
    /// sheet's result.
    /// </summary>
    private string CopyTranslation => GetTranslation("Copy");

    protected override async Task ClearModelData() => await Task.CompletedTask;

    private async Task LoadSupportAsync()
    {
        IsBusy = false;
        LoadCompleted = true;
        await Task.CompletedTask;
    }

    private async Task CallPhoneNumberAsync(string phoneNumber)
    {
        if (phoneNumber.IsBlank()) return;

        // The number is added after "tel:" exactly as written, including any spaces, brackets or
        // plus sign.
        _device.OpenUri(new Uri("tel:" + phoneNumber));
        await Task.CompletedTask;
    }

    private async Task ShowEmailLongPressmenuAsync(string email)
    {
        if (email.IsBlank()) return;

        var emailTrans = GetTranslation("Email");
        var result = await DisplayActionSheet(email, emailTrans, CopyTranslation);

        // The chosen label is matched against the translated texts; any other result, such as a
        // cancel, does nothing.
        if (result == emailTrans)
            await SendEmailAsync(email);

        else if (result == CopyTranslation)
            await CopyToClipboardAsync(email);
    }

    private async Task CopyToClipboardAsync(string textToCopy)
    {
        _clipboardHelper.CopyToClipboard(textToCopy);
        // The translated format string gets the copied text as its first argument, so it should
        // contain a {0} placeholder.
        await _toastHelper.DisplayAlert(string.Format(GetTranslation("CopiedToClipboardFormat"), textToCopy), ToastDuration.Short);
    }

    private async Task ShowPhoneLongPressMenuAsync(string phoneNumber)
    {
        if (phoneNumber.IsBlank()) return;

        var call = GetTranslation("Call");
        var result = await DisplayActionSheet(phoneNumber, call, CopyTranslation);

        if (result == call)
            await CallPhoneNumberAsync(phoneNumber);

        else if (result == CopyTranslation)
            await CopyToClipboardAsync(phoneNumber);
    }

    private async Task SendEmailAsync(string email)
    {
        if (email.IsBlank()) return;

        // The address is added after "mailto:" with no subject or body, and the device service
        // decides which app opens it.
        _device.OpenUri(new Uri("mailto:" + email));
        await Task.CompletedTask;
    }
}
