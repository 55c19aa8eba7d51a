using System.Globalization;
using SyreRa.Core.Entities.Interfaces.BackgroundServices;
using SyreRa.Core.Entities.Requests.Auth;
using SyreRa.Core.Entities.Requests.Notifications;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Authentication;
using SyreRa.Core.Entities.Responses.Settings;

namespace SyreRa.Core.Services;

public class AuthService : ServiceBase, IAuthService
{
	private readonly IAnalyticsService _analyticsService;
	private readonly IDevice _deviceInfo;
	private readonly IHttpHelper _httpHelper;
	private readonly IPersistedDataWrapper _persistedDataHelper;
	private readonly IUserDataHelper _userDataHelper;
	private readonly IDataStorageServices _dataStorageServices;
	private readonly IConnectivity _connectivity;
	private readonly ISyreRaJobManager _syreRaJobManager;

	public AuthService(IDataStorageServices dataStorageServices, IAnalyticsService analyticsService, IDevice deviceInfo,
		IHttpHelper httpHelper, IPersistedDataWrapper persistedDataHelper, IUserDataHelper userDataHelper, IConnectivity connectivity,
		ISyreRaJobManager syreRaJobManager)
	{
		_analyticsService = analyticsService;
		_deviceInfo = deviceInfo;
		_httpHelper = httpHelper;
		_userDataHelper = userDataHelper;
		_persistedDataHelper = persistedDataHelper;
		_dataStorageServices = dataStorageServices;
		_connectivity = connectivity;
		_syreRaJobManager = syreRaJobManager;
	}

	/// <summary>
	/// Checks if the site is currently under a maintenance mode. 
	/// </summary>
	/// <returns>True if maintenance is needed otherwise false.</returns>
	public async Task<bool> IsSiteUnderMaintenanceMode()
	{
		var maintenanceResponse = await _httpHelper.SendNonBaseRequest<bool, object>(new object(),
			ControllerName + "/IsSiteUnderMaintenanceMode", false);

		return maintenanceResponse;
	}

	/// <summary>
	/// Refresh a user's token if it is expiring 
	/// </summary>
	/// <returns>The refreshed user data, or null if the user could not be refreshed.</returns>
	public async Task<UserData> RefreshToken()
	{
		// In-memory user data wins; persisted auth data is the fallback after an app restart.
		var user = _userDataHelper.GetUserData() ?? _persistedDataHelper.GetAuthData();
		if (user.IsNull()) return null;

		// Offline with an expired token means no refresh is possible, so the user is treated as
		// signed out; otherwise the encrypted local store must open for this user.
		var makeOffLineSignOut = !_connectivity.IsConnected && user.IsValidationTokeExpired();
		if (!makeOffLineSignOut) makeOffLineSignOut = !await InitializeLocalDataStoreAsync(user.UserId);
		if (makeOffLineSignOut) return null;

		// The cached user is set before the request, presumably so the base request carries this
		// user's token.
		_userDataHelper.UpdateUserData(user);

		try
		{
			var request = _httpHelper.GetBaseRequest<BaseRequest>();
			var result = await _httpHelper.SendRequest<UpdateUserLastLoginDateTimeResponse, BaseRequest>(request, $"{ControllerName}/UpdateUserLogin/{user.UserId}", true);

			// Any validation failure or missing token from the server ends the session, including
			// wiping local data.
			if (result.IsNull()
				|| result.ValidationError
				|| result.ValidationErrorList.Any()
				|| result.ValidationToken.IsBlank())
			{
				await SignOut(false);
				return null;
			}

			var dataToSave = new UserData(user) { ValidationToken = result.ValidationToken, LastRefreshTime = DateTime.UtcNow };

			_userDataHelper.UpdateUserData(dataToSave);

			// A refresh counts only if it was also persisted; otherwise null is returned even
			// though memory is already updated.
			return _persistedDataHelper.PersistAuthData(dataToSave) ? dataToSave : null;
		}
		catch (Exception e)
		{
			_analyticsService.LogException(e);
			// On a network or other exception the old session is kept while its token is still
			// valid.
			return user.IsValidationTokeExpired() ? null : user;
		}
	}

	/// <summary>
	/// Register a device to receive push notifications
	/// </summary>
	/// <param name="deviceToken">unique device token</param>
	/// <param name="deviceType">type of device</param>
	/// <returns>True if device is registered otherwise false</returns>
	public async Task<bool> RegisterDevice(string deviceToken, MobileDeviceType deviceType)
	{
		try
		{
			// This token value skips server registration and reports success.
			if (deviceToken == "DebugDeviceToken") return true;

			var request = _httpHelper.GetBaseRequest<RegisterDeviceRequest>();
			if (request.IsNull())
			{
				return false;
			}

			request.MobileDevicePNSToken = deviceToken;
			request.MobileDeviceIdentifier = _deviceInfo.DeviceId;
			request.MobileDeviceType = deviceType;

			var result = await _httpHelper.SendRequest<OperationResult, RegisterDeviceRequest>(request, ControllerName + "/RegisterDevice", true);

			// Only a server-accepted registration is stored, so UnregisterDevice later finds it.
			if (result.ValidationError) return false;

			var registration = new MobileDeviceInformation(deviceToken, deviceType);

			return _persistedDataHelper.PersistObject("RegisteredMobileDevice", registration);
		}
		catch (Exception ex)
		{
			Console.WriteLine(ex);
			_analyticsService.LogException(ex);
			return false;
		}
	}

