using System.Collections.Generic;
using SyreRa.Core.Entities.Responses.Comments;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.ChangeOrders
{
    /// <summary>
    /// Sent to the approval files page: the change order's files the approver must tick before
    /// signing.
    /// </summary>
    public class ChangeOrderApprovalFilesPageDataTransfer
    {
        public List<FileAttachment> FilesToApprove { get; set; }

        public int ChangeOrderId { get; set; }

        public string ChangeOrderTitle { get; set; }
    }
}
