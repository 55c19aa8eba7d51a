/*
 * Caches a project's specs-and-selections data on the device and keeps it in step with the server.
 * Reads go through _dataStorageServices.Retrieve with a DocumentPOCO whose RetrievalTask calls the
 * service, and the details list is kept as one local document per project under a project-specific
 * id. Edits (decline, select, clear, add files) load the item from that local document, change it
 * in memory, send it with UpdateSelectionItem, and replace the item in the local document only
 * when no validation error comes back. Attachments get local main and thumbnail paths built from
 * the owning selection or option id before they are written, or before their byte arrays are read
 * back.
 */
using SyreRa.Core.Entities.Constants.Repository;
using SyreRa.Core.Entities.Enums.MainTabs.Projects.SpecsAndSelections;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories.SpecsAndSelections;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Repository;
using SyreRa.Core.Entities.Requests.Projects.SpecsAndSelections;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;
using System.Linq;

namespace SyreRa.Core.Repositories.SpecsAndSelections;

/// <summary>
/// Holds no state besides the three injected services, so each method reloads whatever local
/// document it needs.
/// </summary>
public class SpecsAndSelectionsRepository : BaseServiceRepository, ISpecsAndSelectionsRepository
{
    private readonly ISpecsAndSelectionsService _specsAndSelectionsService;
    private readonly IDataStorageServices _dataStorageServices;
    private readonly IAnalyticsService _analyticsService;

    public SpecsAndSelectionsRepository(ISpecsAndSelectionsService specsAndSelectionsService,
        IDataStorageServices dataStorageServices, IAnalyticsService analyticsService)
    {
        _specsAndSelectionsService = specsAndSelectionsService;
        _dataStorageServices = dataStorageServices;
        _analyticsService = analyticsService;
    }

    /// <summary>
    /// Returns the basic info list through the storage service. needsToRefresh is passed straight
    /// to Retrieve, which decides whether the RetrievalTask runs.
    /// </summary>
    public async Task<SelectionItemBasicInfoListResponse> GetSelectionItemBasicInfosAsync(int projectId, bool needsToRefresh = true)
    {
        var documentDataToAccess = new DocumentPOCO<SelectionItemBasicInfoListResponse>
        {
            DocumentId = SpecsAndSelectionRepositoryConstants.GetSpecsAndSelectionBasicInfoListDocumentId(projectId),
            RetrievalTask = async () => await _specsAndSelectionsService.GetSelectionItemInfoForProject(projectId)
        };

        var result = await _dataStorageServices.Retrieve(documentDataToAccess, needsToRefresh);
        return result.RawContent;
    }

    public async Task<SpecAndSelectionDetailsListResponse> GetSelectionItemDetailList(int projectId)
    {
        // No refresh is forced here because only the selection ids are taken from this list.
        var selectionBasicInfoListResponse = await GetSelectionItemBasicInfosAsync(projectId, false);

        // Null when the response or its list is null, and that null is passed as-is to
        // GetSpecAndSelectionDetailsList. For example, basic infos for selections 5 and 9 give [5,
        // 9], which the RetrievalTask below captures.
        List<int>? listOfSelectionDetailsToFetch = selectionBasicInfoListResponse?.SelectionItemBasicInfoDTOList?.Select(x => x.SelectionItemId).ToList();
        // CheckForLastRefreshTime with MinutesToRefresh = 15 goes to Retrieve together with
        // needsToRefresh true. Retrieve decides how these combine.
        var documentDataToAccess = new DocumentPOCO<SpecAndSelectionDetailsListResponse>
        {
            DocumentId = SpecsAndSelectionRepositoryConstants.GetSpecsAndSelectionDetailsListDocumentId(projectId),
            RetrievalTask = async () => await _specsAndSelectionsService.GetSpecAndSelectionDetailsList(listOfSelectionDetailsToFetch, projectId),
            CheckForLastRefreshTime = true,
            MinutesToRefresh = 15
        };

        var result = await _dataStorageServices.Retrieve(documentDataToAccess, true);
        var response = result.RawContent;

        // Files are written locally only when this call actually fetched from the server, so a
        // cached result does not rewrite every attachment. Each selection's files are saved in
        // turn, one await after another.
        if (result.DidFetchFromServer)
        {
            foreach (var selectionDetail in result.RawContent.SelectionDetailList)
            {
                await SaveAllSelectionRelatedFilesToLocalStorage(selectionDetail);
            }
        }

        return response;
    }

