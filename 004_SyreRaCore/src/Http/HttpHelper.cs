/*
 * Posts JSON requests to the API over one shared HttpClient and carries the auth token between
 * user data and that client. The public Send methods read the stored user data, copy its token
 * onto the client's default headers and call PostAsync, which checks app status, logs each
 * response status to analytics and turns failures into exceptions; PostAsync<T> then deserializes
 * the body. PostAsyncInternal rebuilds the client whenever a call asks for a different timeout and
 * saves any token returned in a response header back into user data, for the next call to send.
 */
using System;
using System.Net;
using Microsoft.Maui.Devices;
using Newtonsoft.Json;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Exceptions;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Requests;
using SyreRa.Core.Entities.Responses.Authentication;
using System.Net.Http;
using System.Threading.Tasks;
using SyreRa.Core.Entities.Enums;
using System.Runtime.CompilerServices;
using System.Text;
using System.Collections.Generic;
using System.Threading;
using System.Linq;

namespace SyreRa.Core.Http
{
    public class HttpHelper : IHttpHelper
    {
        private string _baseUrl;
        private HttpClient _client;
        /// <summary>
        /// Timeout of the current client; set only by PostAsyncInternal before a rebuild, so a
        /// rebuild from ModifyClientUrl keeps the last requested timeout.
        /// </summary>
        private TimeSpan _httpTimeOutTimeSpan = TimeSpan.FromSeconds(DefaultTimeOutInSeconds);
        private TimeSpan _httpInfiniteTimeOutSpan = TimeSpan.FromSeconds(MaxTimeOutInSeconds);
        private const string ApiCallStatusReportingMessage = "API Calls With Status : {0}";
        private const string ApiErrorMessage = "Error with an API call. Url: {0}";
        private const string ConnectionFailureMessage = "Connection failure, please check your network connection.";
        private const int DefaultTimeOutInSeconds = 30;
        /// <summary>
        /// Never used as seconds: PostAsyncInternal maps it to MaxTimeOutInSeconds.
        /// </summary>
        private const int InfiniteTimeOutInSeconds = -1;
        private const int MaxTimeOutInSeconds = 150;

        private readonly IAnalyticsService _analyticsService;
        private readonly INativeHandler _nativeHandler;
        private readonly IUserDataHelper _userDataHelper;
        private readonly IAppStatusHelper _appStatusHelper;

        public HttpHelper(IAnalyticsService analyticsService,
                          INativeHandler nativeHandler,
                          IUserDataHelper userDataHelper,
                          IUrlResolver urlResolver,
                          IAppStatusHelper appStatusHelper)
        {
            _appStatusHelper = appStatusHelper;
            _analyticsService = analyticsService;
            _nativeHandler = nativeHandler;
            _userDataHelper = userDataHelper;

            _baseUrl = urlResolver.GetApiUrl();
            InitOrUpdateClient();
        }

        public T GetBaseRequest<T>()
            where T : BaseRequest, new()
        {
            var userData = _userDataHelper.GetUserData();
            // Without stored user data nothing can be filled in, so callers get null and must
            // check it.
            if (userData == null)
                return default;

            var baseRequest = new T()
            {
                ContractorId = userData.ContractorId,
                CurrentUserId = userData.UserId,
                CurrentUserType = userData.CurrentUserType
            };

            return baseRequest;
        }

        /// <summary>
        /// Returns the response body only when it is not blank. OfflineException comes only from
        /// the status check below; any exception inside the try, including one from
        /// PostAsyncInternal, is replaced by the prepared CustomHttpException.
        /// </summary>
        private async Task<string> PostAsync(object objectToPost, string url, [CallerMemberName] string memberName = "", int httpTimeOutSeconds = DefaultTimeOutInSeconds)
        {
            // Checked before any network work, so maintenance or offline mode never produces an
            // HTTP call or an analytics event; the maintenance check itself still asks the server,
            // so a retry learns when maintenance is over.
            if ((_appStatusHelper.IsSiteUnderMaintenance && !url.EndsWith("/IsSiteUnderMaintenanceMode", StringComparison.Ordinal)) || _appStatusHelper.IsOffline)
                throw new OfflineException(ConnectionFailureMessage);

            // One exception object serves every failure path, so each carries the url, plus the
            // status code when the server answered.
            var exception = new CustomHttpException(string.Format(ApiErrorMessage, url));
            var userData = _userDataHelper?.GetUserData();
            var userIdToLog = userData == null ? "-1" : userData.UserId.ToString();
            var reportingProperties = new Dictionary<string, string>
            {
                { "URL", url },
                { "UserId", userIdToLog }
            };
            try
            {
                var response = await PostAsyncInternal(objectToPost, url, memberName, httpTimeOutSeconds);
                // Every answered call is logged, for example a 404 as "API Calls With Status :
                // 404", before success is checked.
                var eventName = string.Format(ApiCallStatusReportingMessage, (int)response.StatusCode);
                _analyticsService.LogEvent(eventName, reportingProperties);

                if (!response.IsSuccessStatusCode)
                {
                    exception.StatusCode = response.StatusCode;
                    // Caught just below as a non-cancellation, so this same object, StatusCode
                    // included, is rethrown.
                    throw exception;
                }

                var result = await response.Content.ReadAsStringAsync();
                // A blank body leaves the try and reaches the final throw even with a success
                // status.
                if (!result.IsBlank())
                    return result;
            }
            catch (Exception ex)
            {
                // A TaskCanceledException whose token was not cancelled counts as a timeout: it is
                // logged as status 408 and then reported by the final throw. Any other exception,
                // or a requested cancellation, is rethrown at once as the prepared exception.
                var taskCancellationException = ex as TaskCanceledException;
                if (taskCancellationException is null || taskCancellationException.CancellationToken.IsCancellationRequested)
                    throw exception;

                var eventName = string.Format(ApiCallStatusReportingMessage, (int)HttpStatusCode.RequestTimeout);
                _analyticsService.LogEvent(eventName, reportingProperties);
            }
            throw exception;
        }

