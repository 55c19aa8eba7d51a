/*
 * Drives the app through a PhoneSession the way a user would, with text commands such as tap,
 * type, pick, choose, back and network on/off, and checks the screen text that comes back. Act
 * runs commands and returns the screen after them; Until waits for a text and returns the screen.
 * Element numbers are not fixed, so the tests read them from the screen text with regular
 * expressions for picker, switch, toolbar and tap entries before acting on them. OpenProjectItem
 * signs in as the manager and opens a menu item of the one project; the client-visibility tests
 * then sign out and sign in as the client to see what that user is shown.
 */
using System.Text.RegularExpressions;
using SyreRa.Tests.Start;
using SyreRa.UI.Pages.DeadEnds;
using SyreRa.UI.Pages.MainTabs.Projects.Selections;
using SyreRa.UI.Pages.MainTabs.Projects.Shared;

namespace SyreRa.Tests.Screens.ProjectAreas;

/// <summary>
/// A project's selections, files and photos on the phone stand-in against the server stand-in.
/// </summary>
[Collection(nameof(StartTests))]
public class SelectionsAndMediaPhoneTests : IAsyncLifetime
{
    private PhoneSession _session;

    public async Task InitializeAsync() => _session = await PhoneSession.StartAsync("selections-media");

    public async Task DisposeAsync() => await _session.DisposeAsync();

    [Fact]
    public void ACostLineKeepsItsAmountUnitAndCostTypeWhenOpenedAgainAndCanBeDeleted()
    {
        OpenProjectItem("Change Orders");
        // The list's add toolbar item is an icon without a text.
        _session.Act(FirstToolbarItem(_session.Until("Add pantry shelving")), "tap Create line item");
        var costLine = _session.Act("tap Add a cost line");
        // The first two pickers on the cost-line screen are the unit and the cost type, in that
        // order; their numbers are read from the screen text.
        var pickers = Regex.Matches(costLine, @"picker \[(\d+)\]");
        _session.Act("type costLineDescriptionEntry = Pendant lights", "type quantityEntry = 2", "type unitEntry = 12.5",
            $"pick {pickers[0].Groups[1].Value} = Hour", $"pick {pickers[1].Groups[1].Value} = Material", "tap Accounting code");
        _session.Act("tap 01 Site work");
        _session.Act("tap Done");

        // The row joins the description and the amount: 2 × 12.5 = 25.00.
        var edit = _session.Act("tap Pendant lights / 25.00");
        Assert.IsType<AddEditSpecAndSelectionCostLinePage>(_session.Phone.CurrentPage);
        Assert.Contains("unitEntry: 12.5", edit);
        // Reads each picker's selected item, or an empty string where nothing is picked, to show
        // that both choices survived reopening.
        Assert.Equal(["Hour", "Material"], ((IElementController)_session.Phone.CurrentPage).Descendants().OfType<Picker>()
            .Select(p => p.SelectedIndex < 0 ? "" : p.Items[p.SelectedIndex]));

        // Deleting returns to the selection page, whose text no longer has the line.
        Assert.DoesNotContain("Pendant lights", _session.Act("tap Delete cost line"));
        Assert.IsType<AddEditSelectionPage>(_session.Phone.CurrentPage);
    }

    /// <summary>
    /// Before has two photos: the right arrow (the last tap) shows the second, close (the first) goes back.
    /// </summary>
    [Fact]
    public void APhotoOfTheProjectsPhotosIsShownInTheViewerWhoseArrowsAndCloseWork()
    {
        OpenProjectItem("Photos");
        _session.Until("Before");
        var viewer = _session.Act("tap Before");
        Assert.IsType<ImagesCarouselPage>(_session.Phone.CurrentPage);
        // The viewer shows the photo as HTML in a web view; its source must reference project 101
        // and file 411, with the ampersand HTML-encoded.
        Assert.Contains("ShowNativeMobilePhoto.aspx?projectoid=101&amp;fileoid=411", ((IElementController)_session.Phone.CurrentPage).Descendants()
            .OfType<WebView>().Select(w => (w.Source as HtmlWebViewSource)?.Html).First());
        // Collected in screen order, so taps[0] is the first numbered target and taps[^1] the
        // last.
        var taps = Regex.Matches(viewer, @"tap \[(\d+)\]").Select(m => "tap " + m.Groups[1].Value).ToList();

        // After the right arrow the counter reads 2/2, and the second photo's label follows it.
        Assert.Matches(@"2/2[\s\S]*Kitchen wall", _session.Act(taps[^1]));
        _session.Act(taps[0]);
        Assert.IsType<NewMediaLabelsPage>(_session.Phone.CurrentPage);
    }

