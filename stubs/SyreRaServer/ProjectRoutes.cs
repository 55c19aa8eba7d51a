// Stand-in for the company's server: the project routes (projects, schedule, work items,
// selections, files, hours, financials, conversations, change and purchase orders), answered
// from the projects of the data file as later calls changed them.
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Requests;
using SyreRa.Core.Entities.Requests.Comments;
using SyreRa.Core.Entities.Requests.Projects;
using SyreRa.Core.Entities.Requests.Projects.ChangeOrders;
using SyreRa.Core.Entities.Requests.Projects.Financials;
using SyreRa.Core.Entities.Requests.Projects.Hours;
using SyreRa.Core.Entities.Requests.Projects.Photos;
using SyreRa.Core.Entities.Requests.Projects.PurchaseOrders;
using SyreRa.Core.Entities.Requests.Projects.Schedule;
using SyreRa.Core.Entities.Requests.Projects.SpecsAndSelections;
using SyreRa.Core.Entities.Requests.Tasks;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Authorization;
using SyreRa.Core.Entities.Responses.Bids;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.ChangeOrders;
using SyreRa.Core.Entities.Responses.Projects.Financials;
using SyreRa.Core.Entities.Responses.Projects.Overview;
using SyreRa.Core.Entities.Responses.Projects.Photos;
using SyreRa.Core.Entities.Responses.Projects.PurchaseOrders;
using SyreRa.Core.Entities.Responses.Projects.Schedule;
using SyreRa.Core.Entities.Responses.Projects.Shared;
using SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;
using SyreRa.Core.Entities.Responses.Schedule;
using SyreRa.Core.Entities.Responses.SettingsNotification;
using SyreRa.Core.Entities.Responses.Tasks;

namespace SyreRa.Server;

