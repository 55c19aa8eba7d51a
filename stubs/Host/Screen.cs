// Stand-in for the phone's screen and the user's finger: it prints the current page as text
// (title, toolbar, tabs, labels, fields, buttons, list rows rendered through their templates,
// dialogs, toasts) and performs the user's actions on the controls, as Android's views would.
using System.Collections;
using System.Reflection;
using System.Text;

namespace SyreRa.Host;

public class Screen(Phone phone)
{
    // What the last Render numbered: the element (or row) a number or a text names.
    readonly List<(string Text, Func<string, bool> Act, Element Element)> targets = new();
    // Rows made from a list's templates, kept so their state lives between prints.
    readonly System.Runtime.CompilerServices.ConditionalWeakTable<ItemsView, Dictionary<object, View>> rows = new();
    StringBuilder text;
    int depth;
    bool inRow;

    public string Render()
    {
        text = new StringBuilder();
        targets.Clear();
        var page = phone.CurrentPage;
        if (page == null) return "(no page yet)\n";
        phone.LayOut(page);
        // Each web view of the page loads, shown or hidden, as Android's WebView does.
        foreach (var webView in page.GetVisualTreeDescendants().OfType<WebView>()) phone.Load(webView);
        foreach (var tabbedPage in Ancestors(page).OfType<TabbedPage>())
        {
            Line("tabs: " + string.Join(" | ", tabbedPage.Children.Select(child =>
                Target(child == tabbedPage.CurrentPage ? $"*{child.Title}*" : child.Title, child.Title, _ => { tabbedPage.CurrentPage = child; return true; }))));
        }
        Line($"==== {page.Title} ====");
        if (NavigationPage.GetTitleView(page) is View titleView) View(titleView);
        foreach (var item in page.ToolbarItems)
        {
            // An item with neither text nor icon (a hidden one whose icon was cleared) shows nothing.
            if (string.IsNullOrEmpty(item.Text) && item.IconImageSource is null or { IsEmpty: true }) continue;
            // An item with an icon and no text shows its icon.
            var name = string.IsNullOrEmpty(item.Text) && item.IconImageSource is FileImageSource { File.Length: > 0 } icon ? icon.File : item.Text ?? item.AutomationId;
            Line("toolbar " + Target(item.IsEnabled ? name : $"{name} (disabled)", name, _ => { if (!item.IsEnabled) return false; ((IMenuItemController)item).Activate(); return true; }));
        }
        depth = 0;
        View(page);
        lock (phone.Messages)
        {
            foreach (var message in phone.Messages) Line(message);
            phone.Messages.Clear();
        }
        lock (phone.Dialogs)
        {
            foreach (var dialog in phone.Dialogs.Take(1))
            {
                Line($"---- {dialog.Kind}: {dialog.Title}");
                if (!string.IsNullOrEmpty(dialog.Message)) Line(dialog.Message);
                var files = dialog.Kind == "files" ? dialog.Buttons.Where(b => b != dialog.Cancel).ToList() : new List<string>();
                if (files.Count > 0) Line("choose: " + string.Join(" | ", files));
                Line("answer: " + string.Join(" | ", dialog.Buttons.Where(b => b != null && !files.Contains(b))));
            }
        }
        return text.ToString();
    }

    static IEnumerable<Element> Ancestors(Element element)
    {
        for (var e = element; e != null; e = e.Parent) yield return e;
    }

    void Line(string line) => text.Append(new string(' ', depth * 2)).AppendLine(line);

    string Target(string shown, string name, Func<string, bool> act, Element element = null)
    {
        targets.Add((name ?? "", act, element));
        return $"[{targets.Count}] {shown}";
    }

