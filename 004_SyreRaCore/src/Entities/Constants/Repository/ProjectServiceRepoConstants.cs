/*
 * Names the documents that hold project data. The two project lists use fixed ids, pl_001 for
 * contractors and pl_002 otherwise. Each per-project document id is a prefix, an underscore and
 * the project id, so project 7's overview is projectOverviewDocument_7. Each project therefore
 * gets its own overview, milestones, info, client permissions and status count documents, which
 * never collide with those of another project.
 */
namespace SyreRa.Core.Entities.Constants.Repository;

public static class ProjectServiceRepoConstants
{
    public const string ContractorProjectListDocumentId = "pl_001";

    public const string NonContractorProjectListDocumentId = "pl_002";

    private const string ProjectInfoDocumentId = "projectInfoDocument";

    private const string ProjectOverviewDocumentId = "projectOverviewDocument";

    private const string ProjectMilestonesDocumentId = "projectMilestonesDocument";

    private const string ProjectClientPermissionsDocumentId = "projectClientPermissionsDocument";

    private const string ProjectStatusIndicatorCountDocumentId = "projectStatusIndicatorCountDocument";

    public static string GetProjectOverviewDocumentId(int projectId) => $"{ProjectOverviewDocumentId}_{projectId}";

    public static string GetProjectMilestonesDocumentId(int projectId) => $"{ProjectMilestonesDocumentId}_{projectId}";

    public static string GetProjectInfoDocumentId(int projectId) => $"{ProjectInfoDocumentId}_{projectId}";

    public static string GetProjectClientPermissionsDocumentId(int projectId) => $"{ProjectClientPermissionsDocumentId}_{projectId}";

    public static string GetProjectStatusIndicatorCountDocumentId(int projectId) => $"{ProjectStatusIndicatorCountDocumentId}_{projectId}";
}
