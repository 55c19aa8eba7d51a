using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Tests.Start;
using SyreRa.UI.Pages.MainTabs.Projects.Hours;
using SyreRa.UI.Pages.MainTabs.Projects.Financials.Pages;

namespace SyreRa.Tests.Screens.ProjectAreas;

/// <summary>
/// The financials landing page on the phone stand-in builds its summary and budget tabs, and a
/// budget line leads to its details and more details, against the server stand-in.
/// </summary>
[Collection(nameof(StartTests))]
public class FinancialsPhoneTests : IAsyncLifetime
{
    private PhoneSession _session;

    public async Task InitializeAsync() => _session = await PhoneSession.StartAsync("financials");

    public async Task DisposeAsync() => await _session.DisposeAsync();

    /// <summary>
    /// Signs in, opens the budget tab (its lines projected by the server) and its first line's details.
    /// </summary>
    private void OpenSiteWork()
    {
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Lakeside Remodel / 12 Lake Road");
        _session.Until("Budgeted Hours");
        _session.Act("tap Budget");
        Assert.Contains("] Budget", _session.Until("Contract price"));

        _session.Act("tap Budget");
        // Revised, original and projected.
        Assert.Contains("02 Framing / 20,000.00 / 20,000.00 / 20,000.00", _session.Until("01 Site work / 12,500.00 / 12,000.00 / 12,500.00"));
        _session.Act("tap 01 Site work");
        _session.Until("More details");
        Assert.IsType<BudgetDetailsPage>(_session.Phone.CurrentPage);
    }

    [Fact]
    public void AClientGetsTheBudgetTabOfABudgetVisibleToClients()
    {
        _session.SignIn("client@example.test", "client1");
        _session.Until("Budgeted Hours");
        _session.Act("tap Budget");
        _session.Until("Contract price");
        _session.Act("tap Budget");
        Assert.Contains("02 Framing / 20,000.00 / 20,000.00 / 20,000.00", _session.Until("02 Framing / 20,000.00"));
    }

    /// <summary>
    /// The summary's Selections are the chosen options' differences from their allowances: the
    /// Laminate countertop chosen, 1,500 under its allowance.
    /// </summary>
    [Fact]
    public async Task TheSummarysSelectionsFollowTheChosenOptions()
    {
        await _session.DisposeAsync();
        _session = await PhoneSession.StartAsync("financials", data => data
            .Replace("\"DifferenceFromBudget\": -1500, \"IsSelected\": false", "\"DifferenceFromBudget\": -1500, \"IsSelected\": true")
            .Replace("\"DifferenceFromBudget\": 1200, \"IsSelected\": true", "\"DifferenceFromBudget\": 1200, \"IsSelected\": false"));
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Lakeside Remodel / 12 Lake Road");
        _session.Until("Budgeted Hours");
        _session.Act("tap Budget");
        Assert.Contains("Total / 83,500.00", _session.Until("Selections / -1,500.00"));
    }

    /// <summary>
    /// With the contractor's cost-to-complete setting on, the client's summary names its row: what
    /// both lines have left of their revised budgets.
    /// </summary>
    [Fact]
    public async Task TheClientsSummaryNamesItsCostToComplete()
    {
        await _session.DisposeAsync();
        _session = await PhoneSession.StartAsync("financials", data => data.Replace("\"mobile-offline-timeclock\": true", "\"mobile-offline-timeclock\": true, \"cost-to-complete\": true"));
        _session.SignIn("client@example.test", "client1");
        _session.Until("Budgeted Hours");
        _session.Act("tap Budget");
        Assert.Contains("Cost to complete / 25,300.00", _session.Until("Cost to complete / 25,300.00"));
    }