    void View(Element element)
    {
        if (element is VisualElement { IsVisible: false }) return;
        switch (element)
        {
            case Label label:
                var content = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                if (string.IsNullOrWhiteSpace(content)) return;
                if (inRow && !label.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) return;
                Line(label.GestureRecognizers.OfType<TapGestureRecognizer>().Any() ? Target(content, content, _ => Tap(label), label) : content);
                return;
            case Button button:
                var buttonText = button.Text ?? (button.ImageSource as FileImageSource)?.File ?? button.AutomationId;
                Line("button " + Target(button.IsEnabled ? buttonText : $"{buttonText} (disabled)", buttonText, _ => { if (!button.IsEnabled) return false; button.SendPressed(); button.SendReleased(); button.SendClicked(); return true; }, button));
                return;
            case ImageButton imageButton:
                var imageName = (imageButton.Source as FileImageSource)?.File ?? imageButton.AutomationId;
                Line("button " + Target(imageName, imageName, _ => { ((IButtonController)imageButton).SendClicked(); return true; }));
                return;
            case InputView input:
                var name = new[] { input.Placeholder, Hint(input), input.AutomationId, OwnerId(input) }
                    .FirstOrDefault(n => !string.IsNullOrEmpty(n));
                var shown = input is Entry { IsPassword: true } && !string.IsNullOrEmpty(input.Text) ? new string('*', input.Text.Length) : input.Text;
                Line("field " + Target($"{name}: {shown}", name, value =>
                {
                    if (value == null) { (input as Entry)?.SendCompleted(); return true; }
                    input.Text = value;
                    return true;
                }));
                return;
            case Switch @switch:
                Line("switch " + Target((@switch.IsToggled ? "on" : "off") + (@switch.IsEnabled ? "" : " (disabled)"), @switch.AutomationId, _ => { if (!@switch.IsEnabled) return false; @switch.IsToggled = !@switch.IsToggled; return true; }));
                return;
            case CheckBox checkBox:
                Line("check " + Target(checkBox.IsChecked ? "[x]" : "[ ]", checkBox.AutomationId, _ => { checkBox.IsChecked = !checkBox.IsChecked; return true; }));
                return;
            case Picker picker:
                // The picker shows its selected item's display text (its ItemDisplayBinding's).
                var pickedText = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : null;
                Line("picker " + Target($"{picker.Title}: {pickedText}", picker.Title, value =>
                {
                    var index = picker.GetItemsAsArray().ToList().FindIndex(i => string.Equals(i, value, StringComparison.OrdinalIgnoreCase));
                    if (index < 0) return false;
                    picker.SelectedIndex = index;
                    return true;
                }));
                return;
            case DatePicker datePicker:
                Line("date " + Target(datePicker.Date?.ToString("d"), datePicker.AutomationId, value => { datePicker.Date = DateTime.Parse(value); return true; }));
                return;
            case TimePicker timePicker:
                Line("time " + Target(timePicker.Time?.ToString(), timePicker.AutomationId, value => { timePicker.Time = TimeSpan.Parse(value); return true; }));
                return;
            case ActivityIndicator { IsRunning: true }:
                Line("(loading...)");
                return;
            case ListView listView:
                ListRows(listView);
                return;
            case ItemsView itemsView:
                ItemRows(itemsView);
                return;
            case WebView webView:
                // An HTML source is named by the address of the image it shows.
                var address = webView.Source is HtmlWebViewSource { Html: { } html }
                    ? System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Match(html, "<img[^>]* src=\"([^\"]*)\"").Groups[1].Value)
                    : (webView.Source as UrlWebViewSource)?.Url;
                Line($"web page {address}");
                return;
            case Image image:
                // An image that shows something and takes taps is offered as a tap under its file name.
                if (image.Source is { IsEmpty: false } && image.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                {
                    var imageFile = (image.Source as FileImageSource)?.File ?? (image.Source as UriImageSource)?.Uri?.ToString() ?? image.AutomationId;
                    Line("tap " + Target(imageFile, imageFile, _ => Tap(image)));
                }
                // In a row a shown image tells its state (a check mark on the chosen row).
                else if (inRow && image.Source is FileImageSource file) Line($"({file.File})");
                // An image from memory (a picked photo's bytes) shows as an image.
                else if (image.Source is StreamImageSource { IsEmpty: false }) Line("(image)");
                return;
        }
        depth++;
        if (element is View { GestureRecognizers.Count: > 0 } tappable && tappable.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
        {
            // A view showing only an icon is named by its icon's file, as icon-only toolbar items are.
            var label = RowText(tappable) is { Length: > 0 } rowText ? rowText : Icon(tappable) ?? "";
            Line("tap " + Target(label, label, _ => Tap(tappable), tappable));
        }
        if (element is View { GestureRecognizers.Count: > 0 } pad && pad.GestureRecognizers.OfType<PointerGestureRecognizer>().Any())
        {
            var padName = new[] { pad.AutomationId, OwnerId(pad), "pad" }.First(n => !string.IsNullOrEmpty(n));
            Line("pad " + Target(padName, padName, _ => Stroke(pad), pad));
        }
        foreach (var child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>()) View(child);
        depth--;
    }

    void ListRows(ListView listView)
    {
        var templatedItems = ((ITemplatedItemsView<Cell>)listView).TemplatedItems;
        if (listView.Header is View header) View(header);
        if (listView.IsGroupingEnabled)
        {
            for (var g = 0; g < templatedItems.Count; g++)
            {
                var group = templatedItems.GetGroup(g);
                if (group.HeaderContent != null) Cell(group.HeaderContent, null);
                for (var i = 0; i < group.Count; i++)
                {
                    int groupIndex = g, index = i;
                    Cell(group[i], cell => listView.NotifyRowTapped(groupIndex, index, cell));
                }
            }
        }
        else
        {
            for (var i = 0; i < templatedItems.Count; i++)
            {
                var index = i;
                Cell(templatedItems[i], cell => listView.NotifyRowTapped(index, cell));
            }
        }
        if (listView.Footer is View footer) View(footer);
    }

    void Cell(Cell cell, Action<Cell> tapped)
    {
        var label = cell switch
        {
            TextCell textCell => string.Join(" / ", new[] { textCell.Text, textCell.Detail }.Where(t => !string.IsNullOrEmpty(t))),
            ViewCell { View: null } => "",
            ViewCell viewCell => RowText(viewCell.View),
            _ => cell.ToString()
        };
        // A finger on a row whose view takes taps hits that view, as in ItemRow.
        Line("row " + (tapped == null ? label : Target(label, label, _ =>
        {
            if (cell is ViewCell { View: { } rowView } && Tappable(rowView) is { } tappable) return Tap(tappable);
            tapped(cell);
            return true;
        }, (cell as ViewCell)?.View)));
        if (cell is ViewCell { View: not null } rowCell)
        {
            Row(rowCell.View);
        }
    }

    void ItemRows(ItemsView itemsView)
    {
        var items = itemsView.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
        if (items.Count == 0)
        {
            if (itemsView.EmptyView is View emptyView) View(emptyView);
            else if (itemsView.EmptyView != null) Line(itemsView.EmptyView.ToString());
            return;
        }
        var made = rows.GetOrCreateValue(itemsView);
        var grouped = itemsView is GroupableItemsView { IsGrouped: true };
        foreach (var item in items)
        {
            if (grouped && item is IEnumerable group)
            {
                Line(GroupHeader((GroupableItemsView)itemsView, made, item));
                foreach (var groupItem in group) ItemRow(itemsView, made, groupItem);
            }
            else ItemRow(itemsView, made, item);
        }
    }

    /// <summary>
    /// A group's header as its template shows it, else the group's own text.
    /// </summary>
    static string GroupHeader(GroupableItemsView itemsView, Dictionary<object, View> made, object group)
    {
        if (itemsView.GroupHeaderTemplate == null) return group.ToString();
        var key = (group, "header");
        if (!made.TryGetValue(key, out var header))
        {
            var template = itemsView.GroupHeaderTemplate is DataTemplateSelector selector ? selector.SelectTemplate(group, itemsView) : itemsView.GroupHeaderTemplate;
            header = template.CreateContent() as View ?? new Label { Text = group.ToString() };
            header.BindingContext = group;
            itemsView.AddLogicalChild(header);
            made[key] = header;
        }
        return RowText(header);
    }

    void ItemRow(ItemsView itemsView, Dictionary<object, View> made, object item)
    {
        if (!made.TryGetValue(item, out var view))
        {
            var template = itemsView.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, itemsView) : itemsView.ItemTemplate;
            view = template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
            view.BindingContext = item;
            itemsView.AddLogicalChild(view);
            made[item] = view;
        }
        var label = RowText(view);
        Line("row " + Target(label, label, _ =>
        {
            if (Tappable(view) is { } tappable) return Tap(tappable);
            if (itemsView is SelectableItemsView selectable) selectable.SelectedItem = item;
            return true;
        }, view));
        Row(view);
    }

