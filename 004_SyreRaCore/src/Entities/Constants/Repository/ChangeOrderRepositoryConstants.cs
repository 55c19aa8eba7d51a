/*
 * Builds change order document ids by joining a fixed prefix, an underscore and an id. Lists and
 * approvals are keyed by project and details by change order, so project 42's list is
 * projectChangeOrderListDocument_42.
 */
namespace SyreRa.Core.Entities.Constants.Repository;

public static class ChangeOrderRepositoryConstants
{
    private const string ChangeOrderListDocumentId = "projectChangeOrderListDocument";
    private const string ChangeOrderApprovalsDocumentId = "projectChangeOrderApprovalsDocument";
    private const string ChangeOrderDetailsDocumentId = "changeOrderDetailsDocument";
    public static string GetProjectChangeOrderListDocumentId(int projectId) => $"{ChangeOrderListDocumentId}_{projectId}";
    public static string GetProjectChangeOrderApprovalsDocumentId(int projectId) => $"{ChangeOrderApprovalsDocumentId}_{projectId}";
    public static string GetChangeOrderDetailsDocument(int changeOrderId) => $"{ChangeOrderDetailsDocumentId}_{changeOrderId}";
}
