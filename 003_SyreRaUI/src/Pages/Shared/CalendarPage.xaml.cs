/*
 * Code-behind for a calendar page that lets the user pick a date range, driven by its view model
 * through messenger messages. On appearing it locks Android to landscape, registers its message
 * handlers and only then runs the view model's Load command. A data-ready message then builds the
 * calendar's styles, range and selectable days from the view model, and a special-dates message
 * redraws the range. Taps go to the view model, and disappearing undoes the orientation lock, the
 * registrations and the tap handler.
 */
using SyreRa.Core.Entities.Messages;
using SyreRa.UI.Entities.ViewModels;
using CommunityToolkit.Mvvm.Messaging;
using MvvmHelpers;
using Syncfusion.Maui.Calendar;

namespace SyreRa.UI.Pages.Shared;

public partial class CalendarPage
{
   private CalendarPageViewModel? _bindingContext;

   public CalendarPage()
   {
      InitializeComponent();
   }

   protected override void OnAppearing()
   {
      base.OnAppearing();

      if (DeviceInfo.Platform == DevicePlatform.Android)
         WeakReferenceMessenger.Default.Send(new ScreenOrientationMessage(OrientationLockState.LandscapeLocked));

      // A direct cast, so a binding context of another type throws here, while a null context
      // skips registration and loading.
      _bindingContext = (CalendarPageViewModel)BindingContext;

      if (_bindingContext is null)
         return;

      // Registration comes before Load so a ready message sent while loading reaches this page.
      RegisterForMessages();

      _bindingContext.Load?.Execute(null);
   }

   protected override void OnDisappearing()
   {
      base.OnDisappearing();

      if (DeviceInfo.Platform == DevicePlatform.Android)
         WeakReferenceMessenger.Default.Send(new ScreenOrientationMessage(OrientationLockState.Portrait));

      UnRegisterFromMessages();

      SfCalendar.Tapped -= SfCalendarOnTapped;
      // Clearing the reference pairs with the null check in OnAppearing, which sets it again on
      // the next appearance.
      _bindingContext = null;
   }


   private void RegisterForMessages()
   {
      WeakReferenceMessenger.Default.Register<CalendarDataReadyMessage>(this, (_, _) => MainThread.BeginInvokeOnMainThread(() => ConstructCalendarAsync()));
      WeakReferenceMessenger.Default.Register<UpdateCalendarSpecialDatesMessage>(this, (_, _) =>
      {
         MainThread.BeginInvokeOnMainThread(() =>
         {
            SfCalendar.SelectedDates.Clear();

            // The range spans the first and last special dates, so it follows their stored order.
            SfCalendar.SelectedDateRange = new CalendarDateRange(
               _bindingContext!.SpecialDatesDates.FirstOrDefault(),
               _bindingContext.SpecialDatesDates.LastOrDefault());
         });
      });
   }

   private void UnRegisterFromMessages()
   {
      WeakReferenceMessenger.Default.Unregister<CalendarDataReadyMessage>(this);
      WeakReferenceMessenger.Default.Unregister<UpdateCalendarSpecialDatesMessage>(this);
   }

   private Task<bool> ConstructCalendarAsync()
   {
      var defaultViewTextStyle = new CalendarTextStyle
      {
         TextColor = Application.Current?.Resources["PrimaryBlue"] as Color ?? Colors.Blue,
         FontSize = 14d,
      };

      var defaultMonthViewTextStyle = new CalendarTextStyle
      {
         TextColor = Application.Current?.Resources["PrimaryBlack"] as Color ?? Colors.Black,
         FontSize = 18d,
      };

      // The two ends swap colours with the selection phase, so the end being picked shows Green700
      // and the other shows Color01.
      SfCalendar.StartRangeSelectionBackground = Application.Current?.Resources[
                                                   _bindingContext!.IsStartDateSelectionInProgress ? "Green700" : "Color01"] as Color ?? Colors.Green;

      SfCalendar.EndRangeSelectionBackground = Application.Current?.Resources[
                                                  _bindingContext!.IsStartDateSelectionInProgress ? "Color01" : "Green700"] as Color ?? Colors.Green;

      SfCalendar.SelectedDateRange = new CalendarDateRange(
         _bindingContext.SpecialDatesDates.FirstOrDefault(),
         _bindingContext.SpecialDatesDates.LastOrDefault());

      // A day can be picked only if it is neither a holiday nor one of the view model's weekend
      // days.
      SfCalendar.SelectableDayPredicate = date => !_bindingContext.Holidays.Contains(date.Date) &&
                                                  !_bindingContext.WeekendDays.Contains(date.DayOfWeek);

      SfCalendar.MonthView = new CalendarMonthView
      {
         FirstDayOfWeek = DayOfWeek.Sunday,
         WeekendDays = _bindingContext.WeekendDays.ToList(),
         TodayTextStyle = defaultMonthViewTextStyle,
         TextStyle = defaultMonthViewTextStyle,
         SelectionTextStyle = defaultMonthViewTextStyle,
         HeaderView = new CalendarMonthHeaderView
         {
            TextStyle = defaultViewTextStyle
         },
      };

      // The handler is added each time a data-ready message builds the calendar, and
      // OnDisappearing removes it.
      SfCalendar.Tapped += SfCalendarOnTapped;

      return Task.FromResult(true);
   }

   private void SfCalendarOnTapped(object sender, CalendarTappedEventArgs args)
   {
      var firstDate = _bindingContext!.SpecialDatesDates.FirstOrDefault().Date;

      // The tapped date is stored even when the tap is then rejected below.
      _bindingContext.SelectedDate = args.Date;

      // While the end date is being picked, a tap earlier than the range start restores the
      // current range and skips DateSelected, so a range starting on the 10th ignores a tap on the
      // 5th.
      if (!_bindingContext.IsStartDateSelectionInProgress && args.Date < firstDate)
      {
         SfCalendar.SelectedDateRange = new CalendarDateRange(
            _bindingContext.SpecialDatesDates.FirstOrDefault(),
            _bindingContext.SpecialDatesDates.LastOrDefault());

         return;
      }

      _bindingContext.DateSelected.Execute(args.Date);
   }
}