    /// <summary>
    /// With loadFromServer false, the item comes only from the local details document and gets its
    /// attachment paths and byte arrays filled in. It is null when the document, its content or a
    /// matching entry is absent. With true, the server copy is fetched; if both it and the local
    /// document exist, it replaces the local entry and its files are saved.
    /// </summary>
    public async Task<EstimateSpecAndSelectionItem?> GetSelectionItemDetails(int selectionId, int projectId, bool loadFromServer)
    {
        // The local document is read in both branches because the server branch needs it to write
        // the fresh item back.
        var selectionItemLocalStorageAction = await _dataStorageServices
            .GetLocalStorageDocument<SpecAndSelectionDetailsListResponse>(SpecsAndSelectionRepositoryConstants
                .GetSpecsAndSelectionDetailsListDocumentId(projectId));

        if (loadFromServer == false)
        {
            var localResult = selectionItemLocalStorageAction?.ObjectToSave;

            var existingSelectionItem = localResult?.SelectionDetailList.FirstOrDefault(x => x.SelectionId == selectionId);
            // Fills paths and byte arrays so callers can show attachments without a server call. A
            // null item is ignored inside.
            SetByteArrayForAllSelectionFiles(existingSelectionItem);

            return existingSelectionItem;
        }


        var selectionItemDetailResponse = await _specsAndSelectionsService.GetSelectionDetails(selectionId, projectId);

        // updateFiles true makes the refreshed item's files be written to local storage as well as
        // the document.
        await UpdateSelectionAndRelatedFilesInLocalStorage(selectionItemLocalStorageAction, selectionItemDetailResponse
            ?.SelectionItemDetail, projectId, true);

        return selectionItemDetailResponse?.SelectionItemDetail;
    }

    /// <summary>
    /// Marks the cached item declined and leaves selected exactly the options flagged as the
    /// declined option. For example, options A, B and declined option D end as A=false, B=false,
    /// D=true.
    /// </summary>
    public async Task<UpdateSelectionItemResponse> DeclineSelection(int selectionId, int projectId)
    {
        var selectionDetail = await GetSelectionItemDetails(selectionId, projectId, false);
        selectionDetail!.IsDeclined = true;
        selectionDetail.SelectionOptionList.ForEach(x => { x.IsSelected = x.IsDeclinedOption; });

        var operationResult = await _specsAndSelectionsService.UpdateSelectionItem(projectId,
            selectionDetail);

        if (operationResult.ValidationError == false)
        {
            // Here the locally edited item is stored, whereas MakeSelection and ClearSelection
            // store operationResult.UpdatedSelectionItem.
            await UpdateSelectionInLocalStorage(selectionDetail, projectId);
        }

        return operationResult;
    }

    /// <summary>
    /// description is written only to the chosen option of a FreeFormChoice item. Other item types
    /// ignore it.
    /// </summary>
    public async Task<UpdateSelectionItemResponse> MakeSelection(int selectionId, int projectId, int choosenOptionId,
        string description = "")
    {
        var selectionDetail = await GetSelectionItemDetails(selectionId, projectId, false);
        // A FreeFormChoice item must name an existing option that is not the declined option.
        // Otherwise a validation error with code -1600 comes back and the server is never called.
        if (selectionDetail.SelectionItemType == SelectionItemType.FreeFormChoice)
        {
            var selectedOption = selectionDetail.SelectionOptionList.FirstOrDefault(x => x.OptionId == choosenOptionId && x.IsDeclinedOption == false);
            if (selectedOption == null)
            {
                return new UpdateSelectionItemResponse
                {
                    ValidationError = true,
                    ValidationErrorList = new[] {-1600}
                };
            }

            // The typed text is set on the option before sending, so the server receives it as
            // part of the item.
            selectedOption.Description = description;
        }

        selectionDetail.IsDeclined = false;
        // Exactly the chosen option ends up selected, and all others, including the declined
        // option, are cleared. For non-FreeFormChoice items, an id that matches no option, or only the
        // declined one, leaves nothing selected while IsDeclined is false.
        selectionDetail.SelectionOptionList.ForEach(x => x.IsSelected = x.OptionId == choosenOptionId && x.IsDeclinedOption == false);

        var operationResult =
            await _specsAndSelectionsService.UpdateSelectionItem(projectId, selectionDetail);

        if (operationResult.ValidationError == false)
        {
            // Local storage gets the item returned by the server, so any server-side changes
            // replace the edited copy.
            await UpdateSelectionInLocalStorage(operationResult.UpdatedSelectionItem, projectId);
        }

        return operationResult;
    }

