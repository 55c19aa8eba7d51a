/*
 * Tests how DataStorageServices chooses between the local database copy and the server when it
 * retrieves a document. CreateStore builds the store over Fake proxies. The local database fake
 * reports successful initialisation and answers every GetString with "local". The persisted-data
 * fake answers the IsOfflineStorageEnabled key from the _offlineStorageEnabled field. Each test
 * sets its fields before calling CreateStore, which initialises the store for a user before
 * returning it.
 */
using System.Net;
using SyreRa.Core.Data;
using SyreRa.Core.Entities.Exceptions;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Proxies.LocalDatabase;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Repository;

namespace SyreRa.Tests.Core;

public class DataStorageServicesTests
{
    private readonly Fake<ILocalDBProxy> _localDb = Fake<ILocalDBProxy>.Create()
        .Returns(nameof(ILocalDBProxy.InitializeDatabase), true)
        .Returns(nameof(ILocalDBProxy.GetString), "local");
    private readonly Fake<IAppStatusHelper> _appStatus = Fake<IAppStatusHelper>.Create();
    private bool _offlineStorageEnabled = true;

    private DataStorageServices CreateStore()
    {
        var persistedData = Fake<IPersistedDataWrapper>.Create()
            .On(nameof(IPersistedDataWrapper.GetObject), args => (string)args[0] == "IsOfflineStorageEnabled" ? _offlineStorageEnabled : args[1]);
        var store = new DataStorageServices(persistedData.Object, _appStatus.Object, Fake<IAnalyticsService>.Create().Object, _localDb.Object);
        store.InitializeLocalDataStoreForUser("key", 7);
        return store;
    }

    /// <summary>
    /// While offline the RetrievalTask must never run. With offline storage on, the local copy is
    /// returned and flagged as available; with it off, the content is empty and not flagged.
    /// </summary>
    [Theory]
    [InlineData(true, "local")]
    [InlineData(false, "")]
    public async Task OfflineReadsTheLocalCopyOnlyWhenOfflineStorageIsOn(bool offlineStorageEnabled, string expected)
    {
        _offlineStorageEnabled = offlineStorageEnabled;
        // A property getter reaches the proxy as a method named "get_" followed by the property
        // name.
        _appStatus.Returns("get_" + nameof(IAppStatusHelper.IsOffline), true);
        var fetched = false;

        var document = await CreateStore().Retrieve(new DocumentBase
        {
            DocumentId = "tc_001",
            DocumentKey = "TimeClockData",
            RetrievalTask = () => { fetched = true; return Task.FromResult("server"); }
        });

        Assert.Equal(expected, document.RawContent);
        Assert.Equal(offlineStorageEnabled, document.IsLocalDataAvailable);
        Assert.False(fetched);
    }

    [Fact]
    public async Task UnauthorizedBlanksTheCachedCopy()
    {
        var document = await CreateStore().Retrieve(new DocumentBase
        {
            DocumentId = "tc_001",
            DocumentKey = "TimeClockData",
            RetrievalTask = () => throw new CustomHttpException("denied") { StatusCode = HttpStatusCode.Unauthorized }
        });

        Assert.Equal(string.Empty, document.RawContent);
        Assert.True(document.DidRetrievalTaskFailed);
        // Exactly one SetString call must be made, and it writes empty content under the same id
        // and key, replacing the locally cached copy.
        var saved = Assert.Single(_localDb.Calls, call => call.Name == nameof(ILocalDBProxy.SetString));
        Assert.Equal(["tc_001", "TimeClockData", string.Empty], saved.Args);
    }
}
