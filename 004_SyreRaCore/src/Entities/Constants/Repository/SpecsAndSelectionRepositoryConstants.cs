/*
 * Builds the document ids and relative file paths under which spec and selection data is kept. The
 * two list ids come from format templates with the project id filled in, so project 12 gives
 * sas_001_12 and sas_002_12. Files sit in four directory families, main and thumbnail for
 * selection details and for options; each directory is a fixed path plus an underscore and the
 * selection or option id. Each complete-path method appends a slash and the user file id to its
 * directory method's result, so selection 4 with file 9 gives sas_003_Files/Main_4/9.
 */
namespace SyreRa.Core.Entities.Constants.Repository;

public static class SpecsAndSelectionRepositoryConstants
{
    private const string SpecsAndSelectionsBasicInfoListDocumentId = "sas_001_{0}";

    private const string SpecsAndSelectionsDetailListDocumentId = "sas_002_{0}";

    private const string SpecAndSelectionDetailThumbnailLocalFilePath = "sas_003_Files/Thumbnails";

    private const string SpecAndSelectionDetailMainFilePath = "sas_003_Files/Main";

    private const string SpecAndSelectionOptionsMainFilePath = "sas_004_Files/Main";

    private const string SpecAndSelectionOptionsThumbnailFilePath = "sas_004_Files/Thumbnails";

    public static string GetSpecsAndSelectionBasicInfoListDocumentId(int projectId) => string.Format(SpecsAndSelectionsBasicInfoListDocumentId, projectId);

    public static string GetSpecsAndSelectionDetailsListDocumentId(int projectId) => string.Format(SpecsAndSelectionsDetailListDocumentId, projectId);

    public static string GetSpecsAndSelectionDetailsMainFilePathDirectory(int selectionId) => $"{SpecAndSelectionDetailMainFilePath}_{selectionId}";

    public static string GetSpecsAndSelectionDetailsMainFileCompletePath(int selectionId, int userFileId)
    {
        var dir = GetSpecsAndSelectionDetailsMainFilePathDirectory(selectionId);
        return $"{dir}/{userFileId}";
    }

    public static string GetSpecsAndSelectionDetailsThumbnailFilePathDirectory(int selectionId) => $"{SpecAndSelectionDetailThumbnailLocalFilePath}_{selectionId}";

    public static string GetSpecsAndSelectionDetailsThumbnailFileCompletePath(int selectionId, int userFileId)
    {
        var dir = GetSpecsAndSelectionDetailsThumbnailFilePathDirectory(selectionId);
        return $"{dir}/{userFileId}";
    }

    /// <summary>
    /// Options use the sas_004 roots and details the sas_003 roots, so a selection and an option
    /// with the same id never share a directory.
    /// </summary>
    public static string GetSpecsAndSelectionOptionsMainFilePathDirectory(int optionId) => $"{SpecAndSelectionOptionsMainFilePath}_{optionId}";

    public static string GetSpecsAndSelectionOptionsMainFileCompletePath(int optionId, int userFileId)
    {
        var dir = GetSpecsAndSelectionOptionsMainFilePathDirectory(optionId);
        return $"{dir}/{userFileId}";
    }

    public static string GetSpecsAndSelectionOptionsThumbnailFilePathDirectory(int optionId) => $"{SpecAndSelectionOptionsThumbnailFilePath}_{optionId}";

    public static string GetSpecsAndSelectionOptionsThumbnailFileCompletePath(int optionId, int userFileId)
    {
        var dir = GetSpecsAndSelectionOptionsThumbnailFilePathDirectory(optionId);
        return $"{dir}/{userFileId}";
    }
}