    /// <summary>
    /// Returns null when the item is not in the local document. New attachments are appended to the
    /// item and sent in one update. On a validation error, the response is returned without
    /// touching local storage.
    /// </summary>
    public async Task<UpdateSelectionItemResponse?> AddNewFilesToSelectionAsync(int selectionId, int projectId, List<FileAttachment> newFileAttachments)
    {
        var selectionItem = await GetSelectionItemDetails(selectionId, projectId, false);
        if(selectionItem == null) return null;  

        selectionItem.FileAttachmentList.AddRange(newFileAttachments);
        var response = await _specsAndSelectionsService.UpdateSelectionItem(projectId, selectionItem);

        if(response.ValidationError) return response;

        // Not awaited, so this method returns before the local document and files are written, and
        // a read right after may still see the old item.
        SaveSelectionInLocalStorageWithNewFiles(response.UpdatedSelectionItem, selectionItem, projectId, newFileAttachments );

        return response;
    }

    /// <summary>
    /// Follows the same flow as AddNewFilesToSelectionAsync, but the attachments go onto one
    /// option. It returns null when that option id is not on the cached item.
    /// </summary>
    public async Task<UpdateSelectionItemResponse?> AddNewFilesToSelectionOptionAsync(int selectionId, int optionId, int projectId, List<FileAttachment> newFileAttachments)
    {
        var selectionDetail = await GetSelectionItemDetails(selectionId, projectId, false);
        var optionToUpdate = selectionDetail.SelectionOptionList.FirstOrDefault(x => x.OptionId == optionId);
        if (optionToUpdate == null) return null;

        optionToUpdate.FileAttachmentList.AddRange(newFileAttachments);
        var response = await _specsAndSelectionsService.UpdateSelectionItem(projectId, selectionDetail);

        if (response.ValidationError) return response;

        // The option is looked up again in the returned item so its attachments can be compared by
        // UserFileOId against the ones sent. If it is missing, the response is returned and
        // nothing is cached.
        var updatedOption = response.UpdatedSelectionItem.SelectionOptionList.FirstOrDefault(x => x.OptionId == optionId);

        if (updatedOption == null) return response;

        SaveSelectionInLocalStorageWithNewOptionFiles(response.UpdatedSelectionItem, projectId, optionId, updatedOption, optionToUpdate, newFileAttachments);

        return response;
    }


    /// <summary>
    /// With clearDeclinedOption true, the target is the option flagged IsDeclinedOption and
    /// optionId is ignored. With false, it is the non-declined option with optionId. Returns null
    /// when no such option is cached.
    /// </summary>
    public async Task<UpdateSelectionItemResponse?> ClearSelection(int selectionId, int projectId, int optionId,
        bool clearDeclinedOption)
    {
        var selectionDetail = await GetSelectionItemDetails(selectionId, projectId, false);
        var optionToUpdate = selectionDetail.SelectionOptionList.FirstOrDefault(x =>
            clearDeclinedOption
                ? x.IsDeclinedOption
                : x.OptionId == optionId && x.IsDeclinedOption == false);
        if (optionToUpdate == null) return null;

        //Clear custom descriptions typed in...
        if (selectionDetail.SelectionItemType == SelectionItemType.FreeFormChoice)
        {
            // Every option's description is reset, not only the description of the option being
            // cleared.
            selectionDetail.SelectionOptionList.ForEach(x => x.Description = string.Empty);
        }

        // Only the target option is deselected; other options keep their IsSelected value.
        // IsDeclined becomes false even when a non-declined option is cleared.
        selectionDetail.IsDeclined = false;
        optionToUpdate.IsSelected = false;

        var operationResult =
            await _specsAndSelectionsService.UpdateSelectionItem(projectId, selectionDetail);

        if (operationResult.ValidationError == false)
        {
            await UpdateSelectionInLocalStorage(operationResult.UpdatedSelectionItem, projectId);
        }

        return operationResult;
    }

