/*
 * A web-view page model for one task item. Navigation data supplies the task id, item type and
 * project id. Url picks a mobile web page template for that item type and wraps it in the client
 * web-view address. HandleNavigationAsync reacts to events raised by the loaded page.
 * TransferredData must be set before Url is read, because the template is chosen from the stored
 * item type.
 */
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Tasks;
using SyreRa.UI.Entities.DisplayModels.Communications;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks;
using SyreRa.UI.Entities.Interfaces.MainTabs.Tasks;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Repositories;
using System.Net;
using System.Globalization;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Tasks;

public class TaskDetailsPageViewModel : WebPageViewModel, ITaskDetailsPageViewModel
{
    private int _taskId;

    private ItemType _taskItemType;

    /// <summary>
    /// Explicit interface member that forwards to the base flag, so both views of IsBusy share one
    /// value.
    /// </summary>
    bool INavigatingViewModel.IsBusy { get => base.IsBusy; set => base.IsBusy = value; }

    public TaskDetailsPageViewModel(IAnalyticsService analyticsService, IMessageDialogService dialogService, IUserDataHelper userDataHelper, INavigationHelper navigationHelper)
        : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
    }

    public override object TransferredData
    {
        set
        {
            // Any other payload is ignored, leaving the previously stored id, type and project in
            // place.
            if (value is not TaskItemDetailDataTransfer taskDetailDataTransfer)
            {
                return;
            }

            _taskId = taskDetailDataTransfer.TaskId;
            _taskItemType = taskDetailDataTransfer.TaskItemType;
            ProjectId = taskDetailDataTransfer.ProjectId;
        }
    }

    public override string Url
    {
        get
        {
            string path;
            // An unmatched item type yields an empty template, so the formatted path is empty too.
            string rawPath = _taskItemType switch
            {
                //todo item
                ItemType.ToDo => "contractor/addtodo.aspx?id={1}&projectOID={0}",
                //schedulde item
                ItemType.ScheduleItem => UserInfo?.CoConUserType == UserType.Partner
                    ? "partner/PartnerSchDetail.aspx?returnUrl=schlist&id={1}&projectOID={0}"
                    : "contractor/SchDetail.aspx?id={1}&projectOID={0}",
                //contact activity
                ItemType.CalendarEvent => "contractor/contactactivity.aspx?contactid={0}&activityid={1}",
                //warranty item
                ItemType.WarrantyItem => "shared/addwarranty.aspx?id={1}&projectOID={0}",
                _ => string.Empty
            };

            path = string.Format(CultureInfo.InvariantCulture, rawPath, ProjectId, _taskId);

            // The whole inner address, including its own query string, is URL-encoded as one value
            // so it does not merge with the web-view base URI's query.
            return $"{ClientConstants.SyreRaContractorClientWebViewBaseUri.AbsoluteUri}{WebUtility.UrlEncode($"{ClientConstants.SyreRaBaseUri.AbsoluteUri}mobile/{path}&return=AM&fromNewApp=true")}";
        }
    }
	
	protected override async void HandleNavigationAsync(string eventValue, string url, bool isEventParsed, bool isUrlParsed)
    {
        // Any exception is discarded here. Because the method is async void, no caller can observe
        // it.
        try
        {
            // Only the photos event with a non-empty url and both parse flags set opens a modal
            // carousel holding that single image. Every other event is treated as closing the
            // page.
            if (!string.IsNullOrEmpty(url) && isEventParsed && isUrlParsed && eventValue?.Equals("showNativePhotosPage") is true)
            {
                var imageCarouselDisplayModel = new ImageCarouselDisplayModel(false)
                {
                    Images = new()
                    {
                        new()
                        {
                            FileAttachmentUrl = url,
                            ValidationToken = UserData?.ValidationToken
                        }
                    }
                };
                await NavigationHelper.NavigateToReadOnlyPageAsync(Navigation, imageCarouselDisplayModel, isModal: true);
            }
            else
            {
                // The parent model is notified before popping. Parents other than Schedule and
                // Tasks receive nothing.
                var parentPageKey = ParentPage;
                switch (parentPageKey)
                {
                    //send data back to the Schedule Page
                    case ParentPageKey.Schedule: NavigationHelper.SendDataToModel<ITaskDetailsPageViewModel, INewScheduleTasksPageViewModel>(true);
                        break;

                    //send data back to the To-Do Tasks Page
                    case ParentPageKey.Tasks: NavigationHelper.SendDataToModel<ITaskDetailsPageViewModel, ITasksPageViewModel>(true);
                        break;

                    default: break;
                }

                await NavigationHelper.PopAsync(Navigation);
                // The token is cleared only after the pop completes.
                ValidationToken = string.Empty;
            }
        }
        catch (Exception)
        {
            // ignored
        }
    }
}
