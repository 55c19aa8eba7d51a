using System;
using SyreRa.Core.Entities.Enums;

namespace SyreRa.UI.Entities.DisplayModels.Communications;

/// <summary>
/// One conversation row: a project's latest conversation on the communications tab, or one of a
/// project's conversations, with what opening its thread needs.
/// </summary>
public class ConversationDisplayModel
{
	public string AssociatedItemName { get; set; }
	public int CommentFK { get; set; }
	public int CommentOrQuestionId { get; set; }
	public DateTime CommentDateTime { get; set; }
	public string CommentText { get; set; }
	public CommentType CType { get; set; }
	public string DisplayedItemName { get; set; }
	public bool IsQuestion { get; set; }
	public string PrimaryPhotoUri { get; set; }
	public int ProjectId { get; set; }
	public string ProjectName { get; set; }
	public ProjectStatus ProjectStatus { get; set; }
	public string UserDisplayName { get; set; }
}
