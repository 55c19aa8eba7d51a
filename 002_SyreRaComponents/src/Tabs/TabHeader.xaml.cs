/*
 * A tab header built on a Grid whose properties raise change notifications and whose tap handler
 * re-raises HeaderTapped to subscribers. Setting IsCurrent runs UpdateCurrent, which recolours
 * HeaderLabel and shows or hides UnderlineBoxView to mark the selected tab. TabPosition is a plain
 * property that raises no notification.
 */
using System.Runtime.CompilerServices;

namespace SyreRa.Components.Tabs;

public partial class TabHeader : Grid
{
    #region Backing Field

    private string _headerText;
    private Color _headerTextColor;
    private FontAttributes _headerTextFontAttributes;
    private double _headerTextFontSize;
    private Color _headerUnderlineColor;
    private double _headerUnderlineThickness;
    private double _headerUnderlineWidth;
    private bool _isCurrent;

    #endregion

    #region Ctor

    public TabHeader()
    {
        InitializeComponent();

        // InitializeComponent creates HeaderLabel and UnderlineBoxView, so UpdateCurrent must come
        // after it; with IsCurrent still false it hides the underline.
        UpdateCurrent();
    }

    #endregion
    
    public event EventHandler HeaderTapped;

    #region Properties

    public string HeaderText
    {
        get => _headerText;
        set
        {
            _headerText = value;
            OnPropertyChanged();
        }
    }
    
    public Color HeaderTextColor
    {
        get => _headerTextColor;
        set
        {
            _headerTextColor = value;
            OnPropertyChanged();
        }
    }

    public FontAttributes HeaderTextFontAttributes
    {
        get => _headerTextFontAttributes;
        set
        {
            _headerTextFontAttributes = value;
            OnPropertyChanged();
        }
    }

    public double HeaderTextFontSize
    {
        get => _headerTextFontSize;
        set
        {
            _headerTextFontSize = value;
            OnPropertyChanged();
        }
    }

    public Color HeaderUnderlineColor
    {
        get => _headerUnderlineColor;
        set
        {
            _headerUnderlineColor = value;
            OnPropertyChanged();
        }
    }

    public double HeaderUnderlineThickness
    {
        get => _headerUnderlineThickness;
        set
        {
            _headerUnderlineThickness = value;
            OnPropertyChanged();
        }
    }
    
    public double HeaderUnderlineWidth
    {
        get => _headerUnderlineWidth;
        set
        {
            _headerUnderlineWidth = value;
            OnPropertyChanged();
        }
    }
    
    public bool IsCurrent
    {
        get => _isCurrent;
        set
        {
            _isCurrent = value;
            OnPropertyChanged();
        }
    }
    
    /// <summary>
    ///     Get and set the tab position
    /// </summary>
    public int TabPosition { get; set; }

    #endregion

    #region Private Instance Methods

    /// <summary>
    /// Each setter reaches this override with its own name via CallerMemberName, even when the
    /// value is unchanged; only IsCurrent reapplies the visual state, so a new colour reaches the
    /// label here only at the next IsCurrent change.
    /// </summary>
    protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);

        switch (propertyName)
        {
            case nameof(IsCurrent):
                UpdateCurrent();
                break;
        }
    }

    private void UpdateCurrent()
    {
        // The current tab shows its text in the underline colour; any other tab uses the plain
        // text colour.
        HeaderLabel.TextColor = IsCurrent ? HeaderUnderlineColor : HeaderTextColor;
        UnderlineBoxView.IsVisible = IsCurrent;
    }
    
    private void OnHeaderTapped(object sender, EventArgs e)
    {
        // The original sender and args are passed on rather than this header; with no subscribers
        // nothing happens.
        HeaderTapped?.Invoke(sender, e);
    }

    #endregion
}
