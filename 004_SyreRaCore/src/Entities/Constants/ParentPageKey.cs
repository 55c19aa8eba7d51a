/*
 * Enumerates page identifiers. Values follow declaration order from zero, so None is 0, and
 * inserting or reordering members changes the numeric values of the later ones.
 */
namespace SyreRa.Core.Entities.Constants;

public enum ParentPageKey
{
    None,
    TasksPage,
    ScheduleTasksPage,
    ChangeOrderDetailWithFinancials,
    ChangeOrderDetailsWithoutFinancials,
    ProjectInfoPage,
    ContactsPage,
    Default,
    Tasks,
    Schedule,
    ScheduleTasks,
    ScheduleMenu,
    SchedulePage,
    ScheduleTaskOverviewsPage,
    COSCHEDULETASKSPAGE,
    ToDoPage,
    Contacts,
    ContactsTab,
    SelectContacts,
    GlobalSearch,
    MessagesPage,
    NewDeadEndsPage,
    NewProjectInfoPage
}
