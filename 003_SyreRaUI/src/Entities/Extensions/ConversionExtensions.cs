/*
 * Converts core response and list types into selectable display models for pickers and lists. Some
 * conversions run AutoMapper first and then overwrite particular fields. Others build the model by
 * hand. The two user conversions start with no confirmation state and then set Confirmed or
 * Unconfirmed for any user who is not a builder.
 */
using AutoMapper;
using SyreRa.Components.DisplayModels;
using SyreRa.Components.MarkupExtensions;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.Financials;
using SyreRa.Core.Entities.Shared.TaskAssignments;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.DisplayModels.Projects.Financials;

namespace SyreRa.UI.Entities.Extensions;

public static class ConversionExtensions
{
    /// <summary>
    /// Maps each item with default group and selection, then optionally appends a localized "None"
    /// entry after all mapped items. An empty input with isNoneTypeAllowed true yields a one-item
    /// list.
    /// </summary>
    public static List<SelectableItemDisplayModel> ConvertToDisplayList(this IEnumerable<GenericListItem> genericList, IMapper mapper, bool isNoneTypeAllowed = true)
    {
        var displayList = genericList.Select(l => l.ConvertToDisplayModel(mapper)).ToList();

        if (isNoneTypeAllowed)
        {
            displayList.Add(new SelectableItemDisplayModel
            {
                Description = "None".GetValue(),
                TypeId = -8888,
            });      
        }

        return displayList;
    }
    
    public static SelectableItemDisplayModel ConvertToDisplayModel(this GenericListItem item, IMapper mapper, string groupName = "", bool isSelected = false)
    {
        // IsSelected, GroupName and TypeId are set after mapping, so these values win over
        // whatever the mapping configuration produced.
        var displayModel = mapper.Map<GenericListItem, SelectableItemDisplayModel>(item);
        displayModel.IsSelected = isSelected;
        displayModel.GroupName = groupName;
        displayModel.TypeId = item.ItemId;
        return displayModel;
    }
    
    /// <summary>
    /// Needs no mapper; the item always starts unselected.
    /// </summary>
    public static SelectableItemDisplayModel ConvertToDisplayModel(this MappedType type, string groupName = "") =>
        new() { TypeId = type.Id, Description = type.Description, IsSelected = false, GroupName = groupName};
    
    public static BudgetActualDisplayModel ConvertToDisplayModel(this BudgetActual actual, IMapper mapper, string dateFormat)
    {
        var model = mapper.Map<BudgetActual, BudgetActualDisplayModel>(actual);
        // Overwrites the mapped date with a string in dateFormat. Convert.ToDateTime throws if the
        // value cannot be converted.
        model.TransactionDate = Convert.ToDateTime(actual.TransactionDate).ToString(dateFormat);
        return model;
    }
    
    /// <summary>
    /// The group name is the status enum's name, so projects can be grouped by status.
    /// </summary>
    public static SelectableItemDisplayModel ConvertToDisplayModel(this ProjectBasicInfo project, bool isSelected = false) => 
        new() { Description = project.Name, IsSelected = isSelected, TypeId = project.ProjectId, GroupName = project.Status.ToString() };
    
    /// <summary>
    /// TypeId comes from AssigneeUserId and AssigneeId from AssigneeOId. A builder keeps
    /// ConfirmationType None, and everyone else gets Confirmed or Unconfirmed from IsConfirmed.
    /// </summary>
    public static SelectableUserDisplayModel GetSelectableUserDisplayModel(this TaskAssignment assignableUser, bool isSelected = false)
    {
        var model = new SelectableUserDisplayModel
        {
            Description = assignableUser.DisplayName,
            ThumbnailUrl = assignableUser.AssigneeThumbnail,
            AvatarText = assignableUser.AvatarText,
            ConfirmationType = ScheduleTaskAssigneeConfirmationType.None,
            IsSelected = isSelected,
            TypeId = assignableUser.AssigneeUserId,
            AssigneeId = assignableUser.AssigneeOId,
        };

        if (assignableUser.AssigneeType == UserType.Builder) return model;

        model.ConfirmationType = assignableUser.IsConfirmed
            ? ScheduleTaskAssigneeConfirmationType.Confirmed
            : ScheduleTaskAssigneeConfirmationType.Unconfirmed;
        return model;
    }
    
    /// <summary>
    /// Unlike the TaskAssignment overload, TypeId comes from UserOId and the thumbnail from
    /// PhotoName. An empty groupName becomes "Assigned" when selected and stays empty otherwise; a
    /// non-empty groupName is used as given.
    /// </summary>
    public static SelectableUserDisplayModel GetSelectableUserDisplayModel(this AssignableUser assignableUser, bool isSelected = false, string groupName = "")
    {
        var model = new SelectableUserDisplayModel
        {
            Description = assignableUser.DisplayName,
            ThumbnailUrl = assignableUser.PhotoName,
            AvatarText = assignableUser.AvatarText,
            ConfirmationType = ScheduleTaskAssigneeConfirmationType.None,
            IsSelected = isSelected,
            TypeId = assignableUser.UserOId,
            AssigneeId = assignableUser.AssigneeOId,
            GroupName = groupName == string.Empty ? isSelected ? "Assigned" : string.Empty : groupName
        };

        // Builders keep ConfirmationType None; confirmation only applies to other user types.
        if (assignableUser.CoConUserType == UserType.Builder) return model;

        model.ConfirmationType = assignableUser.IsConfirmed
            ? ScheduleTaskAssigneeConfirmationType.Confirmed
            : ScheduleTaskAssigneeConfirmationType.Unconfirmed;
        return model;
    }
}