    //Deliberately not waiting to complete, as in cases where there is deletion to be done, or we need to replace the file, this takes a while to happen
    private void SaveSelectionInLocalStorageWithNewFiles(EstimateSpecAndSelectionItem updatedSelectionItem, EstimateSpecAndSelectionItem existingSelectionItem, int projectId, List<FileAttachment> newFileAttachments)
    {
        // The method returns as soon as the work is queued, and failures inside it do not reach
        // the caller.
        Task.Run(async () =>
        {
            // Stored with updateFiles false, so only the document is saved here and the new files
            // are handled below.
            await UpdateSelectionInLocalStorage(updatedSelectionItem, projectId);

            //Extract and append new file attachments to existing file attachments.
            var newFilesUploaded = updatedSelectionItem.FileAttachmentList
                .Where(x => existingSelectionItem.FileAttachmentList.All(y => x.UserFileOId != y.UserFileOId))
                .ToList();
            // Returned attachments are matched to the uploaded ones where TempFileName equals the
            // server's FileAttachmentName. For example, a temp file a.jpg returned with
            // FileAttachmentName a.jpg gets the uploaded bytes; unmatched files keep their
            // DataArray unchanged.
            foreach (var newFile in newFilesUploaded)
            {
                var fileWithThumbnail = newFileAttachments.FirstOrDefault(x => x.TempFileName == newFile.FileAttachmentName);
                if(fileWithThumbnail?.DataArray != null)
                {
                    newFile.DataArray = fileWithThumbnail.DataArray;
                }
            }

            var getMainPath =
                new Func<int, int, string>(SpecsAndSelectionRepositoryConstants
                    .GetSpecsAndSelectionDetailsMainFileCompletePath);
            var getThumbnailPath =
                new Func<int, int, string>(
                    SpecsAndSelectionRepositoryConstants.GetSpecsAndSelectionDetailsThumbnailFileCompletePath);

            // Paths are keyed by the selection id and each file's UserFileOId, the same keys
            // SetByteArrayForAllSelectionFiles uses when it rebuilds paths on read.
            AssignMainAndThumbnailCompleteLocalFilePathsToFiles(newFilesUploaded,
                updatedSelectionItem.SelectionId, getMainPath, getThumbnailPath);
            // The last argument is false here, while SaveAllSelectionRelatedFilesToLocalStorage
            // passes true; UploadFilesToStorage decides what it means.
            await _dataStorageServices.UploadFilesToStorage(newFilesUploaded,
                SpecsAndSelectionRepositoryConstants.GetSpecsAndSelectionDetailsMainFilePathDirectory(
                    updatedSelectionItem.SelectionId),
                SpecsAndSelectionRepositoryConstants.GetSpecsAndSelectionDetailsThumbnailFilePathDirectory(
                    updatedSelectionItem.SelectionId),
                false
            );
        }).ConfigureAwait(false);
    }

    //Deliberately not waiting to complete, as in cases where there is deletion to be done, or we need to replace the file, this takes a while to happen
    private void SaveSelectionInLocalStorageWithNewOptionFiles(
        EstimateSpecAndSelectionItem updatedSelectionItem,
        int projectId,
        int optionId,
        EstimateSelectionOption updatedOption,
        EstimateSelectionOption existingOptionToUpdate,
        List<FileAttachment> newFileAttachments)
    {
        // Mirrors SaveSelectionInLocalStorageWithNewFiles, but compares and stores the attachments
        // of one option under option-keyed paths.
        Task.Run(async () =>
        {
            await UpdateSelectionInLocalStorage(updatedSelectionItem, projectId);

            //Extract and append new file attachments to existing file attachments.
            var newFilesUploaded = updatedOption.FileAttachmentList
                .Where(x => existingOptionToUpdate.FileAttachmentList.All(y => x.UserFileOId != y.UserFileOId))
                .ToList();
            foreach (var newFile in newFilesUploaded)
            {
                var fileWithThumbnail = newFileAttachments.FirstOrDefault(x => x.TempFileName == newFile.FileAttachmentName);
                if (fileWithThumbnail != null && fileWithThumbnail.DataArray != null)
                {
                    newFile.DataArray = fileWithThumbnail.DataArray;
                }
            }

            var getMainPath =
                new Func<int, int, string>(SpecsAndSelectionRepositoryConstants
                    .GetSpecsAndSelectionOptionsMainFileCompletePath);
            var getThumbnailPath =
                new Func<int, int, string>(
                    SpecsAndSelectionRepositoryConstants.GetSpecsAndSelectionOptionsThumbnailFileCompletePath);

            // Uses the option-level path builders with optionId as the key rather than the
            // selection id.
            AssignMainAndThumbnailCompleteLocalFilePathsToFiles(newFilesUploaded, optionId, getMainPath, getThumbnailPath);
            await _dataStorageServices.UploadFilesToStorage(newFilesUploaded,
                SpecsAndSelectionRepositoryConstants.GetSpecsAndSelectionOptionsMainFilePathDirectory(
                    optionId),
                SpecsAndSelectionRepositoryConstants.GetSpecsAndSelectionOptionsThumbnailFilePathDirectory(
                    optionId),
                false
            );
        }).ConfigureAwait(false);
    }