        private async Task<T> PostAsync<T>(object objectToPost, string url, [CallerMemberName] string memberName = "", int httpTimeOutSeconds = DefaultTimeOutInSeconds)
        {
            // A body that deserializes to null raises this plain Exception, not
            // CustomHttpException.
            var exception = new Exception(string.Format(ApiErrorMessage, url));
            var result = await PostAsync(objectToPost, url, memberName, httpTimeOutSeconds);
            if (!result.IsBlank())
            {
                var jsonResult = JsonConvert.DeserializeObject<T>(result);
                if (jsonResult is null)
                    throw exception;

                return jsonResult;
            }

            throw exception;
        }

        /// <summary>
        /// The only send method that swallows failures: any exception, offline or HTTP, is logged
        /// and the caller gets default(T). TR has no BaseRequest constraint.
        /// </summary>
        public async Task<T> SendNonBaseRequest<T, TR>(TR request, string relativeUrl, bool requiresAuth = true)
        {
            try
            {
                var userData = _userDataHelper.GetUserData();
                if (userData.IsNotNull())
                    UpdateHeaders(userData.ValidationToken);

                // With requiresAuth false and no user data the request still goes out, carrying
                // whatever token header the client already holds.
                if (userData.IsNull() && requiresAuth)
                    return default;

                return await PostAsync<T>(request, relativeUrl, nameof(SendNonBaseRequest), DefaultTimeOutInSeconds);
            }
            catch (Exception ex)
            {
                _analyticsService.LogException(ex);
            }

            return default;
        }

        public async Task<string> SendRequest<TR>(TR request, string relativeUrl, bool requiresAuth = true, bool useMaxTimeOut = false)
            where TR : BaseRequest
        {
            var userData = _userDataHelper.GetUserData();
            if (userData.IsNotNull())
                UpdateHeaders(userData.ValidationToken);

            // Returns an empty string, not an exception, when auth is required and there is no
            // user data; other failures propagate.
            if (userData.IsNull() && requiresAuth == true)
                return string.Empty;

            return await PostAsync(request, relativeUrl, nameof(SendRequest), useMaxTimeOut ? InfiniteTimeOutInSeconds : DefaultTimeOutInSeconds);
        }

        public async Task<T> SendRequest<T, TR>(TR request, string relativeUrl, bool requiresAuth = true, bool useMaxTimeOut = false)
            where TR : BaseRequest
        {
            var userData = _userDataHelper.GetUserData();
            if (userData.IsNotNull())
                UpdateHeaders(userData.ValidationToken);

            if (userData.IsNull() && requiresAuth == true)
                return default;

            return await PostAsync<T>(request, relativeUrl, nameof(SendRequest), useMaxTimeOut ? InfiniteTimeOutInSeconds : DefaultTimeOutInSeconds);
        }

        public async Task<T> SendRequestWithMaxTimeOut<T, TR>(TR request, string relativeUrl, bool requiresAuth = true)
            where TR : BaseRequest
        {
            var userData = _userDataHelper.GetUserData();
            if (userData.IsNotNull())
                UpdateHeaders(userData.ValidationToken);

            if (userData.IsNull() && requiresAuth == true)
                return default;

            // -1 makes PostAsyncInternal use a client with the 150-second timeout.
            return await PostAsync<T>(request, relativeUrl, string.Empty, InfiniteTimeOutInSeconds);
        }

        #region Private methods

