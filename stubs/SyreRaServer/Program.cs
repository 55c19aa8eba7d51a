// Stand-in for the company's server: the JSON API under /api/ that Core's services post to (each
// answer computed from the request and the in-memory state), the files uploaded and the documents
// the data file names, and the web-view pages, which answer with a plain page naming the route and
// its parameters.
// Start: dotnet run --project stubs/SyreRaServer [-- [http://127.0.0.1:5080 | --urls URL] [--data FILE]];
// the app reaches it when SYRERA_SERVER holds the same address (ClientConstants.Init, Debug).
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Requests;
using SyreRa.Core.Entities.Requests.Auth;
using SyreRa.Core.Entities.Requests.Contacts;
using SyreRa.Core.Entities.Requests.Features;
using SyreRa.Core.Entities.Requests.Notifications;
using SyreRa.Core.Entities.Requests.TimeClock;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Authentication;
using SyreRa.Core.Entities.Responses.Chat;
using SyreRa.Core.Entities.Responses.Contacts;
using SyreRa.Core.Entities.Responses.SettingsNotification;
using SyreRa.Core.Entities.Responses.TimeClock;

namespace SyreRa.Server;

public static partial class Program
{
    public const string DefaultUrl = "http://127.0.0.1:5080";

    public static void Main(string[] args)
    {
        var app = Build(args);
        app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine($"SyreRa server stand-in on {string.Join(", ", app.Urls)}"));
        app.Run();
    }

    /// <summary>
    /// The server on the address given first on the command line or by --urls (DefaultUrl
    /// otherwise), seeded from --data or the server-data.json beside the program.
    /// </summary>
    public static WebApplication Build(string[] args)
    {
        var url = args.FirstOrDefault(a => a.StartsWith("http://") || a.StartsWith("https://"));
        var builder = WebApplication.CreateBuilder(args.Where(a => a != url).ToArray());
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        if (url is not null || builder.Configuration["urls"] is null)
            builder.WebHost.UseUrls(url ?? DefaultUrl);

        var state = new State(builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "server-data.json"));
        var app = builder.Build();
        var api = app.MapGroup("/api");
        MapStart(api, state);
        MapTimeClock(api.MapGroup("TimeEntry"), state);
        MapSettings(api.MapGroup("Settings"), state);
        MapContacts(api, state);
        MapProjects(api, state);
        MapChangeOrderScreens(api, state);

        // Files uploaded through FilesService/UploadFiles.
        app.MapGet("/files/{id:int}", (int id) => state.Files.TryGetValue(id, out var bytes) ? Results.Bytes(bytes, "application/octet-stream") : Results.NotFound());
        // Documents the data file names as documents/NAME.
        app.MapGet("/documents/{name}", Document);
        app.MapFallback("{**path}", (HttpContext http) => http.Request.Path.StartsWithSegments("/api") ? Results.NotFound() : WebViewPage(http.Request));
        return app;
    }

    /// <summary>
    /// Maps a POST that reads Core's request class from the JSON body and answers with the JSON of
    /// what answer returns. Unless open, the call needs a token this server issued
    /// (ClientConstants.AuthTokenHeaderKey), else 401, which HttpHelper turns into a
    /// CustomHttpException with that status. While the data file puts the site under maintenance,
    /// only the open calls answer; the others get 503.
    /// </summary>
    private static void Post<TReq>(RouteGroupBuilder group, string action, State state, Func<TReq, ServerUser, HttpContext, object> answer, bool open = false) =>
        group.MapPost(action, async (HttpContext http) =>
        {
            var user = state.UserByToken(http.Request.Headers[ClientConstants.AuthTokenHeaderKey].FirstOrDefault());
            if (user is null && !open)
                return Results.Unauthorized();
            if (state.Data.SiteUnderMaintenance && !open)
                return Results.StatusCode(StatusCodes.Status503ServiceUnavailable);

            var request = JsonConvert.DeserializeObject<TReq>(await new StreamReader(http.Request.Body).ReadToEndAsync());
            object result;
            lock (state)
                result = answer(request, user, http);
            return result is IResult status ? status : Results.Text(JsonConvert.SerializeObject(result), "application/json");
        });

    private static void Post<TReq>(RouteGroupBuilder group, string action, State state, Func<TReq, ServerUser, object> answer, bool open = false) =>
        Post<TReq>(group, action, state, (request, user, _) => answer(request, user), open);

    private static OperationResult Done(int itemId = 0) => new() { ItemId = itemId };

    private static OperationResult Refused() => new() { ValidationError = true, ValidationErrorList = [0] };

    private static string OnThisServer(HttpContext http, string url) =>
        url is null || Uri.IsWellFormedUriString(url, UriKind.Absolute) ? url : $"{http.Request.Scheme}://{http.Request.Host}/{url.TrimStart('/')}";

    /// <summary>
    /// A document the data file names by the relative path documents/NAME: the file of that name
    /// in the documents folder beside the program (a seeded PDF is a small real PDF there), of the
    /// type its extension tells.
    /// </summary>
    private static IResult Document(string name)
    {
        var path = Path.Combine(AppContext.BaseDirectory, "documents", name);
        return File.Exists(path)
            ? Results.File(path, new FileExtensionContentTypeProvider().TryGetContentType(name, out var type) ? type : "application/octet-stream")
            : Results.NotFound();
    }

    private static IResult WebViewPage(HttpRequest request)
    {
        var parameters = string.Join("", request.Query.Select(q => $"<li>{System.Net.WebUtility.HtmlEncode(q.Key)} = {System.Net.WebUtility.HtmlEncode(q.Value.ToString())}</li>"));
        return Results.Content($"<html><head><title>{request.Path}</title></head><body><h1>{System.Net.WebUtility.HtmlEncode(request.Path)}</h1><ul>{parameters}</ul></body></html>", "text/html");
    }

    /// <summary>
    /// What the start asks: maintenance, versions, sign-in, the user, devices, permissions and
    /// feature flags.
    /// </summary>
    private static void MapStart(RouteGroupBuilder api, State state)
    {
        var app = api.MapGroup("BelroVikMobileApp");
        Post<object>(app, "IsSiteUnderMaintenanceMode", state, (_, _) => state.Data.SiteUnderMaintenance, open: true);
        Post<ValidateUserRequest>(app, "ValidateUser", state, (r, _) => state.ValidateUser(r.UserName, r.Password), open: true);
        Post<ResetRequest>(app, "ResetUserPassword", state, (r, _) =>
            state.Data.Users.Any(u => u.IsActive && string.Equals(u.Email, r.EmailAddress?.Trim(), StringComparison.OrdinalIgnoreCase)) ? Done() : Refused(), open: true);

        // A refresh for another user than the token's is refused; otherwise a new token is issued
        // (the old one stays good, for calls already on their way).
        Post<BaseRequest>(app, "UpdateUserLogin/{id:int}", state, (_, user, http) =>
        {
            if (RouteId(http) != user.UserId)
                return new UpdateUserLastLoginDateTimeResponse { ValidationError = true, ValidationErrorList = [0] };
            return new UpdateUserLastLoginDateTimeResponse { ItemId = user.UserId, ValidationToken = state.IssueToken(user) };
        });
        Post<BaseRequest>(app, "GetUserInfo/{id:int}", state, (_, _, http) =>
            state.User(RouteId(http)) is { } user ? state.UserInfo(user) : Results.NotFound());
        Post<BaseRequest>(app, "GetContractorUserInfo/{id:int}", state, (_, _, http) =>
            state.User(RouteId(http)) is not null ? new ContractorUserInfo { DateFormat = state.Data.Contractor.DateFormat, ContractorName = state.Data.Contractor.Name } : Results.NotFound());
        Post<RegisterDeviceRequest>(app, "RegisterDevice", state, (r, _) =>
        {
            if (string.IsNullOrEmpty(r.MobileDeviceIdentifier) || string.IsNullOrEmpty(r.MobileDevicePNSToken))
                return Refused();
            state.RegisterDevice(r.MobileDeviceIdentifier, r.MobileDevicePNSToken);
            return Done();
        });
        Post<RegisterDeviceRequest>(app, "UnregisterDevice", state, (r, _) =>
            r.MobileDeviceIdentifier is not null && state.UnregisterDevice(r.MobileDeviceIdentifier) ? Done() : Refused());

        // Versions above the one the app runs; an unreadable version gets them all.
        Post<VersionRequest>(api.MapGroup("Version"), "GetNewerVersions", state, (r, _) =>
            state.Data.Versions.Where(v => !Version.TryParse(r.CurrentVersion, out var current) || Version.Parse(v.Version) > current).ToList(), open: true);

        Post<BaseRequest>(api.MapGroup("Permissions"), "GetPermissions", state, (_, user) => user.Permissions);
        Post<BaseRequest>(api.MapGroup("FeatureFlag"), "GetFeatureStatus", state, (r, _) =>
            r.ContractorId == state.Data.Contractor.ContractorId ? state.Data.Contractor.Features : []);
        Post<GetReleaseToggleEnabledRequest>(api.MapGroup("a/FeatureFlag"), "GetReleaseToggleEnabled", state, (r, _) =>
            r.ContractorId == state.Data.Contractor.ContractorId && r.ReleaseToggleName is not null
            && state.Data.Contractor.ReleaseToggles.TryGetValue(r.ReleaseToggleName, out var on) && on, open: true);
    }

    private static int RouteId(HttpContext http) => int.Parse((string)http.Request.RouteValues["id"]);

    private static void MapTimeClock(RouteGroupBuilder entries, State state)
    {
        Post<TimeClockEntryRequest>(entries, "ClockIn", state, (r, user) => state.ClockIn(user, r.CurrentEntry, r.DidUpdateEntryOffline));
        Post<TimeClockEntryRequest>(entries, "ClockOut", state, (r, user) => state.ClockOut(user, r.CurrentEntry, r.DidUpdateEntryOffline));
        Post<SwitchTimeEntryRequest>(entries, "SwitchTimeEntry", state, (r, user) => state.Switch(user, r.TimeEntryToClockOut, r.TimeEntryToSwitch, r.DidSwitchEntryOffline));
        Post<UdpateTimeClockEntryRequest>(entries, "UpdateTimeClockEntry", state, (r, user) => state.UpdateEntry(user, r.CurrentEntry, r.AdjustOverlappingEntry, r.ReasonForChange, r.DidUpdateTimeEntryOffline));
        Post<BaseRequest>(entries, "GetTimeClockData", state, (_, user) => state.TimeClockData(user));
        Post<TimeClockDayEntriesRequest>(entries, "GetTimeEntries", state, (r, user) => state.DayEntries(user, r.StartDate, r.EndDate, r.EmployeeIdList, Can(user, "CanManageTimeClock")));
        Post<TimeClockEntryHistoryRequest>(entries, "GetTimeClockEntryDetails", state, (r, _) =>
            state.Data.TimeEntries.FirstOrDefault(e => e.TimeEntryId == r.TimeEntryId) ?? (object)Results.NotFound());
        Post<TimeClockEntryHistoryRequest>(entries, "GetTimeEntryChangeHistory", state, (r, _) => state.History(r.TimeEntryId));
        Post<BaseRequest>(entries, "GetActiveTimeClockUsers", state, (_, _) =>
            state.Data.Users.Where(u => u.IsActive && u.UserType == UserType.Contractor)
                .Select(u => new TimeClockUser { ItemId = u.UserId, ItemText = u.DisplayName, GMTOffset = u.GMTOffset, ObservesDST = u.ObservesDST }).ToList());
    }

    /// <summary>
    /// Account settings, and this device's push settings, keyed by the setting id a device gets
    /// the first time it asks.
    /// </summary>
    private static void MapSettings(RouteGroupBuilder settings, State state)
    {
        var contractor = state.Data.Contractor;
        Post<BaseRequest>(settings, "GetAccountingSettings", state, (_, _) => contractor.AccountingSettings);
        // The home-screen shortcut's icon and link, named by a relative path, are on this server.
        Post<DevicePushNotificationProjectGroupRequest>(settings, "GetContractorBrandingInfoForUser", state, (_, _, http) => new BrandingSettingsResult
        {
            HasBranding = contractor.Branding.HasBranding, ContractorDisplayName = contractor.Branding.ContractorDisplayName,
            ContractorAppIconUrl = OnThisServer(http, contractor.Branding.ContractorAppIconUrl),
            ContractorDeepLinkingPageUrl = OnThisServer(http, contractor.Branding.ContractorDeepLinkingPageUrl)
        });
        Post<BaseRequest>(settings, "GetContactSettings", state, (_, _) => contractor.ContactSettings);
        // Pages the data file names by a relative path are this server's web-view pages; the
        // community's is the path the app opens under its own mobile/ pages.
        Post<BaseRequest>(settings, "GetZenDeskUrl", state, (_, _, http) => OnThisServer(http, contractor.ZenDeskUrl));
        Post<BaseRequest>(settings, "GetCommunitySettings", state, (_, _) => contractor.Community);

        // A new device gets every type, from all the user's projects, unpaused.
        Post<DevicePushNotificationSettingsRequest>(settings, "GetDevicePushNotificationSettings", state, (r, user) =>
        {
            if (!state.DeviceSettingIds.TryGetValue(r.MobileDeviceIdentifier ?? "", out var id))
            {
                state.DeviceSettingIds[r.MobileDeviceIdentifier ?? ""] = id = state.NextId();
                state.DeviceTriggers[id] = [NotificationTriggerType.TypeAll];
                state.SaveDeviceSettings(id);
            }
            return new DevicePushNotificationSettingsResult
            {
                NotificationSettingId = id, NotificationTriggerTypeList = state.DeviceTriggers[id], CurrentUserId = user.UserId,
                NotificationPaused = state.DevicePaused.GetValueOrDefault(id),
                NotificationSourceType = state.DeviceSourceType.GetValueOrDefault(id, NotificationSourceType.AllUserProjects),
                NotificationProjectGroupId = state.DeviceDefaultProjectGroup.GetValueOrDefault(id)
            };
        });
        Post<DevicePushNotificationTriggerTypeRequest>(settings, "UpdateDevicePushNotificationTriggerType", state, (r, _) =>
        {
            if (!state.DeviceTriggers.ContainsKey(r.NotificationSettingId)) return Refused();
            state.DeviceTriggers[r.NotificationSettingId] = r.NotificationTriggerTypeList ?? [];
            state.SaveDeviceSettings(r.NotificationSettingId);
            return Done(r.NotificationSettingId);
        });
        Post<DevicePushNotificationPauseRequest>(settings, "UpdateDevicePushNotificationPause", state, (r, _) =>
        {
            if (!state.DeviceSettingIds.TryGetValue(r.MobileDeviceIdentifier ?? "", out var id)) return Refused();
            state.DevicePaused[id] = r.Paused;
            state.SaveDeviceSettings(id);
            return Done(id);
        });
        Post<DevicePushNotificationProjectGroupRequest>(settings, "UpdateDevicePushDefaultProjectSetting", state, (r, _) =>
        {
            if (!state.DeviceSettingIds.TryGetValue(r.MobileDeviceIdentifier ?? "", out var id)) return Refused();
            state.DeviceDefaultProjectGroup[id] = r.ProjectGroupId;
            state.DeviceSourceType[id] = r.NotificationSourceType;
            state.SaveDeviceSettings(id);
            return Done(id);
        });
        // A project or conversation without its own setting follows the device's.
        Post<GetProjectNotificationRequest>(settings, "GetProjectPushNotificationSettings", state, (r, _) =>
            new GetConversationNotificationResponse
            {
                NotificationTriggerTypeList = state.ProjectTriggers.TryGetValue((r.NotificationSettingId, r.ProjectId), out var own) ? own
                    : state.DeviceTriggers.GetValueOrDefault(r.NotificationSettingId, [])
            });
        Post<UpdateProjectNotificationRequest>(settings, "UpdateProjectPushNotificationCustomSettings", state, (r, _) =>
        {
            if (!state.DeviceTriggers.ContainsKey(r.NotificationSettingId)) return Refused();
            state.ProjectTriggers[(r.NotificationSettingId, r.ProjectId)] = r.NotificationTriggerTypeList ?? [];
            return Done(r.ProjectId);
        });
        Post<GetConversationNotificationRequest>(settings, "GetConversationPushNotificationSettings", state, (r, _) =>
            new GetConversationNotificationResponse
            {
                NotificationTriggerTypeList = state.ConversationTriggers.TryGetValue((r.NotificationSettingId, r.AssociationId, r.NotificationAssociationType), out var own) ? own
                    : state.DeviceTriggers.GetValueOrDefault(r.NotificationSettingId, [])
            });
        Post<UpdateConversationNotificationRequest>(settings, "UpdateConversationPushNotificationCustomSettings", state, (r, _) =>
        {
            if (!state.DeviceTriggers.ContainsKey(r.NotificationSettingId)) return Refused();
            state.ConversationTriggers[(r.NotificationSettingId, r.AssociationId, r.AssociationTypeId)] = r.NotificationTriggerTypeList ?? [];
            return Done(r.AssociationId);
        });
        Post<RegisterDeviceRequest>(settings, "ClearCustomPushNotificationSettings", state, (r, _) =>
        {
            if (!state.DeviceSettingIds.TryGetValue(r.MobileDeviceIdentifier ?? "", out var id)) return Refused();
            foreach (var key in state.ProjectTriggers.Keys.Where(k => k.SettingId == id).ToList()) state.ProjectTriggers.Remove(key);
            foreach (var key in state.ConversationTriggers.Keys.Where(k => k.SettingId == id).ToList()) state.ConversationTriggers.Remove(key);
            state.DeviceTriggers[id] = [NotificationTriggerType.TypeAll];
            state.DeviceSourceType.Remove(id);
            state.DeviceDefaultProjectGroup.Remove(id);
            state.SaveDeviceSettings(id);
            return Done(id);
        });
    }

    private static object ContactRow(ServerContact c) => new
    {
        c.ContactId, c.ContractorContactTypeId, c.ContractorContactTypeName, c.CompanyName, c.FirstName, c.LastName, c.ImageUrl, c.CoConUserOId
    };

    private static void MapContacts(RouteGroupBuilder api, State state)
    {
        var contacts = api.MapGroup("Contacts");
        ServerContact Find(int id) => state.Data.Contacts.FirstOrDefault(c => c.ContactId == id);

        Post<ContactsRequest>(contacts, "GetContacts", state, (_, _) => state.Data.Contacts.Select(ContactRow).ToList());
        Post<ContactTypesRequest>(contacts, "GetContactTypes", state, (_, _) => new { ContactTypes = state.Data.Contractor.ContactTypes });
        Post<ContactDetailsRequest>(contacts, "GetContactActivities", state, (r, _) => Find(r.ContactId)?.Activities ?? (object)Results.NotFound());
        Post<ContactDetailsRequest>(contacts, "GetContactOpportunities", state, (r, _) => Find(r.ContactId)?.Opportunities ?? (object)Results.NotFound());
        Post<ContactRequest>(contacts, "GetContactWithDetails", state, (r, _) =>
            state.Data.Contacts.FirstOrDefault(c => c.CoConUserOId == r.UserOId) is { } c
                ? new ContactWithDetails
                {
                    ContactId = c.ContactId, FirstName = c.FirstName, LastName = c.LastName, Company = c.CompanyName, ImageUrl = c.ImageUrl,
                    ContractorContactTypeId = c.ContractorContactTypeId, ContractorContactTypeName = c.ContractorContactTypeName
                }
                : Results.NotFound());
        // The opportunity replaces the one with its id, or joins the contact with a new id.
        Post<UpdateOpportuinityRequest>(contacts, "UpdateOpportunity", state, (r, _) =>
        {
            var contact = Find(r.ContactId);
            if (contact is null || r.Opportunity is null) return Refused();
            contact.Opportunities.RemoveAll(o => o.OpportunityId == r.Opportunity.OpportunityId);
            if (r.Opportunity.OpportunityId <= 0) r.Opportunity.OpportunityId = state.NextId();
            contact.Opportunities.Add(r.Opportunity);
            return Done(r.Opportunity.OpportunityId);
        });

        var a = api.MapGroup("a/Contacts");
        Post<ContactDetailsRequest>(a, "GetContactDetails", state, (r, _) => Find(r.ContactId) is { } c
            ? new
            {
                c.ContactId, ContactTypeId = c.ContractorContactTypeId, ContactTypeName = c.ContractorContactTypeName, Company = c.CompanyName,
                c.FirstName, c.LastName, c.ImageUrl, IsBelroVikUser = c.CoConUserOId != -1, c.PrimaryEmail, c.SecondaryEmail, c.Address, c.PhoneNumbers
            }
            : Results.NotFound());
        // A contact id of zero or less adds a contact; a type id of -1 keeps none.
        Post<UpdateContactRequest>(a, "UpdateContact", state, (r, _) =>
        {
            var contact = r.ContactId > 0 ? Find(r.ContactId) : new ServerContact { ContactId = state.NextId() };
            if (contact is null || string.IsNullOrWhiteSpace(r.FirstName + r.LastName + r.CompanyName)) return Refused();
            if (r.ContactId <= 0) state.Data.Contacts.Add(contact);
            contact.FirstName = r.FirstName;
            contact.LastName = r.LastName;
            contact.CompanyName = r.CompanyName;
            contact.ContractorContactTypeId = r.ContactTypeId;
            contact.ContractorContactTypeName = state.Data.Contractor.ContactTypes.FirstOrDefault(t => t.ItemId == r.ContactTypeId)?.ItemText;
            contact.PrimaryEmail = r.PrimaryEmailAddress;
            contact.SecondaryEmail = r.NewSecondaryEmail;
            contact.Address = r.Address ?? contact.Address;
            if (r.PhoneNumberList is not null)
                contact.PhoneNumbers = r.PhoneNumberList.Select(Newtonsoft.Json.Linq.JObject.FromObject).ToList();
            return Done(contact.ContactId);
        });
    }
}
