/*
 * Exposes user preferences as typed properties that read and write through IPersistedDataWrapper.
 * Each is stored under its own property name and falls back to a fixed default when nothing is
 * stored.
 */
using System.Collections.Generic;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Responses;
using SyreRa.UI.Entities.Interfaces;

namespace SyreRa.UI.Entities.Implementations;

public class PreferencesHelper : IPreferencesHelper
{
    private readonly IPersistedDataWrapper _persistedData;
    public PreferencesHelper(IPersistedDataWrapper persistedData)
    {
        _persistedData = persistedData;
    }

    #region Public Properties
    /// <summary>
    /// Keys come from nameof, so renaming a property changes its storage key and the previously
    /// saved value is no longer read.
    /// </summary>
    public string LoginEmail
    {
        get => _persistedData.GetValueOrDefault(nameof(LoginEmail), string.Empty);

        set => _persistedData.PersistValue(nameof(LoginEmail), value);
    }

    public int ProjectGroupFilter
    {
        get => _persistedData.GetValueOrDefault(nameof(ProjectGroupFilter), 0);

        set => _persistedData.PersistValue(nameof(ProjectGroupFilter), value);
    }
            
    /// <summary>
    /// Stored as an object; when it is missing, the getter returns a new list of NULL, Inactive and
    /// Active.
    /// </summary>
    public List<ProjectStatus> ProjectStatusFilters
    {
        get => _persistedData.GetObject<List<ProjectStatus>>(nameof(ProjectStatusFilters), [ProjectStatus.NULL, ProjectStatus.Inactive, ProjectStatus.Active]);

        set => _persistedData.PersistObject(nameof(ProjectStatusFilters), value);
    }

    public MobileDeviceInformation RegisteredMobileDevice
    {
        get => _persistedData.GetObject(nameof(RegisteredMobileDevice), new MobileDeviceInformation(null, MobileDeviceType.iOS));

        set => _persistedData.PersistObject(nameof(RegisteredMobileDevice), value);
    }
    #endregion Public Properties
}