        private HttpMessageHandler GetHandler()
        {
            // Outside Release a new handler that follows redirects and decompresses gzip and
            // deflate is made for each client; Release uses the handler the INativeHandler
            // supplies.
            if (ClientConstants.BuildConfiguration.Configuration != BuildConfigurations.Release)
            {
                return new HttpClientHandler()
                {
                    AllowAutoRedirect = true,
                    AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate,
                };
            }
            else
            {
                return _nativeHandler.MessageHandler;
            }
        }

        private void AddInitialHeaders()
        {
            // Runs for each new client, so every rebuilt client asks for text/json and has no
            // default Accept-Language header.
            _client?.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("text/json"));
            _client?.DefaultRequestHeaders.Remove("Accept-Language");
        }

        private void InitOrUpdateClient()
        {
            // The old client is disposed before the url check, and the new one starts without a
            // token header until UpdateHeaders runs.
            _client?.Dispose();

            if (_baseUrl.IsBlank())
                throw new InvalidOperationException("No Environment Set!");

            _client = new HttpClient(GetHandler())
            {
                BaseAddress = new Uri(_baseUrl),
                Timeout = _httpTimeOutTimeSpan
            };

            AddInitialHeaders();
        }

        /// <summary>
        /// Rereads the API url constant and rebuilds the client, keeping the current timeout but
        /// dropping the token header until the next Send call with user data.
        /// </summary>
        public void ModifyClientUrl()
        {
            _baseUrl = ClientConstants.SyreRaApiUrl;
            InitOrUpdateClient();
        }

        private async Task<HttpResponseMessage> PostAsyncInternal(object objectToPost, string url, string memberName, int httpTimeOutSeconds)
        {
            #region Http Calling
            var json = JsonConvert.SerializeObject(objectToPost);
            var contentToPost = new StringContent(json, Encoding.UTF8, "application/json");
            var userData = _userDataHelper.GetUserData();

            // HttpClient.Timeout cannot change after the first request, so a new timeout means a
            // new client. For -1 the compare is against the 150-second span, so a client that
            // already has it is kept.
            var requestedTimeOut = httpTimeOutSeconds == InfiniteTimeOutInSeconds ? (_httpInfiniteTimeOutSpan) : TimeSpan.FromSeconds(httpTimeOutSeconds);
            if (_client.Timeout != requestedTimeOut)
            {
                _httpTimeOutTimeSpan = requestedTimeOut;
                InitOrUpdateClient();
                // The rebuild dropped the token header, so it is put back from the user data read
                // above; with none, the new client has no token.
                if (userData != null) UpdateHeaders(userData.ValidationToken);
            }

            try
            {
                HttpResponseMessage result = await _client.PostAsync(url, contentToPost);
                // The header name is matched ignoring case; no header, or an empty first value,
                // leaves the stored token as it was.
                var returnedTokenHeader = result.Headers.FirstOrDefault(h => h.Key.Equals(ClientConstants.AuthTokenHeaderKey, StringComparison.InvariantCultureIgnoreCase));
                if (returnedTokenHeader.IsNull() || returnedTokenHeader.Value.IsNull())
                    return result;

                string token = returnedTokenHeader.Value.FirstOrDefault();
                if (string.IsNullOrEmpty(token) || userData == null)
                    return result;

                // The new token is saved to user data, not to the client; the next Send call
                // copies it onto the headers.
                userData.ValidationToken = token;
                _userDataHelper.UpdateUserData(userData);
                return result;
            }
            catch (TimeoutException ex)
            {
                // A TimeoutException becomes OfflineException only when the app already counts as
                // offline; PostAsync then replaces either one with its CustomHttpException.
                if (!_appStatusHelper.IsOffline)
                    throw;

                throw new OfflineException(ex.Message);
            }
            #endregion
        }

        /// <summary>
        /// The shared client, with the base url and the last token header it was given.
        /// </summary>
        public HttpClient GetClient() => _client;

        /// <summary>
        /// Uses the shared client, so a relative uri resolves against the base address and whatever
        /// default headers it holds are sent; exceptions reach the caller unchanged.
        /// </summary>
        public async Task<byte[]> DownloadMediaAsync(string uri)
        {
            try
            {
                var result = await _client.GetByteArrayAsync(uri);
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void UpdateHeaders(string tokenString)
        {
            // Removed first because Add would otherwise put a second value on the same header.
            if (_client.DefaultRequestHeaders.Contains(ClientConstants.AuthTokenHeaderKey))
                _client.DefaultRequestHeaders.Remove(ClientConstants.AuthTokenHeaderKey);

            // Every request from this client then asks the server to close the connection
            // afterwards.
            _client.DefaultRequestHeaders.ConnectionClose = true;
            _client.DefaultRequestHeaders.Add(ClientConstants.AuthTokenHeaderKey, tokenString);
        }
        #endregion
    }
}
