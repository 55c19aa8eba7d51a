/*
 * A project with its latest conversation comment: the project's name, ID, primary photo and
 * status, plus the comment's text, time, type, author and associated item name.
 */
using SyreRa.Core.Entities.Responses.Authentication;
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Projects;

public class ProjectAndLatestConversations
{
    public DateTime CommentDateTime { get; set; }

    public string CommentText { get; set; }

    public string ProjectName { get; set; }

    public string AssociatedItemName { get; set; }

    public CommentType CommentType { get; set; }

    public string PrimaryPhotoUri { get; set; }

    public int ProjectId { get; set; }

    public UserInfo UserInfoData { get; set; }

    public string Status { get; set; }
}