	/// <summary>
	/// Resets the password
	/// </summary>
	/// <returns>True if password was successfully reset otherwise false.</returns>
	public async Task<bool> ResetPassword(string email)
	{
		var request = new ResetRequest { EmailAddress = email };
		var result = await _httpHelper.SendNonBaseRequest<OperationResult, ResetRequest>(request, ControllerName + "/ResetUserPassword", false);
		return !result.ValidationError;
	}

	/// <summary>
	/// Sign in the current user 
	/// </summary>
	/// <param name="email">current users email address</param>
	/// <param name="password">current users password</param>
	/// <returns>True if the current user is successfully signed in otherwise false.</returns>
	public async Task<bool> SignIn(string email, string password)
	{
		// Falls back to "1" when no device info is available.
		var deviceId = _deviceInfo?.DeviceId ?? "1";

		var request = new ValidateUserRequest
		{
			DeviceId = deviceId,
			Password = password,
			UserName = email
		};

		var userData = await _httpHelper.SendNonBaseRequest<UserData, ValidateUserRequest>(request, ControllerName + "/ValidateUser", false);
		if (!userData.UserIsValid) return false;

		// A user still signed in (the maintenance page's Sign out only opens sign-in) is signed out
		// first: the local database is keyed with that session's token, which the new one cannot open.
		if (_persistedDataHelper.GetAuthData().IsNotNull() && !await SignOut(false)) return false;

		// The validation token returned at sign-in is stored as the encryption key of the local
		// database; it must be saved before the store is initialized, which reads it back.
		var success = await _persistedDataHelper.PersistKeyToSecuredStorageAsync("CoConMobileDBEncryptionKeyName", userData.ValidationToken);
		if (!success) return false;

		success = await InitializeLocalDataStoreAsync(userData.UserId);
		if (!success) return false;

		userData.LastRefreshTime = DateTime.UtcNow;
		_userDataHelper.UpdateUserData(userData);
		var userDataPersisted = _persistedDataHelper.PersistAuthData(userData);
		if (!userDataPersisted) return false;

		// Sign-in fails if the profile cannot be fetched, even though auth data is already
		// persisted.
		success = await UpdateUserInfo();
		if (!success) return false;

		await UpdateUserDimensions(userData);
		

		return true;
	}

	/// <summary>
	/// Sign out the current user
	/// </summary>
		/// <returns>True is successfully signed out otherwise false.</returns>
	public async Task<bool> SignOut(bool shouldUnRegisterDevice = false)
	{
		try
		{
			// When unregistering is requested and fails, nothing is cleared and the user stays
			// signed in.
			if (shouldUnRegisterDevice)
			{
				var success = await UnregisterDevice();
				if (!success) return false;
			}

			// Background jobs are cancelled before the local store is cleared so they do not write
			// to it afterwards.
			_syreRaJobManager.CancelAll();
			var successfulClearLocalDataStore = _dataStorageServices.ClearLocalDataStore();

			if (!successfulClearLocalDataStore) return false;

			_userDataHelper.UpdateUserData(null);

			//Persist a few things that we need to survive a SignOut
			var previousEmail = _persistedDataHelper.GetValueOrDefault("LoginEmail", string.Empty);
			// These values are read before ClearData and ClearPreferences and written back
			// afterwards; the environment is kept only when the selector is visible, otherwise an
			// empty string is stored.
			var previousReg = _persistedDataHelper.GetObject<MobileDeviceInformation>("RegisteredMobileDevice", null);
			var previousEnvironment = ClientConstants.IsEnvironmentSelectorVisible ? _persistedDataHelper.GetObject<string>("EnvironmentConfig", string.Empty) : string.Empty;

			_persistedDataHelper.ClearData();
			_persistedDataHelper.ClearPreferences();

			//Store our saved items again
			_persistedDataHelper.PersistValue("LoginEmail", previousEmail);
			if (!previousReg.IsNull()) _persistedDataHelper.PersistObject("RegisteredMobileDevice", previousReg);
			_persistedDataHelper.PersistObject("EnvironmentConfig", previousEnvironment);

			return true;
		}
		catch (Exception ex)
		{
			Console.WriteLine(ex);
			_analyticsService.LogException(ex);
			return false;
		}
	}