    /// <summary>
    /// With the contractor's cost-to-complete setting on, the builder's own manager, who always
    /// gets the budget tab, reads the summary's cost to complete too.
    /// </summary>
    [Fact]
    public async Task TheManagersSummaryShowsItsCostToComplete()
    {
        await _session.DisposeAsync();
        _session = await PhoneSession.StartAsync("financials", data => data.Replace("\"mobile-offline-timeclock\": true", "\"mobile-offline-timeclock\": true, \"cost-to-complete\": true"));
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Lakeside Remodel / 12 Lake Road");
        _session.Until("Budgeted Hours");
        _session.Act("tap Budget");
        Assert.Contains("Cost to complete / 25,300.00", _session.Until("Contract price", "Cost to complete / 25,300.00"));
    }

    /// <summary>
    /// The line's projected figures are the server's: 7,200 spent and 5,300 left of 12,500, over
    /// 2,000 sq ft and 32,500 projected for both lines.
    /// </summary>
    [Fact]
    public void TheTabsShowAndABudgetLineLeadsToItsMoreDetails()
    {
        OpenSiteWork();
        var shown = _session.Until("Percent of total / 38.5%");
        foreach (var figure in new[] { "Cost to complete / 5,300.00", "Projected total amount / 12,500.00", "Difference amount / 0.00", "Price per sq ft / 6.25", "Percent of total / 38.5%" })
            Assert.Contains(figure, shown);
        _session.Act("tap More details");
        Assert.Contains("Permit fees", _session.Until("Add pantry shelving", "Permit fees"));
        Assert.IsType<BudgetMoreDetailsPage>(_session.Phone.CurrentPage);
    }

    /// <summary>
    /// A line switched to complete has nothing left to spend: it is projected at its 7,200 actuals.
    /// </summary>
    [Fact]
    public void ALineMarkedCompleteHasNoCostToComplete()
    {
        OpenSiteWork();
        _session.Until("switch [18] off");
        _session.Act("tap 18");
        _session.Until("01 Site work / 12,500.00 / 12,000.00 / 7,200.00");
        _session.Act("tap 01 Site work");
        var shown = _session.Until("Cost to complete / 0.00");
        Assert.Contains("Cost to complete / 0.00", shown);
        Assert.Contains("Projected total amount / 7,200.00", shown);
    }

    /// <summary>
    /// A purchase order released with a line on 02 Framing commits that line's total there.
    /// </summary>
    [Fact]
    public void AReleasedOrderCommitsItsLinesOnTheirCodes()
    {
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Lakeside Remodel / 12 Lake Road");
        _session.Until("Purchase Orders");
        _session.Act("tap Purchase Orders");
        _session.Until("PO-1 Plumbing rough-in");
        _session.Act("tap ic_plus.png", "type Title = Lumber", "tap Create line item", "type Description = Studs", "tap Cost type", "tap 02 Framing",
            "type Unit cost = 906.10", "pick Unit = Each", "tap Done");
        _session.Until("Studs / 1 Each x 906.10");
        _session.Act("tap Trade partner");
        _session.Until("Paul Partner");
        _session.Act("tap Paul Partner", "tap Released");
        _session.Until("2 Lumber / Paul Partner / Active / 906.10");
        _session.Act("back", "tap Budget");
        _session.Until("Contract price");
        _session.Act("tap Budget");
        _session.Until("02 Framing / 20,000.00");
        _session.Act("tap 02 Framing");
        Assert.Contains("Committed amount / 906.10", _session.Until("Committed amount / 906.10"));
    }

