// Stand-in for the company's server: the shape of its data file, server-data.json (a contractor,
// its users with passwords, projects and what the screens list). Core's own classes where they
// carry what the screens read; JObject where Core's class is still empty, so the file's fields go
// out as written.
using Newtonsoft.Json.Linq;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Contacts;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.ChangeOrders;
using SyreRa.Core.Entities.Responses.Projects.Financials;
using SyreRa.Core.Entities.Responses.Projects.Hours;
using SyreRa.Core.Entities.Responses.Projects.Overview;
using SyreRa.Core.Entities.Responses.Projects.Photos;
using SyreRa.Core.Entities.Responses.Projects.PurchaseOrders;
using SyreRa.Core.Entities.Responses.Projects.Schedule;
using SyreRa.Core.Entities.Responses.Projects.Shared;
using SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;
using SyreRa.Core.Entities.Responses.Settings;
using SyreRa.Core.Entities.Responses.SettingsNotification;
using SyreRa.Core.Entities.Responses.Tasks;
using SyreRa.Core.Entities.Responses.TimeClock;

namespace SyreRa.Server;

public class ServerData
{
    /// <summary>
    /// What IsSiteUnderMaintenanceMode answers, so the splash's maintenance branch can be tried.
    /// </summary>
    public bool SiteUnderMaintenance { get; set; }

    /// <summary>
    /// Published versions; GetNewerVersions answers those above the version the app sends.
    /// </summary>
    public List<NewerVersion> Versions { get; set; } = [];

    public ServerContractor Contractor { get; set; } = new();

    public List<ServerUser> Users { get; set; } = [];

    public List<ProjectGroup> ProjectGroups { get; set; } = [];

    public List<ServerProject> Projects { get; set; } = [];

    public List<MappedType> TimeClockActivities { get; set; } = [];

    public List<MappedType> TimeClockEntryTypes { get; set; } = [];

    public List<TimeClockEntry> TimeEntries { get; set; } = [];

    public List<ServerContact> Contacts { get; set; } = [];

    public List<ServerWorkItem> WorkItems { get; set; } = [];
}

public class ServerContractor
{
    public int ContractorId { get; set; }
    public string Name { get; set; }
    public DateFormat DateFormat { get; set; }
    public List<FeatureType> Features { get; set; } = [];
    public Dictionary<string, bool> ReleaseToggles { get; set; } = [];
    public AccountingSettings AccountingSettings { get; set; } = new();
    public ContactSettings ContactSettings { get; set; } = new();
    public List<GenericListItem> ContactTypes { get; set; } = [];
    public BrandingSettingsResult Branding { get; set; } = new();
    public CommunitySettings Community { get; set; } = new();
    public string ZenDeskUrl { get; set; }
    public List<string> SupportedMediaExtensions { get; set; } = [];
    public MediaVisibilityUserSettings MediaVisibility { get; set; } = new();
}

public class ServerUser
{
    public int UserId { get; set; }
    public string Email { get; set; }
    public string Password { get; set; }
    public UserType UserType { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public double GMTOffset { get; set; }
    public bool ObservesDST { get; set; }
    public bool IsActive { get; set; } = true;
    public List<UserRole> Roles { get; set; } = [];
    public List<int> ProjectIds { get; set; } = [];

    /// <summary>
    /// Sent as written: the app's UserPermissions reads what it knows of it.
    /// </summary>
    public JObject Permissions { get; set; } = [];

    public string DisplayName => $"{FirstName} {LastName}";
}

public class ServerProject
{
    public ProjectBasicInfo Info { get; set; } = new();
    public int GroupId { get; set; }
    public ProjectInfo ProjectInfo { get; set; } = new();
    public List<MenuItemModel> MenuItems { get; set; } = [];
    public bool IsScheduleCalendarVisibleToClients { get; set; }
    public List<DayOfWeek> WorkDays { get; set; } = [];
    public List<DateTime> Holidays { get; set; } = [];
    public bool IsScheduleInDraftMode { get; set; }
    public List<ScheduleTaskDetailItem> ScheduleTasks { get; set; } = [];
    public SelectionItemBasicInfoListResponse SelectionSettings { get; set; } = new();
    public List<SpecAndSelectionCategory> SelectionCategories { get; set; } = [];
    public List<EstimateSpecAndSelectionItem> Selections { get; set; } = [];
    public List<MediaLabels> PhotoLabels { get; set; } = [];
    public List<MobilePhoto> Photos { get; set; } = [];
    public List<BudgetHourDetails> BudgetHours { get; set; } = [];
    public List<ServerComment> Comments { get; set; } = [];
    public ProjectFinancialsSummaryBudgetData Financials { get; set; } = new();

    /// <summary>
    /// The project's area in the unit of Financials.ContractorPerSquareUnitText; each budget
    /// line's price per unit is its projected total over it.
    /// </summary>
    public decimal Area { get; set; }
    public Dictionary<int, List<BudgetActual>> BudgetActuals { get; set; } = [];
    public ProjectEstimateInfoResponse EstimateInfo { get; set; } = new();
    public List<ChangeOrderDetails> ChangeOrders { get; set; } = [];
    public Dictionary<int, List<FileAttachment>> ChangeOrderFiles { get; set; } = [];

    /// <summary>
    /// The payment links of the change orders paid through PayPal, by change order.
    /// </summary>
    public Dictionary<int, string> ChangeOrderPayPalLinks { get; set; } = [];
    public List<PurchaseOrderDetails> PurchaseOrders { get; set; } = [];
}

/// <summary>
/// A comment (Core's Comment) with, for a bid's message, the trade partner it is for (his own, or
/// the one whose thread it was sent in); 0 for every bidder.
/// </summary>
public class ServerComment : Comment
{
    public int BidderId { get; set; }
}

/// <summary>
/// A contact as the contacts list shows it (Core's Contact; the app user it is, or -1), with what
/// its detail screens list.
/// </summary>
public class ServerContact : SyreRa.Core.Entities.Responses.Contacts.Contact
{
    public ServerContact() => CoConUserOId = -1;
    public string PrimaryEmail { get; set; }
    public string SecondaryEmail { get; set; }
    public Address Address { get; set; }
    public List<JObject> PhoneNumbers { get; set; } = [];
    public List<JObject> Activities { get; set; } = [];
    public List<ContactOpportunity> Opportunities { get; set; } = [];
}

public class ServerWorkItem
{
    public TaskItem Item { get; set; } = new();
    public int AssigneeId { get; set; }
    public UserType AssigneeUserType { get; set; }
}
