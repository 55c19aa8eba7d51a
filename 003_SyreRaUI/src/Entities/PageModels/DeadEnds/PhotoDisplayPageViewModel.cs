/*
 * Backs a page that shows a single photo by URL and listens to events sent from the page's
 * JavaScript. The URL arrives through TransferredData. Loading copies the user's validation token,
 * then hides the error screen when a token is present or shows an error message when it is blank.
 * Script events toggle VR mode or close the page; closing blanks the token so the next load reads
 * it again.
 */
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Models;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.DeadEnds;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SyreRa.UI.Entities.PageModels.DeadEnds
{
    public class PhotoDisplayPageViewModel : NavigatingViewModel, IPhotoDisplayPageViewModel
    {
        private string _validationToken;
        private string _photoUrl;

        public PhotoDisplayPageViewModel(
                IAnalyticsService analyticsService,
                IMessageDialogService dialogService,
                IUserDataHelper userDataHelper,
                INavigationHelper navigationHelper)
        : base(analyticsService, dialogService, userDataHelper, navigationHelper)
        {
            // Load and Retry differ only in the early exit: Retry re-reads the token even when one
            // is already held.
            Load = BaseCommand.FromTask(async () => await LoadDataAsync());
            Retry = BaseCommand.FromTask(async () => await RetryLoadDataAsync());
            // The command parameter is whatever the web view passes; HandleNavigationAsync turns
            // it into text and parses it as JSON.
            HandleNavigation = BaseCommand.FromTask(async (objectFromJavascript) =>
                await HandleNavigationAsync(objectFromJavascript));
        }

        #region public custom properties and commands

        bool INavigatingViewModel.IsBusy { get => base.IsBusy; set => base.IsBusy = value; }

        public string ValidationToken
        {
            get => _validationToken;
            set => SetProperty(ref _validationToken, value);
        }

        public string PhotoUrl
        {
            get => _photoUrl;
            set => SetProperty(ref _photoUrl, value);
        }

        /// <summary>
        /// Set true on the enteringVrView event, false on show360Photo and on reset.
        /// </summary>
        public bool IsOnVRMode { get; set; }

        public ICommand HandleNavigation { get; }

        #endregion

        #region public override custom properties

        public override object TransferredData
        {
            set
            {
                // Only a string is taken as the photo URL; any other value leaves PhotoUrl
                // unchanged.
                if (value is string photoUrl)
                    PhotoUrl = photoUrl;
            }
        }

        #endregion

        #region NavigatingViewModel's custom methods
        protected override Task ClearModelData()
        {
            return ResetUIAsync();
        }
        #endregion

        #region private custom methods

        private async Task LoadDataAsync()
        {
            // A token already held means the page was loaded before, so the load is skipped;
            // HandleNavigationAsync and ResetUIAsync blank the token to allow a fresh load.
            if (!ValidationToken.IsBlank())
                return;

            ValidationToken = UserData?.ValidationToken ?? string.Empty;

            await SetPageErrorState();

            await Task.CompletedTask;
        }
        private async Task RetryLoadDataAsync()
        {
            ValidationToken = UserData?.ValidationToken ?? string.Empty;

            await SetPageErrorState();

            await Task.CompletedTask;
        }

        private async Task SetPageErrorState()
        {
            if(ValidationToken.IsBlank())
                ShowErrorMessage("Please check your connection or try again later.");
            else
                ShowErrorScreen = false;

            await Task.CompletedTask;
        }

        #endregion

        #region navigation and helper methods

        private async Task HandleNavigationAsync(object objectFromJavascript)
        {
            await Task.Delay(0);

            var eventValue = string.Empty;
            var isEventParsed = false;

            try
            {
                // The parameter is formatted to a string and read as a flat map of string keys to
                // string values, e.g. {"Event":"enteringVrView"}; malformed JSON throws and is
                // swallowed below, leaving isEventParsed false.
                var deserializedStringFromWebView = JsonConvert.DeserializeObject<Dictionary<string, string>>($"{objectFromJavascript}");

                // A null result, e.g. from the text "null", or a missing Event key leaves
                // isEventParsed false.
                isEventParsed = deserializedStringFromWebView?.TryGetValue("Event", out eventValue) ?? false;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (isEventParsed && eventValue == "enteringVrView")
                    IsOnVRMode = true;
                else if (isEventParsed && eventValue == "show360Photo")
                    IsOnVRMode = false;
                else //design layout photo, unknown keys or unparsed events
                {
                    // Any other event, an unknown key or unparsable input closes the page, and the
                    // token is blanked so that the next LoadDataAsync reads it again instead of
                    // exiting early.
                    await NavigationHelper.PopAsync(Navigation);

                    ValidationToken = string.Empty;
                }
            }

            await Task.CompletedTask;
        }

        private async Task ResetUIAsync()
        {
            // Called through ClearModelData; blanking the token also re-enables the full path in
            // LoadDataAsync.
            ValidationToken = string.Empty;
            PhotoUrl = string.Empty;
            IsOnVRMode = false;

            await Task.CompletedTask;
        }
        #endregion
    }
}