    /// <summary>
    /// A row's own controls, under its line; its plain texts are already in the line.
    /// </summary>
    void Row(View view)
    {
        depth++;
        var wasInRow = inRow;
        inRow = true;
        View(view);
        inRow = wasInRow;
        depth--;
    }

    /// <summary>
    /// The hint a text-input layout around a field shows in its place (its Hint property).
    /// </summary>
    static string Hint(Element element) =>
        Ancestors(element).Skip(1).Take(3).Select(e => e.GetType().GetProperty("Hint")?.GetValue(e) as string).FirstOrDefault(h => !string.IsNullOrEmpty(h));

    /// <summary>
    /// The automation id of the control a bare field sits in (a notes cell's editor).
    /// </summary>
    static string OwnerId(Element element) =>
        Ancestors(element).Skip(1).Take(3).Select(e => e.AutomationId).FirstOrDefault(id => !string.IsNullOrEmpty(id));

    /// <summary>
    /// A row's name: the texts of its labels, as the eye reads the row.
    /// </summary>
    static string RowText(Element element)
    {
        var texts = new List<string>();
        void Walk(Element e)
        {
            if (e is VisualElement { IsVisible: false }) return;
            if (e is Label label && !string.IsNullOrWhiteSpace(label.Text)) texts.Add(label.Text);
            if (e is Button button && !string.IsNullOrWhiteSpace(button.Text)) texts.Add(button.Text);
            foreach (var child in ((IVisualTreeElement)e).GetVisualChildren().OfType<Element>()) Walk(child);
        }
        Walk(element);
        return string.Join(" / ", texts.Take(4));
    }