    /// <summary>
    /// Reloads the project's details document and swaps in the given item without saving files.
    /// Nothing happens when the document or the item is null.
    /// </summary>
    private async Task UpdateSelectionInLocalStorage(EstimateSpecAndSelectionItem updatedSelectionItem, int projectId)
    {
        var selectionItemLocalStorageAction = await _dataStorageServices
            .GetLocalStorageDocument<SpecAndSelectionDetailsListResponse>(SpecsAndSelectionRepositoryConstants
                .GetSpecsAndSelectionDetailsListDocumentId(projectId));

        await UpdateSelectionAndRelatedFilesInLocalStorage(selectionItemLocalStorageAction, updatedSelectionItem,
            projectId, false);
    }

    /// <summary>
    /// Removes the entry with the same SelectionId, appends the new item at the end (so list order
    /// changes), and saves the document under the project's details id. When no entry matches,
    /// Remove(null) leaves the list unchanged and the item is simply added.
    /// </summary>
    private async Task UpdateSelectionAndRelatedFilesInLocalStorage(LocalStorageDocument<SpecAndSelectionDetailsListResponse>? localStorageDocument, EstimateSpecAndSelectionItem? updatedSelectionItem, int projectId, bool updateFiles)
    {
        var existingSpecAndSelectionDetailsListResponse = localStorageDocument?.ObjectToSave;

        if (existingSpecAndSelectionDetailsListResponse != null && updatedSelectionItem != null)
        {
            var existingSelectionDetail = existingSpecAndSelectionDetailsListResponse.SelectionDetailList.FirstOrDefault(x => x.SelectionId == updatedSelectionItem.SelectionId);
            existingSpecAndSelectionDetailsListResponse.SelectionDetailList.Remove(existingSelectionDetail);

            existingSpecAndSelectionDetailsListResponse.SelectionDetailList.Add(updatedSelectionItem);

            localStorageDocument.ObjectToSave = existingSpecAndSelectionDetailsListResponse;

            await _dataStorageServices.SaveLocalStorageDocument(
                SpecsAndSelectionRepositoryConstants.GetSpecsAndSelectionDetailsListDocumentId(
                    projectId),
                localStorageDocument);

            // Files are saved only after the document save has completed.
            if (updateFiles)
            {
                await SaveAllSelectionRelatedFilesToLocalStorage(updatedSelectionItem);
            }
        }
    }

    /// <summary>
    /// Sets local paths on the item's own attachments, keyed by SelectionId, and on each option's
    /// attachments, keyed by OptionId. A null item is skipped.
    /// </summary>
    private void AssignMainAndThumbnailLocalFilePathsToAllSelectionItemRelatedFiles(
        EstimateSpecAndSelectionItem selectionItem)
    {
        if (selectionItem == null) return;

        var getMainPath =
            new Func<int, int, string>(SpecsAndSelectionRepositoryConstants
                .GetSpecsAndSelectionDetailsMainFileCompletePath);
        var getThumbnailPath =
            new Func<int, int, string>(SpecsAndSelectionRepositoryConstants
                .GetSpecsAndSelectionDetailsThumbnailFileCompletePath);

        //Detail Item Attachments
        AssignMainAndThumbnailCompleteLocalFilePathsToFiles(
            selectionItem.FileAttachmentList,
            selectionItem.SelectionId, getMainPath, getThumbnailPath);

        //Selection Item Attachments
        foreach (var option in selectionItem.SelectionOptionList)
        {
            // From here on, getMainPath and getThumbnailPath point to the option path builders
            // instead of the selection ones.
            getMainPath =
                new Func<int, int, string>(SpecsAndSelectionRepositoryConstants
                    .GetSpecsAndSelectionOptionsMainFileCompletePath);
            getThumbnailPath =
                new Func<int, int, string>(SpecsAndSelectionRepositoryConstants
                    .GetSpecsAndSelectionOptionsThumbnailFileCompletePath);

            AssignMainAndThumbnailCompleteLocalFilePathsToFiles(option.FileAttachmentList,
                option.OptionId, getMainPath, getThumbnailPath);
        }
    }