	/// <summary>
	/// Updates the current contractor users details
	/// </summary>
	/// <returns>True is user details are successfully updated otherwise false.</returns>
	public async Task<bool> UpdateContractorUserInfo()
	{
		// The document is served from the local store when present; RetrievalTask fetches it from
		// the server otherwise. It shares DocumentId with the user-info document but uses its own
		// key.
		var baseDocument = new DocumentBase
		{
			DocumentId = "lc_002",
			DocumentKey = "ContractorUserInfo",
			RetrievalTask = async () => await UpdateContractorUserInfoInternal()
		};

		var result = await _dataStorageServices.Retrieve(baseDocument);

		// A blank result covers both a failed server fetch and an empty cache.
		if (result.RawContent.IsBlank()) return false;

		var finalResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ContractorUserInfo>(result.RawContent);

		_userDataHelper.UpdateContractorUserInfo(finalResult);

		return true;
	}

	/// <summary>
	/// Updates the current users details
	/// </summary>
	/// <returns>True if user details are successfully update otherwise false.</returns>
	public async Task<bool> UpdateUserInfo()
	{
		try
		{
			var baseDocument = new DocumentBase
			{
				DocumentId = "lc_002",
				DocumentKey = "UserInfo",
				RetrievalTask = async () => await UpdateUserInfoInternal()
			};

			var result = await _dataStorageServices.Retrieve(baseDocument);

			if (result.RawContent.IsBlank()) return false;

			var finalResult = Newtonsoft.Json.JsonConvert.DeserializeObject<UserInfo>(result.RawContent);

			_userDataHelper.UpdateUserInfo(finalResult);

			return true;
		}
		catch (Exception e)
		{
			Console.WriteLine(e);
			_analyticsService.LogException(e);
			return false;
		}
	}

	// This is our Retrieval method for GetContractorUserInfo
	private async Task<string> UpdateContractorUserInfoInternal()
	{
		var request = _httpHelper.GetBaseRequest<BaseRequest>();
		var result = await _httpHelper.SendRequest<ContractorUserInfo, BaseRequest>(request, $"{ControllerName}/GetContractorUserInfo/{request.CurrentUserId}", true);

		// An empty string signals failure to the caller, which checks for blank content.
		if (result.IsNull()) return string.Empty;

		return Newtonsoft.Json.JsonConvert.SerializeObject(result);
	}

	// This is our Retrieval method for GetUserInfo
	private async Task<string> UpdateUserInfoInternal()
	{
		var request = _httpHelper.GetBaseRequest<BaseRequest>();
		var result = await _httpHelper.SendRequest<UserInfo, BaseRequest>(request, $"{ControllerName}/GetUserInfo/{request.CurrentUserId}", true);

		if (result.IsNull()) return string.Empty;

		return Newtonsoft.Json.JsonConvert.SerializeObject(result);
	}

	// Private methods.
	private async Task<bool> UnregisterDevice()
	{
		try
		{
			var registration = _persistedDataHelper.GetObject<MobileDeviceInformation>("RegisteredMobileDevice", null);
			// No stored registration means nothing to unregister, which counts as success.
			if (registration.IsNull()) return true;

			var request = _httpHelper.GetBaseRequest<RegisterDeviceRequest>();
			// Nor does a phone with no user signed in, which registered nothing with the server.
			if (request.IsNull()) return true;
			{
				request.MobileDevicePNSToken = registration.DeviceToken;
				request.MobileDeviceIdentifier = _deviceInfo.DeviceId;
				request.MobileDeviceType = registration.DeviceType;
			}

			var result = await _httpHelper.SendRequest<OperationResult, RegisterDeviceRequest>(request, ControllerName + "/UnregisterDevice", true);

			return !result.ValidationError;
		}
		catch (Exception ex)
		{
			Console.WriteLine(ex);
			_analyticsService.LogException(ex);
			return false;
		}
	}

	private Task UpdateUserDimensions(UserData user)
	{
		var dimensions = new Dictionary<string, string>
		{
			{"UserId", user?.UserId.ToString(CultureInfo.InvariantCulture) ?? string.Empty },
			{"CurrentUserType", user?.CurrentUserType.ToString() ?? string.Empty },
			{"ContractorId", user?.ContractorId.ToString(CultureInfo.InvariantCulture) ?? string.Empty }
		};

		_analyticsService.UpdateUserDimensions(dimensions);
		return Task.CompletedTask;
	}

	private async Task<bool> InitializeLocalDataStoreAsync(int userId)
	{
		try
		{
			var encryptionKey = await _persistedDataHelper.GetValueFromSecuredStorageAsync("CoConMobileDBEncryptionKeyName");
			// A missing key fails initialization without touching the store.
			return !encryptionKey.IsBlank() && _dataStorageServices.InitializeLocalDataStoreForUser(encryptionKey, userId);
		}
		catch (Exception ex)
		{
			_analyticsService.LogException(ex);
			return false;
		}
	}
}