    /// <summary>
    /// The file name of the first icon a view shows, if any.
    /// </summary>
    static string Icon(Element element) => element switch
    {
        VisualElement { IsVisible: false } => null,
        Image { Source: FileImageSource { File.Length: > 0 } file } => file.File,
        _ => ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>().Select(Icon).FirstOrDefault(f => f != null)
    };

    /// <summary>
    /// The outermost view in a row that takes taps, if any.
    /// </summary>
    static View Tappable(Element element)
    {
        if (element is VisualElement { IsVisible: false }) return null;
        if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) return view;
        return ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>().Select(Tappable).FirstOrDefault(v => v != null);
    }

    static readonly MethodInfo SendTapped = typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic);

    static bool Tap(View view)
    {
        foreach (var recognizer in view.GestureRecognizers.OfType<TapGestureRecognizer>())
        {
            SendTapped.Invoke(recognizer, new object[] { view, null });
        }
        return true;
    }

    /// <summary>
    /// A finger's stroke across a view that follows the pointer (a signature pad): pressed on its
    /// left, moved in a wave across it, released on its right.
    /// </summary>
    static bool Stroke(View pad)
    {
        var width = pad.Width > 0 ? pad.Width : 300;
        var height = pad.Height > 0 ? pad.Height : 200;
        var points = Enumerable.Range(0, 9).Select(i => new Point(width * (0.2 + 0.075 * i), height * (i % 2 == 0 ? 0.6 : 0.4))).ToList();
        foreach (var recognizer in pad.GestureRecognizers.OfType<PointerGestureRecognizer>())
        {
            SendPointer(recognizer, "SendPointerPressed", pad, points[0]);
            foreach (var point in points.Skip(1).SkipLast(1)) SendPointer(recognizer, "SendPointerMoved", pad, point);
            SendPointer(recognizer, "SendPointerReleased", pad, points[^1]);
        }
        return true;
    }

    static void SendPointer(PointerGestureRecognizer recognizer, string send, View view, Point point) =>
        typeof(PointerGestureRecognizer).GetMethod(send, BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(recognizer, new object[] { view, (Func<IElement, Point?>)(_ => point), null, ButtonsMask.Primary });

    /// <summary>
    /// Finds what the user named, by its number on the last print or by its text (exact first,
    /// then contained), and acts on it with value. False when nothing matches.
    /// </summary>
    public bool Act(string target, string value)
    {
        var match = Find(target, _ => true);
        return match.Act != null && match.Act(value);
    }

    /// <summary>
    /// Draws a stroke on the signature pad the user named. False when no pad matches.
    /// </summary>
    public bool Sign(string target)
    {
        var match = Find(target, element => element is View view && view.GestureRecognizers.OfType<PointerGestureRecognizer>().Any());
        return match.Act != null && match.Act("");
    }

    /// <summary>
    /// A long press on what the user named (a view that takes one), and the finger lifts. False
    /// when nothing named takes a long press.
    /// </summary>
    public bool Hold(string target)
    {
        if (Find(target, element => element is View { IsEnabled: true } view && LongPress(view) != null).Element is not View held) return false;
        LongPress(held)();
        // An effects view raises its TouchUp on every lift, the long press's too.
        if (held is Syncfusion.Maui.Core.SfEffectsView effects) Tap(effects);
        return true;
    }

    /// <summary>
    /// The view's long press, as its platform view raises it: its long-press command with its
    /// parameter (LongPressedCommand, LongPressCommand), else its LongPressed handlers; null when
    /// it has none.
    /// </summary>
    static Action LongPress(View view)
    {
        foreach (var name in new[] { "LongPressedCommand", "LongPressCommand" })
        {
            if (view.GetType().GetProperty(name)?.GetValue(view) is System.Windows.Input.ICommand command)
            {
                var parameter = view.GetType().GetProperty(name + "Parameter")?.GetValue(view);
                return () => { if (command.CanExecute(parameter)) command.Execute(parameter); };
            }
        }
        for (var type = view.GetType(); type != null; type = type.BaseType)
        {
            if (type.GetField("LongPressed", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(view) is Delegate handlers)
                return () => handlers.DynamicInvoke(view, EventArgs.Empty);
        }
        return null;
    }

    (string Text, Func<string, bool> Act, Element Element) Find(string target, Func<Element, bool> kind)
    {
        target = target.Trim();
        var candidates = targets.Where(t => kind(t.Element)).ToList();
        if (int.TryParse(target, out var number) && number >= 1 && number <= targets.Count)
        {
            return kind(targets[number - 1].Element) ? targets[number - 1] : default;
        }
        var match = LandedOn(candidates.Where(t => string.Equals(t.Text, target, StringComparison.OrdinalIgnoreCase)).ToList());
        if (match.Act == null) match = LandedOn(candidates.Where(t => t.Text.Contains(target, StringComparison.OrdinalIgnoreCase)).ToList());
        return match;
    }

    /// <summary>
    /// Of the targets that show the same text, the one the finger lands on: the first that holds
    /// no later button or enabled view (a row's button rather than the row, a row rather than the
    /// page around the list); a row itself taps its own tappable view.
    /// </summary>
    static (string Text, Func<string, bool> Act, Element Element) LandedOn(List<(string Text, Func<string, bool> Act, Element Element)> matches) =>
        matches.Where((outer, i) => outer.Element == null || !matches.Skip(i + 1).Any(inner =>
            inner.Element is Button or View { IsEnabled: true } && Ancestors(inner.Element).Contains(outer.Element))).FirstOrDefault();
}
