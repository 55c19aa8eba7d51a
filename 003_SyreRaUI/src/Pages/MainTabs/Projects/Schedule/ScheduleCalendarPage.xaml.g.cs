using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SyreRa.UI.Pages.MainTabs.Projects.Schedule;

public sealed partial class ScheduleCalendarPage : BaseAppPage<IScheduleCalendarPageViewModel>
{
    private object LoadDataTemplate() => new DataTemplate(() =>
    {
        var dateLabel = new Label
        {
            Margin = new Thickness(16),
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center,
            FontFamily = "",
            FontAttributes = FontAttributes.Bold,
            FontSize = 20
        };
        dateLabel.SetBinding(Label.TextProperty, "Text");
        dateLabel.SetValue(Label.TextColorProperty, FindStaticResource("Color25"));

        var grid = new Grid
        {
            Children =
            {
                dateLabel
            }
        };
        grid.SetValue(VisualElement.BackgroundProperty, FindStaticResource("Color10"));
        return grid;
    });

    private object FindStaticResource(string key)
    {
        if (Resources != null && Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        return null;
    }
}
