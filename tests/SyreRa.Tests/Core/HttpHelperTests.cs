/*
 * Tests HttpHelper against in-memory message handlers instead of a network. CreateHelper sets a
 * Release build configuration and exposes, through INativeHandler, either the held handler when a
 * test has set _heldHandler or else the recording handler that answers 500. User data, the API
 * URL, analytics and app status all come from Fakes. Tests change _user, _heldHandler or the
 * app-status fake before calling CreateHelper.
 */
using System.Net;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Exceptions;
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Requests;
using SyreRa.Core.Entities.Responses.Authentication;
using SyreRa.Core.Entities.Shared;
using SyreRa.Core.Http;

namespace SyreRa.Tests.Core;

public class HttpHelperTests
{
    /// <summary>
    /// Answers every request with the given status and counts what was sent.
    /// </summary>
    private class RecordingHandler(HttpStatusCode status) : HttpMessageHandler
    {
        public int Sent { get; private set; }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Counts every request, so tests can show that nothing was sent.
            Sent++;
            return Task.FromResult(new HttpResponseMessage(status) { Content = new StringContent("{}") });
        }
    }

    /// <summary>
    /// Holds every request until Release, then answers it with an empty JSON object.
    /// </summary>
    private class HeldHandler : HttpMessageHandler
    {
        /// <summary>
        /// Continuations run asynchronously, so Release does not resume the waiting requests inline
        /// on the caller's thread.
        /// </summary>
        private readonly TaskCompletionSource _released = new(TaskCreationOptions.RunContinuationsAsynchronously);

        public void Release() => _released.SetResult();

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // The wait honours the cancellation token, so a request the helper cancels ends here
            // with an exception instead of hanging.
            await _released.Task.WaitAsync(cancellationToken);
            return new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent("{}") };
        }
    }

    private readonly RecordingHandler _handler = new(HttpStatusCode.InternalServerError);
    private HttpMessageHandler _heldHandler;
    private readonly Fake<IAnalyticsService> _analytics = Fake<IAnalyticsService>.Create();
    private readonly Fake<IAppStatusHelper> _appStatus = Fake<IAppStatusHelper>.Create();
    /// <summary>
    /// Not readonly because a test sets it to null; the user-data fake reads the field at each
    /// call, so later changes are seen.
    /// </summary>
    private UserData _user = new() { UserId = 7, ContractorId = 3, ValidationToken = "token" };

    /// <summary>
    /// Release builds send through the platform's handler, which here is the recording one.
    /// </summary>
    private HttpHelper CreateHelper()
    {
        // BuildConfiguration is static, so Release stays set for other tests after this one.
        ClientConstants.BuildConfiguration = new MSBuildConfiguration { Configuration = BuildConfigurations.Release };
        var nativeHandler = Fake<INativeHandler>.Create().Returns("get_" + nameof(INativeHandler.MessageHandler), _heldHandler ?? _handler);
        var userDataHelper = Fake<IUserDataHelper>.Create().On(nameof(IUserDataHelper.GetUserData), _ => _user);
        var urlResolver = Fake<IUrlResolver>.Create().Returns(nameof(IUrlResolver.GetApiUrl), "http://localhost/api/");
        return new HttpHelper(_analytics.Object, nativeHandler.Object, userDataHelper.Object, urlResolver.Object, _appStatus.Object);
    }

    [Theory]
    [InlineData(nameof(IAppStatusHelper.IsOffline))]
    [InlineData(nameof(IAppStatusHelper.IsSiteUnderMaintenance))]
    public async Task OfflineOrMaintenanceThrowsWithoutCalling(string blockingStatus)
    {
        // Either flag alone must make the request throw OfflineException before any send and
        // before any analytics call.
        _appStatus.Returns("get_" + blockingStatus, true);
        var helper = CreateHelper();

        await Assert.ThrowsAsync<OfflineException>(() => helper.SendRequest<object, BaseRequest>(helper.GetBaseRequest<BaseRequest>(), "TimeEntry/GetTimeClockData"));

        Assert.Equal(0, _handler.Sent);
        Assert.Empty(_analytics.Calls);
    }

    [Fact]
    public async Task FailingStatusGivesCustomHttpExceptionWithTheStatus()
    {
        var helper = CreateHelper();

        // The 500 from the recording handler must surface as a CustomHttpException carrying that
        // status, after exactly one send.
        var exception = await Assert.ThrowsAsync<CustomHttpException>(() => helper.SendRequest(helper.GetBaseRequest<BaseRequest>(), "TimeEntry/GetTimeClockData"));

        Assert.Equal(HttpStatusCode.InternalServerError, exception.StatusCode);
        Assert.Equal(1, _handler.Sent);
    }

    [Fact]
    public async Task NoUserWithAuthRequiredSendsNothing()
    {
        _user = null;
        var helper = CreateHelper();

        // Without a user, the string overload returns empty text and the typed overload returns
        // null, and neither sends anything.
        Assert.Equal(string.Empty, await helper.SendRequest(new BaseRequest(), "TimeEntry/GetTimeClockData"));
        Assert.Null(await helper.SendRequest<object, BaseRequest>(new BaseRequest(), "TimeEntry/GetTimeClockData"));
        Assert.Equal(0, _handler.Sent);
    }

    [Fact]
    public async Task AMaxTimeOutRequestLeavesAnotherInFlightOneRunning()
    {
        var held = new HeldHandler();
        _heldHandler = held;
        var helper = CreateHelper();

        // Both requests start before Release, so they are in flight together; starting the second
        // with the max timeout must not cancel or fail the first.
        var first = helper.SendRequest(helper.GetBaseRequest<BaseRequest>(), "TimeEntry/ClockIn", useMaxTimeOut: true);
        var second = helper.SendRequest(helper.GetBaseRequest<BaseRequest>(), "TimeEntry/ClockOut", useMaxTimeOut: true);
        held.Release();

        Assert.Equal("{}", await first);
        Assert.Equal("{}", await second);
    }
}