    [Fact]
    public void APickedPhotoIsUploadedWithALabelFromAPurchaseOrder()
    {
        OpenProjectItem("Purchase Orders");
        // The purchase-order list's first toolbar item opens a new order, and its Title is typed
        // at once.
        _session.Act(FirstToolbarItem(_session.Until("PO-1 Plumbing rough-in")), "type Title = Tile delivery");
        _session.Until("Add photos");
        _session.Act("tap Add photos", "tap Add labels", "tap Progress", "tap Done");
        // The chosen label is listed as a row on the attach screen before any photo is picked.
        Assert.Matches(@"==== Attach photos ====[\s\S]*row \[\d+\] Progress", _session.Screen.Render());

        // The picture prompt is answered and photo.png chosen; the screen then shows an image
        // placeholder.
        Assert.Contains("(image)", _session.Act("tap Select photos", "answer Choose picture", "choose photo.png"));
        _session.Act("tap Upload");
        // The uploaded file is named with digits plus .png, so its tap number is read from its
        // row; back returns to the order after viewing it.
        _session.Act("tap " + Regex.Match(_session.Until(".png / Delete"), @"tap \[(\d+)\] \d+\.png").Groups[1].Value, "back");
        Assert.Matches(@"Title: Tile delivery[\s\S]*\d+\.png / Delete", _session.Until(".png / Delete"));
        // The photo viewed on the page is saved with the order.
        _session.Act("tap Draft");
        // The order is then listed second, as a draft with a zero total.
        Assert.Contains("2 Tile delivery / Draft / 0.00", _session.Until("2 Tile delivery / Draft / 0.00"));
        _session.Act("tap 2 Tile delivery / Draft / 0.00");
        var shown = _session.Act("tap " + Regex.Match(_session.Until(".png / Delete"), @"tap \[(\d+)\] \d+\.png").Groups[1].Value);
        // Downloads the address the viewer shows; bytes 1 to 3 spell PNG in the PNG signature, so
        // the stored file is the picked image.
        var photo = _session.Read(new HttpClient().GetByteArrayAsync(Regex.Match(shown, @"web page (\S+)").Groups[1].Value));
        Assert.Equal("PNG"u8.ToArray(), photo[1..4]);
    }

    [Fact]
    public void AFileAddedToASelectionIsNamedOnTheUploaderAndOpensFromTheSelection()
    {
        OpenProjectItem("Selections");
        _session.Until("Kitchen");
        _session.Act("tap Kitchen", "tap Countertop");
        _session.Until("Add files");
        // Choosing a file lists it as a row on the uploader before anything is uploaded.
        Assert.Matches(@"row \[\d+\] document\.pdf", _session.Act("tap Add files", "tap Select files", "choose document.pdf"));

        _session.Act("tap Upload");
        // Once uploaded, the file's row on the selection opens the file web-view page.
        _session.Act("tap " + Regex.Match(_session.Until("document.pdf"), @"tap \[(\d+)\] document\.pdf").Groups[1].Value);
        Assert.IsType<FileDisplayWebViewPage>(_session.Phone.CurrentPage);
    }

    [Fact]
    public async Task AFileUploadedNotSharedWithClientsIsNotShownToTheClient()
    {
        // The contractor's client setting Default (not Customizable) lets the uploader's Clients switch be turned.
        await _session.DisposeAsync();
        // A fresh phone session is started with ClientUserFileVisibilityType replaced from 0 to 3
        // in its data; Replace matches only that exact text, spacing included.
        _session = await PhoneSession.StartAsync("selections-media", data => data.Replace("\"ClientUserFileVisibilityType\": 0", "\"ClientUserFileVisibilityType\": 3"));

        var selection = CountertopAsTheClientSeesAfterUploading(turnClientsOff: true);
        // Laminate must be shown, so a missing document cannot pass just because the page never
        // loaded.
        Assert.Contains("Option 1 / Laminate", selection);
        Assert.DoesNotContain("document.pdf", selection);
    }

    /// <summary>
    /// Runs with the session's own data and leaves every switch as the uploader shows it.
    /// </summary>
    [Fact]
    public void AFileUploadedWithTheShareSwitchesAsShownIsShownToTheClient() =>
        Assert.Contains("document.pdf", CountertopAsTheClientSeesAfterUploading(turnClientsOff: false));

    /// <summary>
    /// The manager uploads document.pdf to Countertop, the uploader's first switch (Clients) turned
    /// off when asked; returns Countertop as the client then sees it.
    /// </summary>
    private string CountertopAsTheClientSeesAfterUploading(bool turnClientsOff)
    {
        OpenProjectItem("Selections");
        _session.Until("Kitchen");
        _session.Act("tap Kitchen", "tap Countertop");
        _session.Until("Add files");
        var uploader = _session.Act("tap Add files", "tap Select files", "choose document.pdf");
        // The first switch reading "on" on the uploader is tapped, turning it off.
        if (turnClientsOff) _session.Act("tap " + Regex.Match(uploader, @"switch \[(\d+)\] on").Groups[1].Value);
        _session.Act("tap Upload");
        _session.Until("document.pdf");
        // Signs out and signs in as the client in one batch of commands.
        _session.Act("tap Done", "tap More", "tap Sign out", "type Email = client@example.test", "type Password = client1", "tap Sign In");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Lakeside Remodel / 12 Lake Road");
        _session.Until("Selections");
        _session.Act("tap Selections");
        _session.Until("Kitchen");
        _session.Act("tap Kitchen", "tap Countertop");
        return _session.Until("Add files", "Laminate");
    }

    /// <summary>
    /// Signs in as the manager and opens an item of Lakeside Remodel's menu.
    /// </summary>
    private void OpenProjectItem(string item)
    {
        // Each Until before a tap waits for that text to appear, so the tap finds it on the
        // screen.
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Lakeside Remodel / 12 Lake Road");
        _session.Until(item);
        _session.Act("tap " + item);
    }

    /// <summary>
    /// "tap N" for the first toolbar item on the screen.
    /// </summary>
    private static string FirstToolbarItem(string screen) => "tap " + Regex.Match(screen, @"toolbar \[(\d+)\]").Groups[1].Value;
}