public static partial class Program
{
    private static T Copy<T>(T value) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));

    private static bool Can(ServerUser user, string permission) => user.Permissions?.Value<bool?>(permission) ?? false;

    // A change order's total: its lines, extra charges and tax.
    private static decimal Total(ChangeOrderDetails order) => order.SubTotal + order.ExtraChargeAmount + order.TaxAmount;

    private static DateTime Today => DateTime.UtcNow.Date;

    private static TaskItemState StateOf(DateTime finish, int percentComplete) =>
        percentComplete >= 100 ? TaskItemState.Complete : finish.Date < Today ? TaskItemState.Late : finish.Date == Today ? TaskItemState.DueToday : TaskItemState.DueAfter;

    /// <summary>
    /// Whether an item falls under the screens' due-date filter.
    /// </summary>
    private static bool Due(DateTime start, DateTime finish, int percentComplete, TaskItemDueDateFilterType filter)
    {
        var open = percentComplete < 100;
        return filter switch
        {
            TaskItemDueDateFilterType.EverythingStartingIn30days => open && start.Date <= Today.AddDays(30),
            TaskItemDueDateFilterType.EverythingStartingToday => open && start.Date <= Today.AddDays(7),
            TaskItemDueDateFilterType.AllOpen => open,
            TaskItemDueDateFilterType.AllCompleted => !open,
            TaskItemDueDateFilterType.OverDueAndUpComing => open && (finish.Date < Today || start.Date <= Today.AddDays(7)),
            _ => true
        };
    }

    private static ScheduleTaskItem ScheduleRow(ScheduleTaskDetailItem t) => new()
    {
        Id = t.TaskId, SequenceNumber = t.SequenceNumber, Name = t.TaskName, StartDate = t.StartDate, FinishDate = t.FinishDate,
        WorkDays = t.WorkDays, PercentComplete = t.PercentComplete, TaskState = StateOf(t.FinishDate, t.PercentComplete)
    };

    private static PublishedScheduleTaskBasicInfo Published(ScheduleTaskDetailItem t) => new()
    {
        PublishedTaskId = t.TaskId, SequenceNumber = t.SequenceNumber, Name = t.TaskName, PercentComplete = t.PercentComplete, StartDate = t.StartDate,
        FinishDate = t.FinishDate.ToString("M/d/yyyy h:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture), PublishedDate = t.PublishedDate
    };

    private static bool Sees(ServerUser user, ServerComment c) =>
        user.UserType switch { UserType.Client => c.IsVisibleToClient, UserType.Partner => c.IsVisibleToPartner && IsFor(c, user.UserId), _ => true };

    // Whether a bid's message is in a bidder's thread (0: the whole bid's): his and the all-bidders ones he may see.
    private static bool IsFor(ServerComment c, int bidder) => bidder == 0 || c.IsVisibleToPartner && (c.BidderId == 0 || c.BidderId == bidder);

    /// <summary>
    /// The name of what a conversation hangs on: a schedule task, selection, change or purchase
    /// order or to-do of the project, else the project.
    /// </summary>
    private static string ItemName(ServerProject p, List<ServerWorkItem> workItems, int id) =>
        p.ScheduleTasks.FirstOrDefault(t => t.TaskId == id)?.TaskName ?? p.Selections.FirstOrDefault(s => s.SelectionId == id)?.Name
        ?? p.ChangeOrders.FirstOrDefault(c => c.ChangeOrderOId == id)?.Name ?? p.PurchaseOrders.FirstOrDefault(o => o.PurchaseOrderId == id)?.DisplayName
        ?? workItems.FirstOrDefault(w => w.Item.ItemId == id && w.Item.ProjectId == p.Info.ProjectId)?.Item.ItemName ?? p.Info.Name;

    /// <summary>
    /// What the user may start or join a conversation on: the project's own threads (its messages,
    /// general assistance, the contractor inquiry), its items, and the questions (a question's
    /// thread named by its question's id) and bids the user sees.
    /// </summary>
    private static List<ProjectEntity> Entities(ServerProject p, List<ServerWorkItem> workItems, ServerUser user) =>
    [
        .. new[] { ItemType.Discussion, ItemType.GeneralProjectAssistance, ItemType.ClientInquiry }
            .Select(t => new ProjectEntity { ItemId = p.Info.ProjectId, ItemType = t, ItemName = p.Info.Name, DisplayedItemName = p.Info.Name }),
        .. workItems.Select(w => w.Item).Where(i => i.ProjectId == p.Info.ProjectId && i.TaskItemType == ItemType.ToDo)
            .Select(i => new ProjectEntity { ItemId = i.ItemId, ItemType = ItemType.ToDo, ItemName = i.ItemName, DisplayedItemName = $"To-do: {i.ItemName}" }),
        .. p.ScheduleTasks.Select(t => new ProjectEntity { ItemId = t.TaskId, ItemType = ItemType.ScheduleTask, ItemName = t.TaskName, DisplayedItemName = $"Schedule: {t.TaskName}" }),
        .. p.Selections.Select(s => new ProjectEntity { ItemId = s.SelectionId, ItemType = ItemType.SelectionItem, ItemName = s.Name, DisplayedItemName = $"Selection: {s.Name}" }),
        .. p.ChangeOrders.Select(c => new ProjectEntity { ItemId = c.ChangeOrderOId, ItemType = ItemType.ChangeOrder, ItemName = c.Name, DisplayedItemName = $"Change order: {c.Name}" }),
        .. p.PurchaseOrders.Select(o => new ProjectEntity { ItemId = o.PurchaseOrderId, ItemType = ItemType.PurchaseOrder, ItemName = o.DisplayName, DisplayedItemName = $"Purchase order: {o.DisplayName}" }),
        .. p.Comments.Where(c => c.IsQuestion && Sees(user, c))
            .Select(c => new ProjectEntity { ItemId = c.CommentOId, ItemType = ItemType.RequestForInformation, ItemName = c.CommentText, DisplayedItemName = $"Question: {c.CommentText}" }),
        .. p.Comments.Where(c => c.CommentTypeId == CommentType.Bid && Sees(user, c)).Select(c => c.CommentFK).Distinct()
            .Select(id => new ProjectEntity { ItemId = id, ItemType = ItemType.Bid, ItemName = ItemName(p, workItems, id), DisplayedItemName = $"Bid: {ItemName(p, workItems, id)}" })
    ];

    // The project's open work items of a type, late or not yet late.
    private static int OpenCount(ServerProject p, List<ServerWorkItem> workItems, ItemType type, bool late) => workItems.Select(w => w.Item)
        .Count(i => i.ProjectId == p.Info.ProjectId && i.TaskItemType == type && StateOf(i.FinishDate, i.PercentComplete) is var s
            && (late ? s == TaskItemState.Late : s is TaskItemState.DueToday or TaskItemState.DueAfter));

    private static ProjectCountInfo Counts(ServerProject p, List<ServerWorkItem> workItems) => new()
    {
        // No work item marks a warranty item as needing the client's verification, so none is counted.
        ToDoUpcomingCount = OpenCount(p, workItems, ItemType.ToDo, false),
        ToDoOverdueCount = OpenCount(p, workItems, ItemType.ToDo, true),
        WarrantyUpcomingCount = OpenCount(p, workItems, ItemType.WarrantyItem, false),
        WarrantyOverdueCount = OpenCount(p, workItems, ItemType.WarrantyItem, true),
        ScheduleOverdueCount = p.ScheduleTasks.Count(t => StateOf(t.FinishDate, t.PercentComplete) == TaskItemState.Late),
        ChangeOrdersAwaitingApprovalCount = p.ChangeOrders.Count(c => c.Status is ChangeOrderStatusType.Pending or ChangeOrderStatusType.Submitted),
        SelectionUpComingCount = p.Selections.Count(s => s.IsMandatory && !(s.SelectionOptionList ?? []).Any(o => o.IsSelected)),
        QuestionOverdueCount = p.Comments.Count(c => c.IsQuestion && !p.Comments.Any(a => a.CommentFK == c.CommentFK && a.CommentTypeId == c.CommentTypeId && !a.IsQuestion))
    };

    /// <summary>
    /// Whether an open work item falls under the Tasks tab's due-date filter, by the days from
    /// today to its finish.
    /// </summary>
    private static bool DueBy(DateTime finish, int percentComplete, TaskItemDueDateFilterType filter)
    {
        var days = (finish.Date - Today).Days;
        return percentComplete < 100 && filter switch
        {
            TaskItemDueDateFilterType.Overdue => days < 0,
            TaskItemDueDateFilterType.OverdueAndToday => days <= 0,
            TaskItemDueDateFilterType.Today => days == 0,
            TaskItemDueDateFilterType.Tomorrow => days == 1,
            TaskItemDueDateFilterType.Next7Days => days is >= 0 and <= 7,
            TaskItemDueDateFilterType.OverdueAndNext7Days => days <= 7,
            TaskItemDueDateFilterType.Next90Days => days is >= 0 and <= 90,
            TaskItemDueDateFilterType.OverdueAndNext90Days => days <= 90,
            _ => true
        };
    }

    private static void MapProjects(RouteGroupBuilder api, State state)
    {
        // The project the request names, if the caller may see it.
        ServerProject Of(ServerUser user, int projectId) => state.ProjectsOf(user).FirstOrDefault(p => p.Info.ProjectId == projectId);
        List<ServerProject> Listed(ServerUser user, int groupId, List<ProjectStatus> statuses) => state.ProjectsOf(user)
            .Where(p => groupId <= 0 || p.GroupId == groupId)
            .Where(p => statuses is not { Count: > 0 } || statuses.Contains(ProjectStatus.All) || statuses.Contains(p.Info.Status)).ToList();
        object Missing() => Results.NotFound();

        var project = api.MapGroup("Project");
        Post<BaseRequest>(project, "GetProjectGroups", state, (_, _) => state.Data.ProjectGroups);
        Post<ProjectListRequest>(project, "GetProjectsForUser", state, (r, u) => Listed(u, r.GroupId, r.ProjectStatuses).Select(p => p.Info).ToList());
        Post<ProjectListRequest>(project, "GetProjectsWithContractor", state, (r, u) => Listed(u, 0, r.ProjectStatuses).Select(p => p.Info).ToList());
        Post<ProjectIdListRequest>(project, "GetProjectsForUserTotalsCount", state, (r, u) => (r.ProjectIds ?? []).Select(id => Of(u, id)).Where(p => p is not null).Select(p =>
        {
            var counts = Counts(p, state.Data.WorkItems);
            return new ProjectStatusInfo
            {
                ProjectId = p.Info.ProjectId,
                TotalApprovalsCount = counts.ChangeOrdersAwaitingApprovalCount,
                TotalOverdueCount = counts.ScheduleOverdueCount + counts.QuestionOverdueCount,
                TotalUpdateCount = p.Comments.Count(c => Sees(u, c) && c.CommentDateTime >= Today.AddDays(-7))
            };
        }).ToList());
        Post<ProjectListRequest>(project, "GetLatestConversationItems", state, (r, u) => Listed(u, r.GroupId, r.ProjectStatuses)
            .Select(p => (Project: p, Latest: p.Comments.Where(c => Sees(u, c)).MaxBy(c => c.CommentDateTime))).Where(x => x.Latest is not null)
            .Select(x => new ProjectAndLatestConversations
            {
                ProjectId = x.Project.Info.ProjectId, ProjectName = x.Project.Info.Name, Status = x.Project.Info.Status.ToString(), PrimaryPhotoUri = x.Project.Info.PrimaryPhotoUri,
                CommentDateTime = x.Latest.CommentDateTime, CommentText = x.Latest.CommentText, CommentType = x.Latest.CommentTypeId,
                AssociatedItemName = ItemName(x.Project, state.Data.WorkItems, x.Latest.CommentFK), UserInfoData = x.Latest.UserInfoData
            }).OrderByDescending(x => x.CommentDateTime).ToList());
        // A type asked under another of its names (Tasks for the schedule's tasks) lists the same items.
        Post<ProjectEntitiesRequest>(project, "GetEntitiesInfoForProject", state, (r, u) => Of(u, r.ProjectId) is { } p
            ? Entities(p, state.Data.WorkItems, u).Where(e => r.ItemTypes is not { Count: > 0 } || r.ItemTypes.Any(t => t == e.ItemType
                || t.ToCommentType() == e.ItemType.ToCommentType() && t.ToCommentType() != CommentType.Message)).ToList() : Missing());
        Post<EventHistoryRequest>(project, "GetProjectFeatureEventHistoryList", state, (r, _) =>
            state.Events.Where(e => e.Type == r.AssociationType && e.Id == r.AssociationId).Select(e => e.Item).Reverse().ToList());
        // The project's clients and its updates contact are named as their users.
        Post<ProjectBaseRequest>(project, "GetProjectInfo", state, (r, u) =>
        {
            if (Of(u, r.ProjectId)?.ProjectInfo is not { } info) return Missing();
            foreach (var person in (info.Clients ?? []).Append(info.ClearUpdatesUserInfo))
                if (state.Data.Users.FirstOrDefault(x => x.UserId == person?.UserOId) is { } user)
                    (person.DisplayName, person.AvatarText) = (user.DisplayName, state.UserInfo(user).AvatarText);
            return info;
        });
        Post<ProjectBaseRequest>(project, "GetProjectMilestoneTasks", state, (r, u) => Of(u, r.ProjectId) is { } p
            ? new ProjectMilestonesInfo
            {
                IsProgressSectionVisible = p.ScheduleTasks.Count > 0,
                IsFullProgressVisible = u.UserType == UserType.Contractor,
                PublishedTaskInfoList = p.ScheduleTasks.Where(t => t.WorkDays == 0).OrderBy(t => t.SequenceNumber).Select(Published).ToList()
            } : Missing());
        // The menu with its counts as the project stands now.
        Post<ProjectBaseRequest>(project, "GetProjectOverview", state, (r, u) =>
        {
            if (Of(u, r.ProjectId) is not { } p) return Missing();
            var counts = Counts(p, state.Data.WorkItems);
            var menu = Copy(p.MenuItems);
            foreach (var item in menu)
                (item.OverDueCount, item.UpcomingCount) = item.MenuItemType switch
                {
                    MenuItemType.Schedule => (counts.ScheduleOverdueCount, p.ScheduleTasks.Count(t => t.PercentComplete < 100 && t.StartDate.Date >= Today && t.StartDate.Date <= Today.AddDays(7))),
                    MenuItemType.ChangeOrder => (0, counts.ChangeOrdersAwaitingApprovalCount),
                    MenuItemType.Selection => (0, counts.SelectionUpComingCount),
                    MenuItemType.Question => (counts.QuestionOverdueCount, 0),
                    _ => (0, 0)
                };
            return new ProjectOverview
            {
                MenuItems = menu,
                ProjectCurrencySymbol = p.Financials.UserCurrencySymbol,
                ProjectDateFormat = state.Data.Contractor.DateFormat,
                FinancialStructure = p.Financials.FinancialStructure
            };
        });
        Post<ProjectBaseRequest>(project, "GetProjectCountInfo", state, (r, u) => Of(u, r.ProjectId) is { } p ? Counts(p, state.Data.WorkItems) : Missing());
        Post<ProjectBaseRequest>(project, "GetClientPermissionsForProject", state, (r, u) => Of(u, r.ProjectId) is { } p
            ? new ProjectClientPermissions { IsScheduleCalendarVisibleToClients = p.IsScheduleCalendarVisibleToClients } : Missing());
        Post<MediaUploadSettingsRequest>(project, "GetUserMediaUploadSettingsForProject", state, (r, u) => Of(u, r.ProjectId) is { } p
            ? new MediaSupportedExtensionResponse
            {
                SupportedMediaExtensions = state.Data.Contractor.SupportedMediaExtensions,
                MediaVisibilityUserSettings = state.Data.Contractor.MediaVisibility,
                MediaLabelsList = p.PhotoLabels
            } : Missing());

        MapSchedule(api, state, Of, Missing);
        MapSelectionsAndFiles(api, state, Of, Missing);
        MapMoney(api, state, Of, Missing);
        MapCommunication(api.MapGroup("Communication"), state, Of, Missing);
    }

    /// <summary>
    /// A file kept in memory and served back at /files/{id}.
    /// </summary>
    private static FileAttachment Stored(State state, HttpContext http, string name, byte[] bytes)
    {
        var id = state.NextId();
        state.Files[id] = bytes;
        var extension = Path.GetExtension(name ?? "").ToLowerInvariant();
        return new FileAttachment
        {
            UserFileOId = id, FileAttachmentName = name, FileAttachmentUrl = OnThisServer(http, $"files/{id}"), FileExtension = extension,
            IsPhoto = extension is ".jpg" or ".jpeg" or ".png" or ".gif" or ".heic", SizeKB = bytes.Length / 1024.0,
            UploadDate = DateTime.UtcNow, IsActiveItem = true, SpecialFileType = SpecialFileType.None
        };
    }

    private static void MapSchedule(RouteGroupBuilder api, State state, Func<ServerUser, int, ServerProject> Of, Func<object> Missing)
    {
        var schedule = api.MapGroup("Schedule");
        Post<ScheduleTaskDetailRequest>(schedule, "GetScheduleTaskDetail", state, (r, u) =>
        {
            var p = Of(u, r.ProjectId);
            var task = p?.ScheduleTasks.FirstOrDefault(t => t.TaskId == r.TaskId);
            if (task is null) return Missing();
            // What the task is to this user and project (a saved task keeps only what the app sent).
            task.CanUpdateSchedulePermission = u.UserType == UserType.Contractor;
            // The contractor's staff and the task's own assignees mark it complete.
            task.CanMarkScheduleTasksCompletePermission = u.UserType == UserType.Contractor || task.TaskAssignmentList?.Any(a => a.AssigneeUserId == u.UserId) == true
                || state.Data.WorkItems.Any(w => w.Item.TaskItemType == ItemType.Schedule && w.Item.ItemId == task.TaskId && w.AssigneeId == u.UserId);
            // Each assignee as the user it is (the app sends a new one's type as None or Company).
            foreach (var (assignment, user) in (task.TaskAssignmentList ?? []).Join(state.Data.Users, a => a.AssigneeUserId, x => x.UserId, (a, x) => (a, x)))
                assignment.AssigneeType = user.UserType;
            task.ProjectStatus = p.Info.Status;
            // A task without notes has them as empty texts, as the app saves them.
            (task.PublicNote, task.PrivateNote) = (task.PublicNote ?? "", task.PrivateNote ?? "");
            // Each predecessor with its from-task's dates, work days and progress, as they are now.
            foreach (var (link, from) in (task.PredecessorList ?? []).Join(p.ScheduleTasks, x => x.FromTaskOId, t => t.TaskId, (x, t) => (x, t)))
                (link.FromTaskName, link.FromSequenceNumber, link.FromTaskStartDate, link.FromTaskFinishDate, link.WorkDays, link.PercentComplete) =
                    (from.TaskName, from.SequenceNumber, from.StartDate, from.FinishDate, from.WorkDays, from.PercentComplete);
            var comments = p.Comments.Where(c => c.CommentFK == task.TaskId && c.CommentTypeId == CommentType.ScheduleTask && Sees(u, c)).ToList();
            task.CommentCount = comments.Count;
            task.LatestComment = comments.MaxBy(c => c.CommentDateTime);
            return task;
        });
        // A task id of zero or less adds the task below AddTaskBelowOId (or last); a known task moves
        // below it (see below); a changed finish moves the tasks that follow it when asked.
        Post<UpdateScheduleTaskItemRequest>(schedule, "UpdatePublishedScheduleTaskV2", state, (r, u) =>
        {
            var p = Of(u, r.ProjectId);
            var task = r.ScheduleTask;
            if (p is null || task is null || task.FinishDate < task.StartDate)
                return new ScheduleTaskPublishOperationResult { ValidationError = true, ValidationErrorList = [0] };

            // The task starts where its predecessor links let it (the latest of them), counting
            // lag and its own length in the project's work days, as the schedule does.
            DateTime Shift(DateTime day, int workDays)
            {
                for (var left = Math.Abs(workDays); left > 0;)
                {
                    day = day.AddDays(Math.Sign(workDays));
                    if (p.WorkDays.Contains(day.DayOfWeek) && !p.Holidays.Contains(day.Date)) left--;
                }
                return day;
            }
            void Place(ScheduleTaskDetailItem task)
            {
                var length = Math.Max(task.WorkDays - 1, 0);
                var starts = (task.PredecessorList ?? []).Join(p.ScheduleTasks, x => x.FromTaskOId, t => t.TaskId, (x, from) => x.PredecessorType switch
                {
                    PredecessorType.FinishToStart => Shift(from.FinishDate.Date, x.Lag + 1),
                    PredecessorType.StartToStart => Shift(from.StartDate.Date, x.Lag),
                    PredecessorType.FinishToFinish => Shift(Shift(from.FinishDate.Date, x.Lag), -length),
                    _ => Shift(Shift(from.StartDate.Date, x.Lag - 1), -length)
                }).ToList();
                if (starts.Count > 0)
                    task.StartDate = starts.Max();
                task.FinishDate = Shift(task.StartDate, length);
            }
            Place(task);

            var stored = p.ScheduleTasks.FirstOrDefault(t => t.TaskId == task.TaskId);
            if (task.TaskId > 0 && stored is null)
                return new ScheduleTaskPublishOperationResult { ValidationError = true, ValidationErrorList = [0] };
            if (stored is null)
            {
                task.TaskId = state.NextId();
                var below = p.ScheduleTasks.FirstOrDefault(t => t.TaskId == r.AddTaskBelowOId);
                task.SequenceNumber = below is null ? p.ScheduleTasks.Count + 1 : below.SequenceNumber + 1;
                foreach (var t in p.ScheduleTasks.Where(t => t.SequenceNumber >= task.SequenceNumber)) t.SequenceNumber++;
                p.ScheduleTasks.Add(task);
            }
            else
            {
                var shift = task.FinishDate - stored.FinishDate;
                // The task stays where it is while AddTaskBelowOId names its closest task (the
                // one before, else the next one); another task there moves it below that task.
                var ordered = p.ScheduleTasks.OrderBy(t => t.SequenceNumber).ToList();
                var closest = ordered.LastOrDefault(t => t.SequenceNumber < stored.SequenceNumber) ?? ordered.FirstOrDefault(t => t.SequenceNumber > stored.SequenceNumber);
                if (r.AddTaskBelowOId != closest?.TaskId && ordered.FirstOrDefault(t => t.TaskId == r.AddTaskBelowOId && t != stored) is { } target)
                {
                    ordered.Remove(stored);
                    ordered.Insert(ordered.IndexOf(target) + 1, stored);
                    for (var i = 0; i < ordered.Count; i++) ordered[i].SequenceNumber = i + 1;
                }
                task.SequenceNumber = stored.SequenceNumber;
                p.ScheduleTasks[p.ScheduleTasks.IndexOf(stored)] = task;
                // Each task linked to a moved one is placed again by its links, then its own dependents.
                void Follow(ScheduleTaskDetailItem moved)
                {
                    foreach (var t in p.ScheduleTasks.Where(t => t.PredecessorList?.Any(x => x.FromTaskOId == moved.TaskId) == true))
                    {
                        var finish = t.FinishDate;
                        Place(t);
                        if (t.FinishDate != finish) Follow(t);
                    }
                }
                if (r.UpdateDependentTasks && shift != TimeSpan.Zero)
                    Follow(task);
            }
            // A new predecessor link (the app sends it with id -1) gets its id.
            foreach (var link in (task.PredecessorList ?? []).Where(x => x.PredecessorId <= 0))
                link.PredecessorId = state.NextId();
            task.PublishedDate = DateTime.UtcNow;
            task.IsScheduleInDraftMode = !r.IsPublishScheduleRequired && p.IsScheduleInDraftMode;
            return new ScheduleTaskPublishOperationResult { ItemId = task.TaskId, ScheduledTaskPublishedTime = task.PublishedDate };
        });
        Post<BaseRequest>(schedule, "GetAssignableUsers", state, (_, _) => state.Data.Users.Where(x => x.IsActive && x.UserType == UserType.Contractor).Select(state.Assignable).ToList());
        Post<ProjectWorkDayScheduleRequest>(schedule, "GetProjectWorkDaySchedule", state, (r, u) => Of(u, r.ProjectId) is { } p
            ? new ProjectWorkDayScheduleResponse { ProjectWorkDays = p.WorkDays, ContractorHolidayList = p.Holidays } : Missing());
        Post<ProjectOverviewRequest>(schedule, "GetLastPublishedTaskInfo", state, (r, u) =>
            Of(u, r.ProjectId)?.ScheduleTasks.OrderBy(t => t.PublishedDate).ThenBy(t => t.SequenceNumber).LastOrDefault() is { } t
                ? Published(t) : Missing());
        Post<PublishedScheduleTaskBasicInfoListRequest>(schedule, "GetAllScheduleTaskItemsIncludingMileStones", state, (r, u) => Of(u, r.ProjectId) is { } p
            ? new ScheduleTaskItemsListResponse { IsScheduleInDraftMode = p.IsScheduleInDraftMode, ScheduleTaskItemsList = p.ScheduleTasks.OrderBy(t => t.SequenceNumber).Select(ScheduleRow).ToList() } : Missing());
        // The task next to the given sequence number: the one before (the task it is below, which
        // the edit page's Move below names), else the following one.
        Post<ClosestScheduleTaskRequest>(schedule, "GetClosestScheduleTask", state, (r, u) =>
        {
            var tasks = Of(u, r.ProjectId)?.ScheduleTasks.Where(t => t.SequenceNumber != r.SequenceNumber).ToList() ?? [];
            var closest = tasks.Where(t => t.SequenceNumber < r.SequenceNumber).MaxBy(t => t.SequenceNumber) ?? tasks.MinBy(t => t.SequenceNumber);
            return closest is null ? Missing() : Published(closest);
        });

        var work = api.MapGroup("WorkItems");
        // A schedule work item is its project's schedule task as the task stands now.
        TaskItem Current(TaskItem item)
        {
            if (item.TaskItemType == ItemType.Schedule && state.Project(item.ProjectId)?.ScheduleTasks.FirstOrDefault(t => t.TaskId == item.ItemId) is { } task)
                (item.ItemName, item.StartDate, item.FinishDate, item.PercentComplete) = (task.TaskName, task.StartDate, task.FinishDate, task.PercentComplete);
            return item;
        }
        Post<TaskItemsRequest>(work, "GetWorkItems", state, (r, u) => new TaskItemsResponse
        {
            ContractorDateFormat = state.Data.Contractor.DateFormat,
            // The seeded work items, then each schedule task as a work item of each of its assignees.
            TaskItemsList = state.Data.WorkItems.Concat(state.Data.Projects.SelectMany(p => p.ScheduleTasks.SelectMany(t => (t.TaskAssignmentList ?? []).Select(a => new ServerWorkItem
                {
                    AssigneeId = a.AssigneeUserId,
                    Item = new TaskItem { ItemId = t.TaskId, TaskItemType = ItemType.Schedule, ProjectId = p.Info.ProjectId, ProjectName = p.Info.Name }
                }))))
                .Where(w => r.AssigneeId > 0 ? w.AssigneeId == r.AssigneeId : u.UserType == UserType.Contractor || w.AssigneeId == u.UserId)
                .DistinctBy(w => (w.Item.TaskItemType, w.Item.ItemId))
                .Select(w => Current(w.Item))
                .Where(i => DueBy(i.FinishDate, i.PercentComplete, r.TaskItemDueDate))
                .Select(i =>
                {
                    i.TaskItemStateType = StateOf(i.FinishDate, i.PercentComplete);
                    i.ElapsedDaysFromTaskCreatedDay = Math.Max(0, (Today - i.StartDate.Date).Days);
                    return i;
                }).OrderBy(i => i.FinishDate).ToList()
        });
        Post<TaskAssigneeFilterItemsRequest>(work, "GetWorkItemAssignableUsers", state, (_, _) => state.Data.Users.Where(x => x.IsActive)
            .Select(x => new TaskAssigneeFilterItem { ItemId = x.UserId, AssigneeUserType = x.UserType, ItemText = x.DisplayName }).ToList());
        Post<ScheduleTaskItemsListRequest>(work, "GetScheduleTaskItems", state, (r, u) => Of(u, r.ProjectId) is { } p
            ? new ScheduleTaskItemsListResponse
            {
                IsScheduleInDraftMode = p.IsScheduleInDraftMode,
                ScheduleTaskItemsList = p.ScheduleTasks.Where(t => Due(t.StartDate, t.FinishDate, t.PercentComplete, r.WorkItemDateFilterType)).OrderBy(t => t.SequenceNumber).Select(ScheduleRow).ToList()
            } : Missing());
        Post<ScheduleTaskItemsListRequest>(work, "GetCanUpdateSchedulePermission", state, (r, u) => Of(u, r.ProjectId) is not null && u.UserType == UserType.Contractor);

        // The contractor list service's controller.
        var lists = api.MapGroup("CoConMobileApp");
        IEnumerable<ServerUser> Active(UserType type) => state.Data.Users.Where(x => x.IsActive && x.UserType == type);
        // The app groups these users by type: the contractor's staff are team members, a partner
        // is a trade partner (the app's Contractor).
        AssignableUser Typed(ServerUser x)
        {
            var user = state.Assignable(x);
            user.BelroVikUserType = x.UserType switch { UserType.Contractor => UserType.TeamMember, UserType.Partner => UserType.Contractor, _ => x.UserType };
            return user;
        }
        Post<BaseRequest>(lists, "GetAssignableUsers", state, (_, _) => Active(UserType.Contractor).Concat(Active(UserType.Partner)).Select(Typed).ToList());
        Post<BaseRequest>(lists, "GetAssignableTradePartnerUsers", state, (_, _) => Active(UserType.Partner).Select(state.Assignable).ToList());
        Post<ProjectBaseRequest>(lists, "GetProjectContractorAndClientAssignableUsers", state, (r, _) =>
            Active(UserType.Contractor).Concat(Active(UserType.Client).Where(x => x.ProjectIds.Contains(r.ProjectId))).Select(Typed).ToList());
        Post<ProjectContractorAndClientAssignableUsersRequest>(lists, "GetAssignableContractorUsersWithRolesForProject", state, (r, _) =>
            Active(UserType.Contractor).Where(x => r.UserRolesToFilter is not { Count: > 0 } || x.Roles.Any(r.UserRolesToFilter.Contains)).Select(state.Assignable).ToList());
    }

    private static void MapSelectionsAndFiles(RouteGroupBuilder api, State state, Func<ServerUser, int, ServerProject> Of, Func<object> Missing)
    {
        var selections = api.MapGroup("SpecsAndSelections");
        // A selection as the user sees it: without the files not shared with him.
        EstimateSpecAndSelectionItem Seen(EstimateSpecAndSelectionItem s, ServerUser u)
        {
            var seen = Copy(s);
            seen.FileAttachmentList?.RemoveAll(f => state.HiddenFrom(u, f));
            return seen;
        }
        // The sent selection replaces the stored one, unless its choice is locked for the caller; a
        // contractor's new selection (no id yet) is added with new ids for it and its options, and
        // its options' figures the app leaves unset as the data file's options carry them: the
        // client price is the price, the difference from budget the price over the item's budget.
        object Update(UpdateSelectionItemRequest r, ServerUser u)
        {
            var p = Of(u, r.ProjectId);
            if (p is not null && r.SelectionToUpdate is { SelectionId: 0 } created && u.UserType == UserType.Contractor)
            {
                created.SelectionId = state.NextId();
                foreach (var option in (created.SelectionOptionList ?? []).Where(o => o.OptionId == 0))
                {
                    option.OptionId = state.NextId();
                    if (option.ClientPrice == 0)
                        option.ClientPrice = option.Price;
                    if (option.DifferenceFromBudget == 0)
                        option.DifferenceFromBudget = option.Price - created.OriginalBudgetPrice;
                }
                p.Selections.Add(created);
                return new UpdateSelectionItemResponse { ItemId = created.SelectionId, UpdatedSelectionItem = created };
            }
            var stored = p?.Selections.FirstOrDefault(s => s.SelectionId == r.SelectionToUpdate?.SelectionId);
            if (stored is null || (!stored.IsUserAllowedToUpdateSelectionChoice && u.UserType != UserType.Contractor))
                return new UpdateSelectionItemResponse { ValidationError = true, ValidationErrorList = [0] };
            // The files the user does not see stay with the selection.
            r.SelectionToUpdate.FileAttachmentList = [.. r.SelectionToUpdate.FileAttachmentList ?? [], .. (stored.FileAttachmentList ?? []).Where(f => state.HiddenFrom(u, f))];
            p.Selections[p.Selections.IndexOf(stored)] = r.SelectionToUpdate;
            return new UpdateSelectionItemResponse { ItemId = stored.SelectionId, UpdatedSelectionItem = Seen(r.SelectionToUpdate, u) };
        }
        Post<UpdateSelectionItemRequest>(selections, "UpdateSelectionItem", state, Update);
        Post<UpdateSelectionItemRequest>(selections, "UpdateSelectionItemV2", state, Update);
        Post<ProjectBaseRequest>(selections, "GetProjectSpecsAndSelectionCategories", state, (r, u) => Of(u, r.ProjectId)?.SelectionCategories ?? Missing());
        Post<CheckAttachedSelectionFilesOrCommentsDTO>(selections, "CheckAttachedFilesOrCommentsOnSelections", state, (r, u) =>
            Of(u, r.ProjectId) is { } p && p.Selections.Where(s => r.SelectionIdList?.Contains(s.SelectionId) == true).Any(s =>
                s.FileAttachmentList?.Count > 0 || (s.SelectionOptionList ?? []).Any(o => o.FileAttachmentList?.Count > 0) || p.Comments.Any(c => c.CommentFK == s.SelectionId)));
        Post<SelectionItemBasicInfoListRequest>(selections, "GetSelectionItemBasicInfoList", state, (r, u) =>
        {
            if (Of(u, r.ProjectId) is not { } p) return Missing();
            var answer = Copy(p.SelectionSettings);
            answer.SelectionItemBasicInfoDTOList = p.Selections.Select(s => new SelectionItemBasicInfoDTO { SelectionItemId = s.SelectionId }).ToList();
            return answer;
        });
        Post<SelectionItemDetailListRequest>(selections, "GetProjectSpecsAndSelectionDetailsList", state, (r, u) => Of(u, r.ProjectId) is { } p
            ? new SpecAndSelectionDetailsListResponse { SelectionDetailList = p.Selections.Where(s => r.SelectionIdList is not { Count: > 0 } || r.SelectionIdList.Contains(s.SelectionId)).Select(s => Seen(s, u)).ToList() }
            : Missing());
        Post<SelectionItemDetailsRequest>(selections, "GetSelectionItemDetail", state, (r, u) =>
            Of(u, r.ProjectId)?.Selections.FirstOrDefault(s => s.SelectionId == r.SelectionId) is { } s ? new SelectionItemDetailResponse { SelectionItemDetail = Seen(s, u) } : Missing());

        var files = api.MapGroup("FilesService");
        // Each file is kept in memory and served back at /files/{id}.
        Post<MediaAttachmentListRequest>(files, "UploadFiles", state, (r, _, http) =>
        {
            var uploaded = new List<FileAttachment>();
            foreach (var file in r.MediaAttachmentList ?? [])
            {
                if (file.FileContentBytes is not { Length: > 0 })
                    return new MediaAttachmentListResponse { FileUploadResultList = uploaded, OperationResult = Refused() };
                var stored = Stored(state, http, file.FileName, file.FileContentBytes);
                (stored.FileAttachmentGuid, stored.Description) = (file.MediaAttachmentGuid, file.Description);
                var settings = state.Data.Contractor.MediaVisibility;
                state.FilesHiddenFrom[stored.UserFileOId] = [.. new[] { (UserType.Client, file.ClientUserFileVisibilityType, settings.DefaultClientUserFileVisibilityValue), (UserType.Partner, file.PartnerUserFileVisibilityType, settings.DefaultPartnerUserFileVisibilityValue) }
                    .Where(x => x.Item2 == MediaVisibilityType.Customizable ? !x.Item3 : x.Item2 != MediaVisibilityType.Visible).Select(x => x.Item1)];
                uploaded.Add(stored);
            }
            return new MediaAttachmentListResponse { FileUploadResultList = uploaded, OperationResult = Done(uploaded.Count) };
        });
        // Pages count from 1; a label id of zero or less takes every label.
        Post<PhotoListRequest>(files, "FetchPhotos", state, (r, u) =>
        {
            if (Of(u, r.ProjectId) is not { } p) return Missing();
            var page = Math.Max(1, r.PageNumber);
            var size = r.PageSize > 0 ? r.PageSize : 20;
            return new PhotoListResponse
            {
                PageNumber = page,
                Photos = p.Photos.Where(f => r.LabelOid <= 0 || (f.Labels ?? []).Any(l => l.LabelOId == r.LabelOid)).Skip((page - 1) * size).Take(size).ToList()
            };
        });
        // The project's labels are for photos and files; this asks for the photos' ones.
        Post<PhotoLabelsRequest>(files, "FetchActivePhotoLabels", state, (r, u) => Of(u, r.ProjectOid) is { } p
            ? new PhotoLabelsResponse { Labels = p.PhotoLabels.Where(l => l.LabelTypeName == "Photo").ToList() } : Missing());
    }

    private static void MapMoney(RouteGroupBuilder api, State state, Func<ServerUser, int, ServerProject> Of, Func<object> Missing)
    {
        // Budgeted hours: each cost code has worked the project's time logged on it and has left
        // its revised hours less that.
        var hours = api.MapGroup("BudgetedHours");
        Post<ProjectBaseRequest>(hours, "GetBudgetHoursToActuals", state, (r, u) =>
        {
            if (Of(u, r.ProjectId) is not { } p) return Missing();
            foreach (var h in p.BudgetHours)
            {
                h.ActualHours = state.Data.TimeEntries.Where(e => e.ProjectId == p.Info.ProjectId && e.CostCodeId == h.CostCodeId).Sum(e => (decimal)(e.LoggedTime ?? 0)) / 3_600_000;
                h.RemainingHours = h.RevisedHours - h.ActualHours;
            }
            return new { BudgetHoursToActuals = new { RemainingHoursTotal = p.BudgetHours.Sum(h => h.RemainingHours), BudgetHourList = p.BudgetHours } };
        });
        Post<UpdateBudgetHourRequest>(hours, "UpdateBudgetHour", state, (r, u) =>
        {
            var p = Of(u, r.ProjectId);
            var stored = p?.BudgetHours.FirstOrDefault(h => h.CostCodeId == r.BudgetHour?.CostCodeId);
            if (stored is null || r.BudgetHour.RevisedHours < 0) return Refused();
            r.BudgetHour.RemainingHours = stored.RemainingHours + r.BudgetHour.RevisedHours - stored.RevisedHours;
            p.BudgetHours[p.BudgetHours.IndexOf(stored)] = r.BudgetHour;
            return Done(stored.CostCodeId);
        });

        // Financials: totals are summed from the lines, the chosen selection options' differences
        // from their allowances (but a change order's own selections, which its total prices) and
        // the approved change orders.
        var financials = api.MapGroup("ProjectFinancials");
        Post<ProjectBaseRequest>(financials, "GetProjectFinancialsSummaryBudgetData", state, (r, u) =>
        {
            if (Of(u, r.ProjectId) is not { } p) return Missing();
            var f = p.Financials;
            f.SelectionsTotal = p.Selections.Where(s => !p.ChangeOrders.Any(c => (c.ChangeOrderLineItemList ?? []).Any(l => l.SelectionItemOId == s.SelectionId)))
                .SelectMany(s => s.SelectionOptionList ?? []).Where(o => o.IsSelected).Sum(o => o.DifferenceFromBudget);
            f.ChangeOrdersTotal = p.ChangeOrders.Where(c => c.Status == ChangeOrderStatusType.Approved).Sum(Total);
            f.TotalPrice = f.BasePrice + f.SelectionsTotal + f.ChangeOrdersTotal;
            f.AmountDue = f.TotalPrice - f.TotalPayments;
            // Each line is projected at what it spent plus what its revised budget has left (a
            // line marked complete has nothing left to spend).
            foreach (var l in f.AccountingCodeBudgetLineList)
            {
                // Released and accepted orders commit their lines on the code.
                l.CommittedAmount = p.PurchaseOrders.Where(o => o.PurchaseOrderStatusType is PurchaseOrderStatusType.Active or PurchaseOrderStatusType.Accepted)
                    .SelectMany(o => o.PurchaseOrderLineItemsList ?? []).Where(x => x.CostCodeOId == l.AccountingCodeId).Sum(x => x.Total);
                l.ProjectedCostToCompleteAmount = l.IsComplete ? 0 : Math.Max(0, l.RevisedBudgetAmount - l.ActualAmount);
                l.ProjectedTotalAmount = l.ActualAmount + l.ProjectedCostToCompleteAmount;
                l.DifferenceFromRevisedBudgetTotalAmount = l.ProjectedTotalAmount - l.RevisedBudgetAmount;
                l.PricePerSquareAmount = p.Area > 0 ? Math.Round(l.ProjectedTotalAmount / p.Area, 2) : 0;
            }
            var projected = f.AccountingCodeBudgetLineList.Sum(l => l.ProjectedTotalAmount);
            foreach (var l in f.AccountingCodeBudgetLineList)
                l.ProjectedPortionOfTotalAmount = projected > 0 ? Math.Round(100 * l.ProjectedTotalAmount / projected, 1) : 0;
            f.CostToComplete = f.AccountingCodeBudgetLineList.Sum(l => l.ProjectedCostToCompleteAmount);
            f.CostToCompleteLabel ??= "Cost to complete";
            return f;
        });
        Post<BudgetActualsRequest>(financials, "GetBudgetActuals", state, (r, u) => Of(u, r.ProjectId) is { } p
            ? new BudgetActualsResponseData { BudgetActuals = p.BudgetActuals.GetValueOrDefault(r.AccountingCodeId, []) } : Missing());
        Post<UpdateBudgetLineItemRequest>(financials, "UpdateBudgetLineItem", state, (r, u) =>
        {
            var lines = Of(u, r.ProjectId)?.Financials.AccountingCodeBudgetLineList;
            var stored = lines?.FirstOrDefault(l => l.AccountingCodeId == r.BudgetLineItem?.AccountingCodeId);
            if (stored is null) return Refused();
            lines[lines.IndexOf(stored)] = r.BudgetLineItem;
            return Done(stored.AccountingCodeId);
        });
        Post<ProjectBaseRequest>(financials, "GetProjectEstimateInfo", state, (r, u) => Of(u, r.ProjectId)?.EstimateInfo ?? Missing());

        // Change orders of the caller's projects; the contractor's users approve them as team members.
        var changeOrders = api.MapGroup("ChangeOrder");
        UserType ApproverType(ServerUser x) => x.UserType == UserType.Contractor ? UserType.TeamMember : x.UserType;
        (ServerProject Project, ChangeOrderDetails Order) FindOrder(ServerUser u, int id) =>
            state.ProjectsOf(u).SelectMany(p => p.ChangeOrders.Select(c => (p, c))).FirstOrDefault(x => x.c.ChangeOrderOId == id);
        // A file's address is on this server; the files not shared with the user are left out.
        ChangeOrderDetailsResponse Details(ServerUser u, ServerProject p, ChangeOrderDetails order, HttpContext http) => new()
        {
            ChangeOrderDetails = order,
            CanUserViewFinancials = Can(u, "CanViewFinancials"),
            IsChangeOrderLinkedToPayPal = p.ChangeOrderPayPalLinks.ContainsKey(order.ChangeOrderOId),
            PayPalLink = p.ChangeOrderPayPalLinks.GetValueOrDefault(order.ChangeOrderOId),
            FileAttachmentList = p.ChangeOrderFiles.GetValueOrDefault(order.ChangeOrderOId, []).Where(f => !state.HiddenFrom(u, f)).Select(f => { f.FileAttachmentUrl = OnThisServer(http, f.FileAttachmentUrl); return f; }).ToList(),
            OtherApprovedChangeOrders = p.ChangeOrders.Where(c => c != order && c.Status == ChangeOrderStatusType.Approved).Select(c => new ChangeOrder { Name = c.Name, TotalAmount = Total(c) }).ToList()
        };
        Post<ChangeOrderRequest>(changeOrders, "GetChangeOrderDetails", state, (r, u, http) => FindOrder(u, r.ChangeOrderId) is ({ } p, { } c) ? Details(u, p, c, http) : Missing());
        Post<ChangeOrderRequest>(changeOrders, "GetChangeOrderDetailsForNoViewFinancialUsers", state, (r, u, http) =>
        {
            if (FindOrder(u, r.ChangeOrderId) is not ({ } p, { } c)) return Missing();
            var hidden = Copy(c);
            hidden.SubTotal = hidden.TaxAmount = hidden.ExtraChargeAmount = 0;
            foreach (var line in hidden.ChangeOrderLineItemList ?? []) line.Price = line.Difference = 0;
            var answer = Details(u, p, hidden, http);
            answer.CanUserViewFinancials = false;
            answer.OtherApprovedChangeOrders.ForEach(o => o.TotalAmount = 0);
            return answer;
        });
        Post<ChangeOrderRequest>(changeOrders, "GetChangeOrderDetailsForAddEdit", state, (r, u, http) =>
            r.ChangeOrderId <= 0 && Of(u, r.ProjectId) is { } p ? Details(u, p, new ChangeOrderDetails { Status = ChangeOrderStatusType.Draft, ContractDate = Today, ChangeOrderLineItemList = [], ApprovalList = [], NotificationRecipients = [] }, http)
            : FindOrder(u, r.ChangeOrderId) is ({ } q, { } c) ? Details(u, q, c, http) : Missing());
        Post<ChangeOrderRequest>(changeOrders, "DeleteChangeOrder", state, (r, u) =>
            FindOrder(u, r.ChangeOrderId) is ({ } p, { } c) && c.Status != ChangeOrderStatusType.Approved && p.ChangeOrders.Remove(c) ? Done(r.ChangeOrderId) : Refused());
        // Saving sums the lines; a released order waits for approval, else it stays a draft.
        Post<UpdateChangeOrderRequest>(changeOrders, "UpdateChangeOrder", state, (r, u) =>
        {
            var p = Of(u, r.ProjectId);
            var order = r.ChangeOrderDetails;
            if (p is null || order is null || string.IsNullOrWhiteSpace(order.Name)) return Refused();
            var stored = p.ChangeOrders.FirstOrDefault(c => c.ChangeOrderOId == order.ChangeOrderOId);
            if (stored?.Status == ChangeOrderStatusType.Approved) return Refused();
            order.ChangeOrderLineItemList ??= [];
            foreach (var line in order.ChangeOrderLineItemList.Where(l => l.ChangeOrderLineItemId <= 0)) line.ChangeOrderLineItemId = state.NextId();
            order.SubTotal = order.ChangeOrderLineItemList.Sum(l => l.Price);
            order.Status = r.ShouldReleaseChangeOrder ? ChangeOrderStatusType.Submitted : ChangeOrderStatusType.Draft;
            order.ApprovalList ??= state.Data.Users.Where(x => x.UserType == UserType.Client && x.ProjectIds.Contains(p.Info.ProjectId))
                .Select(x => new ChangeOrderApproval { UserOId = x.UserId, UserDisplayName = x.DisplayName, ApprovalUserType = x.UserType, Status = ChangeOrderStatusType.Pending }).ToList();
            // Approvers picked in the app come as user ids only: their names and types are the
            // users', their approvals stay as stored or wait.
            foreach (var a in order.ApprovalList)
                if (state.Data.Users.FirstOrDefault(x => x.UserId == a.UserOId) is { } approver)
                    (a.UserDisplayName, a.ApprovalUserType, a.Status) = (approver.DisplayName, ApproverType(approver),
                        stored?.ApprovalList?.FirstOrDefault(s => s.UserOId == a.UserOId)?.Status ?? ChangeOrderStatusType.Pending);
            if (stored is null)
            {
                order.ChangeOrderOId = state.NextId();
                p.ChangeOrders.Add(order);
            }
            else
                p.ChangeOrders[p.ChangeOrders.IndexOf(stored)] = order;
            // The files sent are those uploaded for the order; they join the ones it has.
            var files = p.ChangeOrderFiles[order.ChangeOrderOId] = p.ChangeOrderFiles.GetValueOrDefault(order.ChangeOrderOId, []);
            files.AddRange((r.FileAttachments ?? []).Where(f => files.All(x => x.UserFileOId != f.UserFileOId)));
            return Done(order.ChangeOrderOId);
        });
        Post<ClearChangeOrderLineItemsRequest>(changeOrders, "ClearChoiceAndDeleteChangeOrderLineItems", state, (r, u) =>
        {
            // An order cancelled before its first save has no id; its selections are the project's.
            if (Of(u, r.ProjectId) is not { } p) return Refused();
            var c = p.ChangeOrders.FirstOrDefault(x => x.ChangeOrderOId == r.ChangeOrderId) ?? new ChangeOrderDetails();
            var ids = r.SelectionIds ?? [];
            if (r.ShouldDeleteSelections)
            {
                c.ChangeOrderLineItemList?.RemoveAll(l => ids.Contains(l.SelectionItemOId));
                p.Selections.RemoveAll(s => ids.Contains(s.SelectionId));
            }
            if (r.ShouldClearChoices)
                foreach (var option in p.Selections.Where(s => ids.Contains(s.SelectionId)).SelectMany(s => s.SelectionOptionList ?? []))
                    option.IsSelected = false;
            c.SubTotal = (c.ChangeOrderLineItemList ?? []).Sum(l => l.Price);
            return Done(c.ChangeOrderOId);
        });
        // The caller's approval is recorded (a signature is required); the order is approved once
        // every approver has approved, but an order paid through PayPal stays as it was (unpaid):
        // its payment is the billing service's, which this stand-in does not make.
        Post<ChangeOrderApprovalRequest>(changeOrders, "ApproveChangeOrder", state, (r, u) =>
        {
            if (FindOrder(u, r.ChangeOrderId) is not ({ } p, { } c) || c.Status is not (ChangeOrderStatusType.Pending or ChangeOrderStatusType.Submitted) || string.IsNullOrEmpty(r.SignatureContents))
                return Refused();
            c.ApprovalList ??= [];
            var approval = c.ApprovalList.FirstOrDefault(a => a.UserOId == u.UserId);
            if (approval is null)
                c.ApprovalList.Add(approval = new ChangeOrderApproval { UserOId = u.UserId, UserDisplayName = u.DisplayName, ApprovalUserType = u.UserType });
            approval.Status = ChangeOrderStatusType.Approved;
            approval.ActionDate = DateTime.UtcNow;
            if (c.ApprovalList.All(a => a.Status == ChangeOrderStatusType.Approved) && !p.ChangeOrderPayPalLinks.ContainsKey(c.ChangeOrderOId))
                c.Status = ChangeOrderStatusType.Approved;
            return Done(c.ChangeOrderOId);
        });
        Post<ProjectBaseRequest>(changeOrders, "GetAssignableUsersForChangeOrderApprovals", state, (r, _) =>
            state.Data.Users.Where(x => x.IsActive && (x.UserType == UserType.Contractor || x.UserType == UserType.Client && x.ProjectIds.Contains(r.ProjectId)))
                .Select(x => { var user = state.Assignable(x); user.BelroVikUserType = ApproverType(x); return user; }).ToList());

        MapPurchaseOrders(api.MapGroup("PurchaseOrder"), state, Of, Missing);
    }

    private static void MapPurchaseOrders(RouteGroupBuilder orders, State state, Func<ServerUser, int, ServerProject> Of, Func<object> Missing)
    {
        (ServerProject Project, PurchaseOrderDetails Order) Find(ServerUser u, int id) =>
            state.ProjectsOf(u).SelectMany(p => p.PurchaseOrders.Select(o => (p, o))).FirstOrDefault(x => x.o.PurchaseOrderId == id);
        UpdatePurchaseOrderResponse Answer(OperationResult result) => new() { OperationResult = result };

        Post<PurchaseOrderListRequest>(orders, "GetPurchaseOrderList", state, (r, u) =>
        {
            if (Of(u, r.ProjectId) is not { } p) return Missing();
            return new PurchaseOrderListResponse
            {
                PurchaseOrderList = p.PurchaseOrders
                    .Where(o => r.PurchaseOrderStatusType is PurchaseOrderStatusType.Any or PurchaseOrderStatusType.AnyOrNone || o.PurchaseOrderStatusType == r.PurchaseOrderStatusType)
                    .Where(o => r.PurchaseOrderVarianceType == PurchaseOrderVarianceType.Any || o.IsVariance == (r.PurchaseOrderVarianceType == PurchaseOrderVarianceType.Variance))
                    .Where(o => r.AssigneeId <= 0 || o.ContractorPartnerId == r.AssigneeId)
                    .Select(o => new PurchaseOrderBasicInfo
                    {
                        PurchaseOrderId = o.PurchaseOrderId, DisplayName = o.DisplayName, IssuedTo = o.IssuedTo, PurchaseOrderStatusType = o.PurchaseOrderStatusType,
                        Total = o.Total, ContractorPartnerID = o.ContractorPartnerId, Number = o.Number,
                        PurchaseOrderVariance = o.IsVariance ? PurchaseOrderVarianceType.Variance : PurchaseOrderVarianceType.None
                    }).ToList(),
                CanUserEditFinancials = Can(u, "CanEditFinancials"),
                CanUserViewFinancials = Can(u, "CanViewFinancials"),
                LastPurchaseOrderNumber = p.PurchaseOrders.Select(o => o.Number).DefaultIfEmpty().Max(),
                IsPurchaseOrderPrefixFeatureEnabled = p.PurchaseOrders.Any(o => !string.IsNullOrEmpty(o.Prefix))
            };
        });
        // An order is answered with its comments' count and latest, as they are now, without the
        // files not shared with the user.
        Post<PurchaseOrderRequest>(orders, "GetPurchaseOrderDetails", state, (r, u) =>
        {
            if (Find(u, r.PurchaseOrderId) is not ({ } p, { } o)) return Missing();
            var comments = p.Comments.Where(c => c.CommentFK == o.PurchaseOrderId && c.CommentTypeId == CommentType.PurchaseOrder && Sees(u, c)).ToList();
            (o.CommentCount, o.LatestComment) = (comments.Count, comments.MaxBy(c => c.CommentDateTime));
            var seen = Copy(o);
            seen.FileAttachmentList?.RemoveAll(f => state.HiddenFrom(u, f));
            return new PurchaseOrderDetailsResponse { PurchaseOrderDetails = seen, CanUserEditFinancials = Can(u, "CanEditFinancials"), CanUserViewFinancials = Can(u, "CanViewFinancials") };
        });
        // Saving totals the lines (what is not billed of it is unbilled) and numbers a new order
        // after the project's last.
        Post<UpdatePurchaseOrderRequest>(orders, "UpdatePurchaseOrder", state, (r, u) =>
        {
            var order = r.PurchaseOrderDetails;
            var p = order is null ? null : Of(u, order.ProjectOId);
            if (p is null || string.IsNullOrWhiteSpace(order.Title)) return Answer(Refused());
            var stored = p.PurchaseOrders.FirstOrDefault(o => o.PurchaseOrderId == order.PurchaseOrderId);
            // The files the user does not see stay with the order; those the app marks deleted go.
            order.FileAttachmentList = [.. (order.FileAttachmentList ?? []).Where(f => !f.IsDeleted), .. (stored?.FileAttachmentList ?? []).Where(f => state.HiddenFrom(u, f))];
            order.PurchaseOrderLineItemsList ??= [];
            order.PurchaseOrderBillList ??= [];
            foreach (var line in order.PurchaseOrderLineItemsList)
            {
                line.Total = line.Quantity * line.UnitCost;
                if (line.PurchaseOrderLineId <= 0) line.PurchaseOrderLineId = state.NextId();
            }
            order.Total = order.PurchaseOrderLineItemsList.Sum(l => l.Total);
            order.UnBilledAmount = order.Total - order.BilledAmount;
            order.UpdatedDate = DateTime.UtcNow;
            order.IssuedTo = state.User(order.ContractorPartnerId)?.DisplayName ?? order.IssuedTo;
            if (stored is null)
            {
                order.PurchaseOrderId = state.NextId();
                order.Number = p.PurchaseOrders.Select(o => o.Number).DefaultIfEmpty().Max() + 1;
                order.CanBeDeleted = true;
                p.PurchaseOrders.Add(order);
            }
            else
                p.PurchaseOrders[p.PurchaseOrders.IndexOf(stored)] = order;
            order.DisplayName = string.IsNullOrEmpty(order.Prefix) ? $"{order.Number} {order.Title}" : $"{order.Prefix}-{order.Number} {order.Title}";
            state.LogEvent(EventAssociationType.PurchaseOrder, order.PurchaseOrderId, $"{u.DisplayName} saved {order.DisplayName}", u);
            return Answer(Done(order.PurchaseOrderId));
        });
        // A change made over a newer save of the order is refused.
        Post<PurchaseOrderRequest>(orders, "UpdatePurchaseOrderStatus", state, (r, u) =>
        {
            if (Find(u, r.PurchaseOrderId) is not (_, { } o) || o.UpdatedDate > r.UpdatedDate.AddSeconds(1)) return Answer(Refused());
            o.PurchaseOrderStatusType = r.PurchaseOrderStatusType;
            o.UpdatedDate = DateTime.UtcNow;
            // The app names who accepted it as Contractor (on the partner's behalf) or TradePartner.
            if (r.PurchaseOrderStatusType == PurchaseOrderStatusType.Accepted)
                (o.IsAccepted, o.AcceptedByUserType, o.AcceptedByFirstName, o.AcceptedByLastName, o.ApprovedDate) =
                    (true, u.UserType == UserType.Partner ? UserType.TradePartner : u.UserType, u.FirstName, u.LastName, o.UpdatedDate);
            state.LogEvent(EventAssociationType.PurchaseOrder, o.PurchaseOrderId, $"{u.DisplayName} set the status to {r.PurchaseOrderStatusType}", u);
            return Answer(Done(o.PurchaseOrderId));
        });
        Post<PurchaseOrderRequest>(orders, "DeletePurchaseOrder", state, (r, u) =>
        {
            if (Find(u, r.PurchaseOrderId) is not ({ } p, { } o) || !o.CanBeDeleted) return Answer(Refused());
            p.PurchaseOrders.Remove(o);
            state.LogEvent(EventAssociationType.PurchaseOrder, o.PurchaseOrderId, $"{u.DisplayName} deleted {o.DisplayName}", u);
            return Answer(Done(o.PurchaseOrderId));
        });
    }

    private static void MapCommunication(RouteGroupBuilder communication, State state, Func<ServerUser, int, ServerProject> Of, Func<object> Missing)
    {
        (ServerProject Project, ServerComment Comment) FindComment(ServerUser u, int commentOId) =>
            state.ProjectsOf(u).SelectMany(p => p.Comments.Select(c => (p, c))).FirstOrDefault(x => x.c.CommentOId == commentOId);
        // A bid's bidders' threads, by bid and trade partner; a bidder's thread lists the bid's messages for him.
        Dictionary<(int Bid, int Partner), int> bidderThreads = [];
        int BidOf(int threadId) => bidderThreads.FirstOrDefault(t => t.Value == threadId).Key.Bid is > 0 and var bid ? bid : threadId;
        int BidderOf(int threadId) => bidderThreads.FirstOrDefault(t => t.Value == threadId).Key.Partner;
        IEnumerable<Comment> Thread(ServerUser u, int threadId, CommentType type) => state.ProjectsOf(u).SelectMany(p => p.Comments)
            .Where(c => c.CommentFK == (type == CommentType.Bid ? BidOf(threadId) : threadId) && c.CommentTypeId == type && Sees(u, c) && IsFor(c, BidderOf(threadId))).OrderBy(c => c.CommentDateTime);
        List<AssignableUser> Mentionable(int projectId) => state.Data.Users
            .Where(x => x.IsActive && (x.UserType == UserType.Contractor || x.ProjectIds.Contains(projectId))).Select(state.Assignable).ToList();
        ServerComment NewComment(ServerUser u, int threadId, CommentType type, string text, bool client, bool partner) => new()
        {
            CommentOId = state.NextId(), CommentFK = threadId, CommentTypeId = type, CommentText = text, CommentDateTime = DateTime.UtcNow,
            IsVisibleToClient = client, IsVisibleToPartner = partner, UserInfoData = state.UserInfo(u), IsCommentText = true
        };

        // One row a conversation: its latest comment the caller may see.
        Post<ProjectBaseRequest>(communication, "GetProjectConversationList", state, (r, u) => Of(u, r.ProjectId) is { } p
            ? p.Comments.Where(c => Sees(u, c)).GroupBy(c => (c.CommentFK, c.CommentTypeId)).Select(g => (c: g.MaxBy(c => c.CommentDateTime), Question: g.FirstOrDefault(c => c.IsQuestion))).Select(x => new ProjectConversation
            {
                // A question's conversation is its question's, whichever comment came last.
                CommentDateTime = x.c.CommentDateTime, CommentFK = x.c.CommentFK, CommentOrQuestionId = (x.Question ?? x.c).CommentOId, IsQuestion = x.Question is not null,
                CommentType = x.c.CommentTypeId.ToString(), DisplayedItemName = ItemName(p, state.Data.WorkItems, x.c.CommentFK), UserFullName = x.c.UserInfoData?.FullName, CommentText = x.c.CommentText
            }).OrderByDescending(c => c.CommentDateTime).ToList() : Missing());
        Post<ConversationSearchRequest>(communication, "SearchConversations", state, (r, u) => Of(u, r.ProjectId) is { } p
            ? p.Comments.Where(c => Sees(u, c) && !string.IsNullOrWhiteSpace(r.SearchText) && c.CommentText?.Contains(r.SearchText.Trim(), StringComparison.OrdinalIgnoreCase) == true)
                .Select(c => c.CommentFK).Distinct().Select(id => new ConversationSearchResult { RelatedItemId = id }).ToList() : Missing());
        // One row a bidder (the bid project's trade partners; a partner sees his own), with his thread's latest message.
        Post<BidConversationsRequest>(communication, "GetBidBidderConversationList", state, (r, u) => Thread(u, r.BidId, CommentType.Bid).LastOrDefault() is { } latest
            ? state.Data.Users.Where(x => x.IsActive && x.UserType == UserType.Partner && x.ProjectIds.Contains(FindComment(u, latest.CommentOId).Project.Info.ProjectId)
                && (u.UserType != UserType.Partner || x == u)).Select(x =>
            {
                var threadId = bidderThreads.TryGetValue((r.BidId, x.UserId), out var id) ? id : bidderThreads[(r.BidId, x.UserId)] = state.NextId();
                var his = Thread(u, threadId, CommentType.Bid).LastOrDefault();
                return new BidBidderConversation
                {
                    BidderId = threadId, BidderDisplayName = x.DisplayName, ConversationDescription = his?.CommentText, ConversationDateTime = his?.CommentDateTime ?? default, HasConversation = his is not null
                };
            }).ToList() : []);
        Post<CommentThreadRequest>(communication, "GetBidId", state, (r, u) => Thread(u, BidOf(r.ThreadId), CommentType.Bid).Any() ? new BidIdResponse { BidRequestId = BidOf(r.ThreadId) } : Missing());
        Post<CommentThreadRequest>(communication, "GetConversationThread", state, (r, u) => Thread(u, r.ThreadId, r.CommentType).ToList());
        // The question, its first answer (no answer yet: an empty text), and what followed.
        Post<CommentThreadRequest>(communication, "GetQuestionAndAnswerThread", state, (r, u) =>
        {
            // The app names a question thread by its question's id.
            var asked = FindComment(u, r.ThreadId).Comment;
            var comments = Thread(u, asked is { IsQuestion: true } ? asked.CommentFK : r.ThreadId, CommentType.Question).ToList();
            var question = comments.FirstOrDefault(c => c.IsQuestion);
            if (question is null) return Missing();
            var answer = comments.FirstOrDefault(c => !c.IsQuestion);
            return new ConversationThread
            {
                QuestionText = question.CommentText, QuestionUserInfo = question.UserInfoData, QuestionDateTime = question.CommentDateTime,
                AnswerText = answer?.CommentText ?? "", AnswerUserInfo = answer?.UserInfoData, AnswerDateTime = answer?.CommentDateTime ?? default,
                CommentMobileList = comments.Where(c => c != question && c != answer).ToList()
            };
        });
        // The project's partners; those of the comment (or of the thread, for a new message) while
        // it is visible to partners. Clients see what is visible to them (never a bid or a purchase order), partners the ones chosen;
        // only the builder's users change a sent message's, the others read them.
        Post<CommentVisibilityRequest>(communication, "GetConversationVisibilitySettings", state, (r, u) =>
        {
            var people = state.Data.Users.Where(x => x.IsActive && x.ProjectIds.Contains(r.ProjectId)).ToList();
            var partners = people.Where(x => x.UserType == UserType.Partner).Select(state.UserInfo).ToList();
            var shared = r.CommentOId > 0 ? FindComment(u, r.CommentOId).Comment?.IsVisibleToPartner == true : Thread(u, r.ThreadId, r.CommentType).Any(c => c.IsVisibleToPartner);
            var viewOnly = r.CommentOId > 0 && u.UserType != UserType.Contractor;
            return new UpdateCommentOperationResult
            {
                ItemId = r.CommentOId, ConversationMentionsList = Mentionable(r.ProjectId).Where(x => r.IncludePartners || x.BelroVikUserType != UserType.Partner).ToList(),
                ProjectPartners = partners, ConversationPartners = shared ? partners : [],
                ClientConversationVisibilityType = r.CommentType is not (CommentType.Bid or CommentType.PurchaseOrder) && people.Any(x => x.UserType == UserType.Client) ? viewOnly ? ConversationVisibilityType.ViewOnly : ConversationVisibilityType.VisibleToClientOnly : ConversationVisibilityType.NotAvailable,
                PartnerConversationVisibilityType = partners.Count > 0 ? viewOnly ? ConversationVisibilityType.ViewOnly : ConversationVisibilityType.SpecificUsers : ConversationVisibilityType.NotAvailable
            };
        });
        Post<UpdateCommentRequest>(communication, "UpdateComment", state, (r, u, http) =>
        {
            var p = Of(u, r.ProjectId);
            if (p is null || string.IsNullOrWhiteSpace(r.CommentText) && r.FileAttachmentList is not { Length: > 0 })
                return new UpdateCommentOperationResult { ValidationError = true, ValidationErrorList = [0] };
            // A new message (no thread yet) starts the project's own thread; a reply to a question
            // joins its question's thread.
            var threadId = r.AssociationId > 0 ? r.AssociationId : p.Info.ProjectId;
            if (r.CommentType == CommentType.Question && FindComment(u, threadId).Comment is { IsQuestion: true } asked) threadId = asked.CommentFK;
            var comment = NewComment(u, threadId, r.CommentType, r.CommentText, r.IsVisibleToClient || u.UserType == UserType.Client, r.IsVisibleToPartner || u.UserType == UserType.Partner);
            comment.IsQuestion = r.CommentType == CommentType.Question && !Thread(u, threadId, CommentType.Question).Any();
            // The files sent with it are kept and served back, as uploaded files are.
            comment.FileAttachmentList = [.. (r.FileAttachmentList ?? []).Select(f => Stored(state, http, f.FileAttachmentName, f.DataArray))];
            comment.HasAttachments = comment.FileAttachmentList.Count > 0;
            comment.MentionList = (r.AtMentionedUserList ?? []).Select(m => new CommentMention { UserId = m.UserOId, UserDisplayName = m.DisplayName }).ToList();
            p.Comments.Add(comment);
            return new UpdateCommentOperationResult { ItemId = comment.CommentOId, ConversationMentionsList = Mentionable(p.Info.ProjectId) };
        });
        Post<BidCommentRequest>(communication, "UpdateBidComment", state, (r, u, http) =>
        {
            var p = Of(u, r.ProjectId);
            if (p is null || string.IsNullOrWhiteSpace(r.MessageText) && r.FileAttachments is not { Count: > 0 }) return new UpdateCommentOperationResult { ValidationError = true, ValidationErrorList = [0] };
            // A message in a bidder's thread is the bid's, for the bidder to see, never the client.
            var comment = NewComment(u, BidOf(r.ThreadId > 0 ? r.ThreadId : r.BidRequestId), CommentType.Bid, r.MessageText ?? "", false,
                r.IsVisibleToPartner || r.SendToAllBidders || u.UserType == UserType.Partner || bidderThreads.ContainsValue(r.ThreadId));
            // It is for the bidder whose thread it was sent in (a partner's, his own), else for every bidder.
            comment.BidderId = u.UserType == UserType.Partner ? u.UserId : r.SendToAllBidders ? 0 : BidderOf(r.ThreadId);
            // Its photos and mentions are kept, as a project message's are.
            comment.FileAttachmentList = [.. (r.FileAttachments ?? []).Select(f => Stored(state, http, f.FileAttachmentName, f.DataArray))];
            comment.HasAttachments = comment.FileAttachmentList.Count > 0;
            comment.MentionList = (r.MentionedUserIds ?? []).Select(id => new CommentMention { UserId = id, UserDisplayName = state.User(id)?.DisplayName }).ToList();
            p.Comments.Add(comment);
            return new UpdateCommentOperationResult { ItemId = comment.CommentOId };
        });
        object Visibility(CommentVisibilityRequest r, ServerUser u, Action<Comment> change)
        {
            if (u.UserType != UserType.Contractor || FindComment(u, r.CommentOId) is not (_, { } c)) return new UpdateCommentOperationResult { ValidationError = true, ValidationErrorList = [0] };
            change(c);
            return new UpdateCommentOperationResult { ItemId = c.CommentOId };
        }
        Post<CommentVisibilityRequest>(communication, "UpdateCommentClientVisibility", state, (r, u) => Visibility(r, u, c => c.IsVisibleToClient = r.IsVisibleToClient));
        Post<CommentVisibilityRequest>(communication, "UpdateCommentPartnerVisibility", state, (r, u) => Visibility(r, u, c => c.IsVisibleToPartner = r.IsVisibleToPartner));
        // The comment stays visible to partners while any partner is added to it.
        Post<CommentPartnersRequest>(communication, "UpdateCommentPartners", state, (r, u) =>
            Visibility(new CommentVisibilityRequest { CommentOId = r.CommentOId }, u, c => c.IsVisibleToPartner = r.PartnerIdsToAdd?.Count > 0 || c.IsVisibleToPartner && r.PartnerIdsToRemove is not { Count: > 0 }));
        Post<MoveCommentRequest>(communication, "MoveComment", state, (r, u) =>
        {
            if (FindComment(u, r.CommentOId) is not (_, { } c)) return Refused();
            c.CommentFK = r.TargetItemId;
            c.CommentTypeId = r.TargetItemType switch
            {
                ItemType.ScheduleTask => CommentType.ScheduleTask,
                ItemType.ToDo => CommentType.ToDo,
                ItemType.SelectionItem => CommentType.SpecAndSelection,
                ItemType.PurchaseOrder => CommentType.PurchaseOrder,
                _ => c.CommentTypeId
            };
            c.IsVisibleToClient = r.IsVisibleToClient;
            c.IsVisibleToPartner = r.IsVisibleToPartner;
            c.CommentMovedTextExists = true;
            return Done(c.CommentOId);
        });
        Post<MoveCommentRequest>(communication, "MoveCommentToMessages", state, (r, u) =>
        {
            var target = Of(u, r.TargetProjectId);
            if (FindComment(u, r.CommentOId) is not ({ } p, { } c) || target is null) return Refused();
            p.Comments.Remove(c);
            c.CommentFK = target.Info.ProjectId;
            c.CommentTypeId = r.EntityType == MessageEntityType.Message ? CommentType.Message : CommentType.ProjectMessage;
            c.IsVisibleToClient = r.IsVisibleToClient;
            c.IsVisibleToPartner = r.IsVisibleToPartner;
            c.CommentMovedTextExists = true;
            target.Comments.Add(c);
            return Done(c.CommentOId);
        });
    }
}
