using System.Collections.Generic;
using SyreRa.Core.Entities.Responses.Projects;

namespace SyreRa.UI.Entities.DataTransfer.Settings;

/// <summary>
/// Passes the project groups and the current group to the list page.
/// </summary>
public class ProjectSettingsDataTransfer
{
	/// <summary>
	/// List of project groups
	/// </summary>
	public List<ProjectGroup> ProjectGroups { get; set; }
    
	/// <summary>
	/// Current project group that the user was in before going into the list page
	/// </summary>
	public ProjectGroup SelectedGroup { get; set; }
}
