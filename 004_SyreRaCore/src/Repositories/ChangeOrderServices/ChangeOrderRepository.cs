/*
 * Serves change order data by handing BaseServiceRepository.RetrieveDocument a document id, a key
 * within that document and a callback that calls IChangeOrdersService and turns the result into
 * JSON text. Document ids come from ChangeOrderRepositoryConstants. Every call passes true and
 * false for the two trailing flags, the pair that ProjectServiceRepository exposes as
 * shouldFetchFromService and shouldReturnLocalDataFirst.
 */
using Newtonsoft.Json;
using SyreRa.Core.Entities.Constants.Repository;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Repositories.ChangeOrderServices;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.ChangeOrders;

namespace SyreRa.Core.Repositories.ChangeOrderServices;

/// <summary>
/// Serves change order details from the local document store (one document per change order)
/// and the people who may approve a project's change orders (one per project).
/// </summary>
public class ChangeOrderRepository(IChangeOrdersService changeOrdersService, IDataStorageServices dataStorageServices) : BaseServiceRepository, IChangeOrderRepository
{
    private readonly IChangeOrdersService _changeOrdersService = changeOrdersService;
    private readonly IDataStorageServices _dataStorageServices = dataStorageServices;

    /// <summary>
    /// A fixed key in a document chosen by project id gives one approvers entry per project.
    /// </summary>
    public async Task<List<AssignableUser>> GetAssignableUsersForChangeOrderApprovals(int projectId) =>
        await RetrieveDocument<List<AssignableUser>>(_dataStorageServices, ChangeOrderRepositoryConstants.GetProjectChangeOrderApprovalsDocumentId(projectId), "ChangeOrderApprovals",
            async () => Serialize(await _changeOrdersService.GetAssignableUsersForChangeOrderApprovals(projectId)), true, false);

    /// <summary>
    /// Shares its document id with GetChangeOrderDetailsForNoViewFinancialUsers; the keys
    /// ChangeOrderDetails and ChangeOrderDetailsForNoViewFinancialUsers are all that separate the
    /// two results.
    /// </summary>
    public async Task<ChangeOrderDetailsResponse> GetChangeOrderDetails(int changeOrderId) =>
        await RetrieveDocument<ChangeOrderDetailsResponse>(_dataStorageServices, ChangeOrderRepositoryConstants.GetChangeOrderDetailsDocument(changeOrderId), "ChangeOrderDetails",
            async () => Serialize(await _changeOrdersService.GetChangeOrderDetails(changeOrderId)), true, false);

    /// <summary>
    /// Kept under its own key, so the version without costs never replaces the full one.
    /// </summary>
    public async Task<ChangeOrderDetailsResponse> GetChangeOrderDetailsForNoViewFinancialUsers(int changeOrderId) =>
        await RetrieveDocument<ChangeOrderDetailsResponse>(_dataStorageServices, ChangeOrderRepositoryConstants.GetChangeOrderDetailsDocument(changeOrderId), "ChangeOrderDetailsForNoViewFinancialUsers",
            async () => Serialize(await _changeOrdersService.GetChangeOrderDetailsForNoViewFinancialUsers(changeOrderId)), true, false);

    /// <summary>
    /// The list lives in a document chosen by project id, apart from the per change order detail
    /// documents.
    /// </summary>
    public async Task<ChangeOrderListResponse> GetChangeOrderList(int projectId) =>
        await RetrieveDocument<ChangeOrderListResponse>(_dataStorageServices, ChangeOrderRepositoryConstants.GetProjectChangeOrderListDocumentId(projectId), "ChangeOrderList",
            async () => Serialize(await _changeOrdersService.GetChangeOrderList(projectId)), true, false);

    /// <summary>
    /// JsonConvert turns null into the text null; this returns an empty string instead, and any
    /// other object becomes its JSON.
    /// </summary>
    private static string Serialize(object result) => result is null ? string.Empty : JsonConvert.SerializeObject(result);
}
