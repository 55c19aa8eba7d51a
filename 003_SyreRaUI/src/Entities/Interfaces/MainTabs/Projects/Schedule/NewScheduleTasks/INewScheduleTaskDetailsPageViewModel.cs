/*
 * Contract for a schedule task's detail page in the new schedule task flow. It exposes the task's
 * name, date range text, work days, percent complete, notes, assignees, predecessors, the latest
 * comment with the user's date format, and permission and draft flags. Commands open predecessor
 * and task editing, photo uploads, comments and attachments, and also mark the task complete,
 * update progress, return to the task list, or handle an options icon.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.UI.Entities.DisplayModels.Projects.NewScheduleTasks;
using SyreRa.UI.Entities.DisplayModels.Projects.ScheduleTasks;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks
{
    public interface INewScheduleTaskDetailsPageViewModel : INavigatingViewModel
    {
        bool IsScheduleInDraftMode { get; set; }
        bool CanEditScheduleTask { get; set; }
        bool CanMarkScheduleTasksComplete { get; set; }
        bool IsScheduleTaskDetailsVisible { get; set; }

        ICommand NavigateToAddPredecessor { get; }
        ICommand NavigateToEditPredecessor { get; }
        ICommand NavigateToAddEditScheduleTask { get; }
        ICommand NavigateToPhotoUploader { get; }

        Comment LatestComment { get; set; }
        bool IsLatestCommentVisible { get; set; }
        string ViewCommentsText { get; set; }
        ICommand CommentAttachmentSelected { get; }
        ICommand NavigateToConversationThread { get; }
        DateFormat UserDateFormat { get; }
        ICommand MediaAttachmentSelected { get; }
        ICommand MarkTaskComplete { get; }
        ICommand UpdateTaskProgress { get; }

        string TaskName { get; set; }
        string StartAndFinishDate { get; set; }
        int WorkDays { get; set; }
        int PercentComplete { get; set; }
        /// <summary>
        /// IsUpdateTaskInProgress is separate from UpdateTaskProgress, and nothing in this contract
        /// links them, so the implementer sets the flag itself.
        /// </summary>
        bool IsUpdateTaskInProgress { get; set; }

        ICommand PopOutToScheduleTasksPage { get; }

        ICommand HandleOptionIconSelected { get; }

        ObservableRangeCollection<ScheduleTaskDetailListItemDisplayModel> ScheduleTaskAssigneeDisplayList { get; set; }
        ObservableRangeCollection<ScheduleTaskPredecessorListItemDisplayModel> ScheduleTaskPredecessorDisplayList { get; set; }

        string PublicNote { get; set; }
        string PrivateNote { get; set; }
    }
}