    /// <summary>
    /// A change order's own selection is priced in the order's total, not in the summary's
    /// Selections: a draft order's 450.00 backsplash leaves them at the Quartz countertop's 1,200.00.
    /// </summary>
    [Fact]
    public void AChangeOrdersSelectionIsNotCountedInTheSummarysSelections()
    {
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Lakeside Remodel / 12 Lake Road");
        _session.Until("Change Orders");
        _session.Act("tap Change Orders");
        _session.Until("Add pantry shelving");
        _session.Act("tap ic_add.png", "tap Create line item", "type selectionNameEntry = Backsplash tile", "tap Category");
        _session.Until("Kitchen");
        _session.Act("tap Kitchen", "type choiceDescriptionEntry = White subway", "tap Add a cost line", "type costLineDescriptionEntry = Tile",
            "type quantityEntry = 30", "type unitEntry = 15", "tap Accounting code");
        _session.Until("02 Framing");
        _session.Act("tap 02 Framing", "tap Done", "tap Done", "type Title = Backsplash", "tap Draft");
        _session.Until("Backsplash / Draft / 450.00");
        _session.Act("back", "tap Budget");
        Assert.Contains("Selections / 1,200.00", _session.Until("Contract price"));
    }

    [Fact]
    public void ABudgetLinesActualsListTheirTransactionsNewestFirst()
    {
        OpenSiteWork();
        _session.Act("tap Actual amount / 7,200.00");
        Assert.Contains("row [9] Material / Wed, Dec 02, 2026 / 3,000.00", _session.Until("Labor / Fri, Nov 20, 2026 / 4,200.00"));
        Assert.IsType<BudgetActualsPage>(_session.Phone.CurrentPage);
    }

    /// <summary>
    /// A budgeted hour's details open, lead to its estimate and back with their title; the notes
    /// typed before keep and save, and the next hour opened shows its own.
    /// </summary>
    [Fact]
    public void ABudgetedHoursDetailsAndEstimateOpenAndItsNotesSave()
    {
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Lakeside Remodel / 12 Lake Road");
        _session.Until("Budgeted Hours");
        _session.Act("tap Budgeted Hours");
        _session.Until("02 Framing / 80.00");
        _session.Act("tap 02 Framing / 80.00");
        Assert.Contains("Remaining / 80.00", _session.Until("Estimated hours / 80.00"));

        _session.Act("type Add notes = Crew of four", "tap Estimated hours / 80.00");
        Assert.Contains("Total / 80.00 / 80.00", _session.Until("Total / 80.00"));
        Assert.IsType<BudgetEstimatedHoursPage>(_session.Phone.CurrentPage);
        var back = _session.Act("back");
        Assert.Contains("Add notes: Crew of four", back);
        Assert.Contains("==== 02 Framing ====", back);
        _session.Act("tap Done");
        _session.Until("01 Site work / 35.50");
        var hours = _session.Read(_session.Phone.Services.GetRequiredService<IBudgetedHoursService>().GetBudgetHoursToActualsAsync(101));
        Assert.Equal("Crew of four", hours.BudgetHoursToActuals.BudgetHourList.Single(h => h.CostCodeId == 11).Notes);

        _session.Act("tap 01 Site work / 35.50");
        Assert.Contains("Worked hours / 8.50", _session.Until("Estimated hours / 44.00"));
        Assert.IsType<BudgetedHourDetailsPage>(_session.Phone.CurrentPage);
    }

    /// <summary>
    /// After notes failed to save offline, the next budgeted hour opened shows its own hours and
    /// notes.
    /// </summary>
    [Fact]
    public void TheHourOpenedAfterAnOfflineSaveShowsItsOwnValues()
    {
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Lakeside Remodel / 12 Lake Road");
        _session.Until("Budgeted Hours");
        _session.Act("tap Budgeted Hours");
        _session.Until("01 Site work / 35.50");
        _session.Act("tap 01 Site work / 35.50");
        _session.Until("Estimated hours / 44.00");
        _session.Act("type Add notes = Gravel first", "network off", "tap Done");
        _session.Until("Connection lost");
        _session.Act("answer Ok", "network on", "back");
        _session.Until("02 Framing / 80.00");
        _session.Act("tap 02 Framing / 80.00");

        var framing = _session.Until("Estimated hours / 80.00");
        Assert.Contains("Estimated hours / 80.00", framing);
        Assert.DoesNotContain("Gravel first", framing);
    }
}
