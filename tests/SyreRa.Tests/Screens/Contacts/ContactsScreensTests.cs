using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Authentication;
using SyreRa.Tests.Start;
using SyreRa.UI.Pages.DeadEnds;
using SyreRa.UI.Pages.MainTabs;
using SyreRa.UI.Pages.MainTabs.Contacts;
using SyreRa.UI.Pages.MainTabs.Projects;
using static SyreRa.Tests.Screens.PhoneSession;

namespace SyreRa.Tests.Screens.Contacts;

/// <summary>
/// The contacts screens and the Support page on the phone stand-in, signed in as the manager and
/// on the More tab, against the server stand-in.
/// </summary>
[Collection(nameof(StartTests))]
public class ContactsScreensTests : IAsyncLifetime
{
    private PhoneSession _session;

    public async Task InitializeAsync() => _session = await StartAsync("contacts");

    public async Task DisposeAsync() => await _session.DisposeAsync();

    [Fact]
    public void TheListShowsTheServersContactsAndOneOpensItsDetails()
    {
        OpenMore("tap Contacts");
        var list = _session.Until("Leo Lead");
        Assert.Contains("Clara Client / Client", list);
        Assert.Contains("Leo Lead / Lead Holdings - Lead", list);

        _session.Act("tap Clara Client");
        var details = _session.Until("Kick-off meeting");
        Assert.IsType<ContactDetailsPage>(_session.Phone.CurrentPage);
        Assert.Contains("Mobile / 555-0101", details);
        Assert.Contains("12 Lake Road", details);
        Assert.Contains("Lakeside kitchen / Qualified", details);
        Assert.Contains("Kick-off meeting", details);

        // A long press on the phone or email row offers calling or emailing and copying.
        _session.Act("hold Mobile / 555-0101");
        Assert.Equal(["Call", "Copy"], Assert.Single(_session.Phone.Dialogs).Buttons.Take(2));
        Assert.Contains("[clipboard] 555-0101", _session.Act("answer Copy"));
        _session.Act("hold client@example.test");
        Assert.Equal(["Email", "Copy"], Assert.Single(_session.Phone.Dialogs).Buttons.Take(2));
        Assert.Contains("[browser] mailto:client@example.test", _session.Act("answer Email"));
    }

