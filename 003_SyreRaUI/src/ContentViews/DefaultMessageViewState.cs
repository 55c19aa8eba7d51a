namespace SyreRa.UI.ContentViews;

/// <summary>
/// The ready-made states a DefaultMessageView shows; each carries its icon and text keys.
/// Custom keeps whatever icon and texts were set on the view directly.
/// </summary>
public enum DefaultMessageViewState
{
	Custom,

	[StateMetadata("lt_hour.json", "NoResultsFound")]
	Empty,

	[StateMetadata("lt_error.json", "NoResultsFound", "TryChangingYourSearch")]
	NoMatchesFound
}

/// <summary>
/// A DefaultMessageView state's icon file and the translation keys of its title and message
/// (no message key leaves the message empty).
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class StateMetadataAttribute(string icon, string title, string message = null) : Attribute
{
	public string Icon { get; } = icon;

	public string Title { get; } = title;

	public string Message { get; } = message;
}
