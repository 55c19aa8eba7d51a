/*
 * Wraps the injected IUserDialogs to show action sheets, alerts and confirmations, supplying
 * localized Cancel and OK labels where the caller gives none.
 */
using Acr.UserDialogs;
using SyreRa.Components.MarkupExtensions;
using SyreRa.UI.Entities.Interfaces.Common;

namespace SyreRa.UI.Entities.Implementations.Common
{
    public class MessageDialogService : IMessageDialogService
    {
        /// <summary>
        /// Both labels are looked up through TranslateExtension on every access, so each dialog
        /// gets the label from the current translation.
        /// </summary>
        private static string Cancel => TranslateExtension.GetValue("MessageDialog_Cancel_Label");
        private static string Ok => TranslateExtension.GetValue("MessageDialog_Ok_Label");

        /// <summary>
        /// The cancel button always uses the localized label; the returned text is whatever the
        /// dialog library reports for the tapped button.
        /// </summary>
        public async Task<string?> DisplayActionSheet(string title, params string[] options)
        {
            return await _userDialogs.ActionSheetAsync(title, Cancel, options: options);
        }

        public async Task ShowMessage(string title, string message, string? confirmationButtonText = null)
        {
            await _userDialogs.AlertAsync(new AlertConfig()
            {
                Title = title,
                Message = message,
                OkText = confirmationButtonText ?? Ok,
            });
        }

        public async Task<bool> ConfirmAsync(string title, string message, string confirmationButtonText, string cancelText)
        {
            return await _userDialogs.ConfirmAsync(new ConfirmConfig()
            {
                Title = title,
                Message = message,
                OkText = confirmationButtonText,
                CancelText = cancelText,
            });
        }
        /// <summary>
        /// Set only by the constructor; the null! initializer only silences the nullable warning
        /// before that assignment.
        /// </summary>
        private IUserDialogs _userDialogs = null!;
        public MessageDialogService(IUserDialogs dialog) => _userDialogs = dialog;
    }
}
