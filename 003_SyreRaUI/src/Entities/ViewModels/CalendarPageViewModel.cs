using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using MvvmHelpers;
using SyreRa.Core.Entities.Messages;
using SyreRa.Core.Initializers;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Shared;
using SyreRa.UI.Entities.Interfaces.Navigation;

namespace SyreRa.UI.Entities.ViewModels;

/// <summary>
/// Calendar page for a task's start or finish date. The selection is the task's run of work days
/// (the project's work week without its holidays); Done reports it through FinishedSelectingDate
/// and closes the page.
/// </summary>
public class CalendarPageViewModel : ObservableObject
{
	private readonly CalendarPageDataTransfer _dataTransfer;
	private DateTime _selectedDate;
	private string _selectedDateText;
	private ObservableCollection<DateTime> _specialDatesDates = new();
	private DateTime? _selectedStartDate;
	private DateTime? _selectedFinishDate;

	/// <summary>
	/// Start-date picking, the picked start and the matching finish, and the work-day count; when
	/// the finish date is picked, the picked date comes as both dates.
	/// </summary>
	public event EventHandler<(bool isStartDateSelectionInProgress, DateTime? selectedStartDate, DateTime? selectedFinishDate, int workDays)> FinishedSelectingDate;

	public CalendarPageViewModel(CalendarPageDataTransfer dataTransfer)
	{
		_dataTransfer = dataTransfer;
		PageTitle = dataTransfer.PageTitle;
		PromptLabelText = dataTransfer.PromptLabelText;
		Holidays = (dataTransfer.Holidays ?? new List<DateTime>()).Select(d => d.Date).ToList();
		WeekendDays = Enum.GetValues<DayOfWeek>().Where(d => dataTransfer.AllowedDayOfWeeks?.Contains(d) == false).ToList();
		SelectedDate = dataTransfer.SelectedDate;

		Load = BaseCommand.FromAction(_ => LoadDates());
		DateSelected = BaseCommand.FromAction(date => SelectDate((DateTime)date));
		SaveDateSelected = BaseCommand.FromTask(async _ => await SaveAsync());
	}

	public bool IsStartDateSelectionInProgress { get; set; }

	public string PageTitle { get; }

	public string PromptLabelText { get; }

	public List<DateTime> Holidays { get; }

	public List<DayOfWeek> WeekendDays { get; }

	public DateTime SelectedDate
	{
		get => _selectedDate;
		set
		{
			SetProperty(ref _selectedDate, value);
			SelectedDateText = value.ToString(_dataTransfer.SelectedDateTextFormat);
		}
	}

	public string SelectedDateText
	{
		get => _selectedDateText;
		private set => SetProperty(ref _selectedDateText, value);
	}

	/// <summary>
	/// The work days from the selected start to the selected finish.
	/// </summary>
	public ObservableCollection<DateTime> SpecialDatesDates
	{
		get => _specialDatesDates;
		private set => SetProperty(ref _specialDatesDates, value);
	}

	public ICommand Load { get; }

	public ICommand DateSelected { get; }

	public ICommand SaveDateSelected { get; }

	private bool IsWorkDay(DateTime date) => !WeekendDays.Contains(date.DayOfWeek) && !Holidays.Contains(date.Date);

	private void LoadDates()
	{
		SetRange(_dataTransfer.StartDate.Date, _dataTransfer.FinishDate.Date);
		WeakReferenceMessenger.Default.Send(new CalendarDataReadyMessage());
	}

	/// <summary>
	/// A new start keeps the task's number of work days; a new finish keeps the start.
	/// </summary>
	private void SelectDate(DateTime date)
	{
		SelectedDate = date;

		if (IsStartDateSelectionInProgress)
		{
			var workDays = Math.Max(SpecialDatesDates.Count, 1);
			var finish = date.Date;
			for (var counted = IsWorkDay(finish) ? 1 : 0; counted < workDays; )
			{
				finish = finish.AddDays(1);
				if (IsWorkDay(finish)) counted++;
			}

			SetRange(date.Date, finish);
			_selectedStartDate = date;
			_selectedFinishDate = finish;
		}
		else
		{
			SetRange(SpecialDatesDates.FirstOrDefault(date.Date), date.Date);
			_selectedStartDate = date;
			_selectedFinishDate = date;
		}

		WeakReferenceMessenger.Default.Send(new UpdateCalendarSpecialDatesMessage());
	}

	private void SetRange(DateTime start, DateTime finish)
	{
		var dates = new ObservableCollection<DateTime>();
		for (var day = start; day <= finish; day = day.AddDays(1))
			if (IsWorkDay(day)) dates.Add(day);

		if (dates.Count == 0) dates.Add(start);
		SpecialDatesDates = dates;
	}

	private async Task SaveAsync()
	{
		FinishedSelectingDate?.Invoke(this, (IsStartDateSelectionInProgress, _selectedStartDate, _selectedFinishDate, SpecialDatesDates.Count));
		var navHelper = CoreInitializer.Container.GetService<INavigationHelper>();
		await navHelper.PopAsync(navHelper.CurrentPage.Navigation, false);
	}
}