    /// <summary>
    /// For each attachment, both builders are called with (association id, UserFileOId); selection
    /// 12 and file 345 give the paths for (12, 345). LoadFromByteArray is set true on every file,
    /// and a null list is skipped.
    /// </summary>
    private void AssignMainAndThumbnailCompleteLocalFilePathsToFiles(List<FileAttachment>? fileAttachments,
        int fileAssociationId, Func<int, int, string> mainFileCompletePathAction,
        Func<int, int, string> thumbnailFileCompletePathAction)
    {
        if (fileAttachments == null) return;

        fileAttachments.ForEach(fileAttachment =>
        {
            fileAttachment.LocalMainFileStoragePath =
                mainFileCompletePathAction.Invoke(fileAssociationId, fileAttachment.UserFileOId);
            fileAttachment.LocalThumbnailStoragePath =
                thumbnailFileCompletePathAction.Invoke(fileAssociationId, fileAttachment.UserFileOId);
            fileAttachment.LoadFromByteArray = true;
        });
    }

    /// <summary>
    /// Assigns paths first, then writes the item's attachments and then each option's attachments,
    /// finishing each directory pair before starting the next. True is passed as the last argument
    /// for all of them.
    /// </summary>
    private async Task SaveAllSelectionRelatedFilesToLocalStorage(EstimateSpecAndSelectionItem? selectionItem)
    {
        if (selectionItem == null) return;

        AssignMainAndThumbnailLocalFilePathsToAllSelectionItemRelatedFiles(selectionItem);

        //Detail Item Attachments
        await _dataStorageServices.UploadFilesToStorage(
            selectionItem.FileAttachmentList,
            SpecsAndSelectionRepositoryConstants.GetSpecsAndSelectionDetailsMainFilePathDirectory(selectionItem
                .SelectionId),
            SpecsAndSelectionRepositoryConstants.GetSpecsAndSelectionDetailsThumbnailFilePathDirectory(
                selectionItem.SelectionId),
            true);

        //Selection Item Attachments
        foreach (var option in selectionItem.SelectionOptionList)
        {
            await _dataStorageServices.UploadFilesToStorage(
                option.FileAttachmentList,
                SpecsAndSelectionRepositoryConstants
                    .GetSpecsAndSelectionOptionsMainFilePathDirectory(option.OptionId),
                SpecsAndSelectionRepositoryConstants
                    .GetSpecsAndSelectionOptionsThumbnailFilePathDirectory(option.OptionId),
                true);
        }
    }

    /// <summary>
    /// Synchronous counterpart used on local reads. After assigning paths, it asks the storage
    /// service to fill attachment byte arrays from the selection directories and each option's
    /// directories.
    /// </summary>
    private void SetByteArrayForAllSelectionFiles(EstimateSpecAndSelectionItem? selectionItem)
    {
        if (selectionItem == null) return;

        AssignMainAndThumbnailLocalFilePathsToAllSelectionItemRelatedFiles(selectionItem);

        //Detail Item Attachments
        _dataStorageServices.AssignByteArrayToFileAttachments(
            selectionItem.FileAttachmentList,
            SpecsAndSelectionRepositoryConstants.GetSpecsAndSelectionDetailsMainFilePathDirectory(selectionItem
                .SelectionId),
            SpecsAndSelectionRepositoryConstants.GetSpecsAndSelectionDetailsThumbnailFilePathDirectory(
                selectionItem.SelectionId));

        //Selection Item Attachments
        foreach (var option in selectionItem.SelectionOptionList)
        {
            _dataStorageServices.AssignByteArrayToFileAttachments(
                option.FileAttachmentList,
                SpecsAndSelectionRepositoryConstants
                    .GetSpecsAndSelectionOptionsMainFilePathDirectory(option.OptionId),
                SpecsAndSelectionRepositoryConstants
                    .GetSpecsAndSelectionOptionsThumbnailFilePathDirectory(option.OptionId));
        }
    }
}
