/*
 * Holds one project milestone's display values as bindable properties on the MvvmHelpers
 * ObservableObject. Every setter stores the value and then raises PropertyChanged, even when the
 * new value equals the old one. The percentage is kept twice, as the preformatted PercentLiteral
 * text and the numeric PercentComplete, and nothing here keeps the two in step, so callers set
 * both.
 */
using MvvmHelpers;

namespace SyreRa.UI.Entities.DisplayModels.Projects;

public class ProjectMilestoneDisplayModel : ObservableObject
{
    #region Fields

    private string _percentLiteral;
    private string _finishDate;
    private string _name;
    private double _percentComplete;
    private bool _isFullProgressSectionVisiblie;

	#endregion

	#region Properties

	public string Name
	{
		get => _name;
		set
		{
			_name = value;
			OnPropertyChanged(nameof(Name));
		}
	}

	public string PercentLiteral
    {
        get => _percentLiteral;
        set
        {
            _percentLiteral = value;
            OnPropertyChanged(nameof(PercentLiteral));
        }
    }

    public double PercentComplete
    {
        get => _percentComplete;
        set
        {
            _percentComplete = value;
            OnPropertyChanged(nameof(PercentComplete));
        }
    }

    public string FinishDate
    {
        get => _finishDate;
        set
        {
            _finishDate = value;
            OnPropertyChanged(nameof(FinishDate));
        }
    }

    /// <summary>
    /// Backed by _isFullProgressSectionVisiblie; the notification uses the property name
    /// IsFullProgressSectionVisible, which is what bindings match on.
    /// </summary>
    public bool IsFullProgressSectionVisible
    {
        get => _isFullProgressSectionVisiblie;
        set
        {
            _isFullProgressSectionVisiblie = value;
            OnPropertyChanged(nameof(IsFullProgressSectionVisible));
        }
    }

    #endregion
}
