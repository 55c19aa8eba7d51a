/*
 * Base for pages that host a web view. Load and RetryLoadData copy the user's validation token
 * into ValidationToken and show a connection error when it is blank. HandleNavigation parses JSON
 * messages from the web view into "Event" and "Url" values and always passes them, with flags
 * saying which were found, to the subclass's abstract handler. Subclasses supply the Url and that
 * handler.
 */
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using Newtonsoft.Json;
using System.Windows.Input;

namespace SyreRa.UI.Entities.PageModels;
public abstract class WebPageViewModel : NavigatingViewModel, IWebPageViewModel
{
	private string _authenticationToken;
    public abstract string Url { get; }
	protected abstract void HandleNavigationAsync(string eventValue, string url, bool isEventParsed, bool isUrlParsed);

	public ICommand HandleNavigation
	{
		get;
		protected set;
	}
	public ICommand RetryLoadData { get; }
    public int ProjectId { get; set; }
    public string ValidationToken
	{
		get => _authenticationToken;
		protected set => SetProperty(ref _authenticationToken, value);
	}

    public WebPageViewModel(IAnalyticsService analyticsService, IMessageDialogService dialogService, IUserDataHelper userDataHelper, INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
	{
		Load = BaseCommand.FromTask(async () =>
		{
			await LoadDataAsync();
        });

		RetryLoadData = BaseCommand.FromTask(async () =>
		{
            await RetryLoadDataAsync();
        });

        // The command parameter is the raw message posted by the web view.
        HandleNavigation = BaseCommand.FromTask(async (dataFromWebview) =>
        {
            await HandleNavigationAsync(dataFromWebview);
        });
    }

	protected override Task ClearModelData()
	{
		// Blanking the token here makes the next Load read it again from user data.
		ProjectId = -9999;
		ValidationToken = String.Empty;
		return Task.CompletedTask;
	}

	private Task<object> RetryLoadDataAsync()
	{
        // Unlike Load, Retry always re-reads the token, even when one is already held.
        ValidationToken = UserData?.ValidationToken ?? string.Empty;

        if (ValidationToken.IsBlank()) ShowErrorMessage("Please check your connection or try again later.");
        else ShowErrorScreen = false;

        LoadCompleted = true;

        return Task.FromResult<object>(null);
    }

	private Task<object> LoadDataAsync()
	{
		// A token already held means the page is loaded, so nothing is re-read.
		if (!ValidationToken.IsBlank()) return Task.FromResult<object>(null);
		ValidationToken = UserData?.ValidationToken ?? string.Empty;

		if (ValidationToken.IsBlank()) ShowErrorMessage("Please check your connection or try again later.");
		else ShowErrorScreen = false;
		LoadCompleted = true;

		return Task.FromResult<object>(null);
	}

	private async Task HandleNavigationAsync(object dataFromWebview)
	{
		await Task.Delay(0);

		var eventValue = string.Empty;
		var url = string.Empty;
		var isEventParsed = false;
		var isUrlParsed = false;

		try
		{
			// String interpolation turns the parameter into text, and null becomes an empty
			// string. Malformed JSON throws and is caught below.
			var deserializedStringFromWebView = JsonConvert.DeserializeObject<Dictionary<string, string>>($"{dataFromWebview}");
			// TryGetValue sets the out value to null when the key is missing. Example:
			// {"Event":"close"} gives eventValue "close" and isEventParsed true, while url becomes
			// null and isUrlParsed stays false.
			isEventParsed = deserializedStringFromWebView?.TryGetValue("Event", out eventValue) ?? false;
			isUrlParsed = deserializedStringFromWebView?.TryGetValue("Url", out url) ?? false;
		}
		catch (Exception)
		{
		}
		finally
		{
			// Placed in finally so the subclass is called even after a parse failure, then with
			// empty strings and both flags false.
			HandleNavigationAsync(eventValue, url, isEventParsed, isUrlParsed);
		}	
	}
}