    /// <summary>
    /// A contractor with no contacts at all sees the no-contacts screen, not a connection error.
    /// </summary>
    [Fact]
    public async Task AContractorWithoutContactsSeesTheNoContactsScreen()
    {
        await _session.DisposeAsync();
        _session = await StartAsync("contacts", data => System.Text.RegularExpressions.Regex.Replace(data, @"""Contacts"": \[.*?\n  \]", "\"Contacts\": []",
            System.Text.RegularExpressions.RegexOptions.Singleline));

        OpenMore("tap Contacts");
        var list = _session.Until(Translation("NoContactsTitle"));
        Assert.Contains(Translation("NoContactsTitle"), list);
        Assert.DoesNotContain("Please check your connection", list);
    }

    [Fact]
    public void TheFirstTapOnFilterOpensTheFilterWhoseTypeNarrowsTheList()
    {
        OpenMore("tap Contacts");
        var list = _session.Until("Leo Lead");
        _session.Act("tap " + System.Text.RegularExpressions.Regex.Match(list, @"button \[(\d+)\] Filter").Groups[1].Value);
        Assert.IsType<ContactFilterPage>(_session.Phone.CurrentPage);

        list = _session.Act("tap Lead");
        Assert.Matches(@"row \[\d+\] LL / Leo Lead", list);
        Assert.DoesNotMatch(@"row \[\d+\] CC / Clara Client", list);
    }

    [Fact]
    public void AContactIsAddedAndEditedAndTheServerReturnsIt()
    {
        OpenMore("tap Contacts");
        _session.Until("ic_plus.png");
        _session.Act("tap ic_plus.png", "type firstNameEntry = Nora", "type lastNameEntry = New", "tap Done");
        _session.Until("ACTIVITIES");
        Assert.IsType<ContactDetailsPage>(_session.Phone.CurrentPage);

        _session.Act("tap Edit", "type companyEntry = Acme", "tap Done");
        Assert.Contains("Nora New / Acme", _session.Until("Nora New / Acme"));

        var contacts = _session.Read(_session.Phone.Services.GetRequiredService<IContactsService>().GetContacts());
        Assert.Equal("Acme", Assert.Single(contacts, c => c.FirstName == "Nora" && c.LastName == "New").CompanyName);
    }

    [Fact]
    public void AnAddressTypedForAContactWithNoneIsSaved()
    {
        OpenMore("tap Contacts");
        _session.Until("Leo Lead");
        _session.Act("tap Leo Lead");
        _session.Until("No activities");
        _session.Act("tap Edit", "type addressLine1Entry = 5 Oak St", "type cityEntry = Tacoma", "tap Done");
        Assert.Contains("5 Oak St / Tacoma", _session.Until("5 Oak St / Tacoma"));
    }

    [Fact]
    public void AnOpportunityIsAddedToAContact()
    {
        AddOpportunity();

        _session.Act("type titleEntry = Deck extension", "tap Done");
        Assert.Contains("Deck extension", _session.Until("No activities", "Deck extension"));
        var opportunities = _session.Read(_session.Phone.Services.GetRequiredService<IContactsService>().GetContactOpportunities(1202));
        Assert.Equal("Deck extension", Assert.Single(opportunities).Title);
    }

    /// <summary>
    /// A new opportunity's owner picker shows the signed-in user it is saved with.
    /// </summary>
    [Fact]
    public void ANewOpportunityShowsItsOwnerAsTheSignedInUser()
    {
        AddOpportunity();

        Assert.Matches(@"Owner\s+picker \[\d+\] : Maria Manager", _session.Until("Maria Manager"));
    }

    /// <summary>
    /// A contact needs a first or last name, and an opportunity its title: saving without one
    /// shows the app's own message and stays on the page.
    /// </summary>
    [Fact]
    public void AnEmptyRequiredFieldGivesTheAppsOwnMessage()
    {
        OpenMore("tap Contacts");
        _session.Until("ic_plus.png");
        _session.Act("tap ic_plus.png", "tap Done");
        _session.Until("---- alert");
        var refusal = Assert.Single(_session.Phone.Dialogs);
        Assert.Equal((Translation("Oops_Error_Title"), Translation("Error_Content_Require_First_Or_Last_Name")), (refusal.Title, refusal.Message));

        _session.Act("answer Ok", "back");
        AddOpportunity();
        _session.Act("tap Done");
        _session.Until("---- alert");
        Assert.Equal(Translation("Opportunity_Title_Required_Error"), Assert.Single(_session.Phone.Dialogs).Message);
        Assert.IsType<AddEditOpportunityPage>(_session.Phone.CurrentPage);
    }

    /// <summary>
    /// The project info page names a client by user id; the details show that user's contact. A
    /// user without a contact (Erik) then opens a page that fails to load, with no other's name.
    /// </summary>
    [Fact]
    public void AProjectsClientOpensTheClientsContactDetails()
    {
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Lakeside Remodel / 12 Lake Road");
        _session.Until("Project Info");
        _session.Act("tap Project Info");
        _session.Until("Framing inspection");

        ((NewProjectInfoPage)_session.Phone.CurrentPage).Model.ItemSelected.Execute(new ProjectUserInfo { UserOId = 3 });
        var details = _session.Until("Kick-off meeting");
        Assert.Contains("==== Clara Client ====", details);
        Assert.Contains("Mobile / 555-0101", details);
        // Her number shows without the empty Phone and Mobile rows a contact with none has.
        Assert.DoesNotMatch(@"(?m)\] (Phone|Mobile)$", details);

        _session.Act("back");
        ((NewProjectInfoPage)_session.Phone.CurrentPage).Model.ItemSelected.Execute(new ProjectUserInfo { UserOId = 2 });
        Assert.DoesNotContain("Clara Client", _session.Until("An error occurred"));
    }

    /// <summary>
    /// Opened from the project info page, a client's opportunity shows its owner and stage, and
    /// saving it keeps them.
    /// </summary>
    [Fact]
    public void AnOpportunitySavedFromAProjectsClientKeepsItsOwnerAndStage()
    {
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Lakeside Remodel / 12 Lake Road");
        _session.Until("Project Info");
        _session.Act("tap Project Info");
        _session.Until("CC / Clara Client");
        _session.Act("tap CC / Clara Client");
        Assert.Contains("Lakeside kitchen / Qualified", _session.Until("Kick-off meeting"));

        _session.Act("tap Lakeside kitchen", "tap Done");
        _session.Until("Kick-off meeting");
        var opportunity = Assert.Single(_session.Read(_session.Phone.Services.GetRequiredService<IContactsService>().GetContactOpportunities(1201)));
        Assert.Equal((1, 2), (opportunity.OwnedByUserId, opportunity.LeadStageId));
    }

    [Fact]
    public void TheSupportPageOpensAndCallsTheNumberTapped()
    {
        OpenMore("tap Contact us");
        _session.Until("1-800-555-0100");
        Assert.IsType<SupportPage>(_session.Phone.CurrentPage);

        Assert.Contains("[browser] tel:1-800-555-0100", _session.Act("tap US & Canada / 1-800-555-0100"));
    }

    private void OpenMore(string action)
    {
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Until("tabs:");
        _session.Act("tap More");
        _session.Until("Sign out");
        _session.Act(action);
    }

    /// <summary>
    /// Opens Leo Lead's details and there the opportunities header's add icon, which the phone
    /// stand-in does not offer as a tap.
    /// </summary>
    private void AddOpportunity()
    {
        if (_session.Phone.CurrentPage is not ContactsPage) OpenMore("tap Contacts");
        _session.Until("Leo Lead");
        _session.Act("tap Leo Lead");
        _session.Until("ACTIVITIES");
        ((ContactDetailsPage)_session.Phone.CurrentPage).Model.NavigateToAddOpportunity.Execute(null);
        _session.Until("titleEntry");
    }
}
