/*
 * Records clock-in, clock-out and switch operations and reads time-clock data through a document
 * store whose retrieval delegates call the time-clock service. Online operations go straight to
 * the service. Offline operations instead give the entry a GUID, add or merge a message in the
 * stored queue, keep a copy in the offline entries document, and apply the change to the stored
 * day entries and time-clock data so they show at once. ProcessQueueMessages later replays pending
 * and failed messages oldest first, takes server ids from messages already sent, retries after
 * HTTP exceptions, and then prunes the queue and the offline entries. Each change retrieves a
 * whole stored document, changes it and saves it back.
 */
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Constants.Repository;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Exceptions;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories.TimeClock;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Repository;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.TimeClock;

namespace SyreRa.Core.Repositories.TimeClock
{
	public class TimeClockRepository : BaseServiceRepository, ITimeClockRepository
	{
		/// <summary>
		/// The only route to the server: used by the retrieval delegates, by online operations and
		/// by queue replay.
		/// </summary>
		private readonly ITimeClockService _timeClockService;
		/// <summary>
		/// Holds the time-clock data, day entries, queue messages and offline entries documents
		/// that the methods here share.
		/// </summary>
		private readonly IDataStorageServices _dataStorageServices;
		/// <summary>
		/// Used only while replaying the queue, to log HTTP exceptions and one event per processed
		/// message.
		/// </summary>
		private readonly IAnalyticsService _analyticsService;

		public TimeClockRepository(ITimeClockService service, IDataStorageServices dataStorageServices, IAnalyticsService analyticsService)
		{
			_timeClockService = service;
			_dataStorageServices = dataStorageServices;
			_analyticsService = analyticsService;
		}

		/// <summary>
		/// The retrieval delegate returns the service's raw string, or an empty string when there
		/// is none. The stored RawContent is then deserialized into the result.
		/// </summary>
		public async Task<TimeClockData> GetTimeClockData(bool skipCallToService = false)
		{
			// Initialize the document base
			DocumentBase baseDocument = new DocumentBase
			{
				DocumentId = TimeClockRepositoryConstants.TimeClockDataDocumentId,
				DocumentKey = "TimeClockData",
				RetrievalTask = async () =>
					await GetTimeClockDataInternal()
			};

			// skipCallToService is inverted before it is passed on. Every call made from inside
			// this class passes true, so Retrieve receives false.
			DocumentBase timeClockDataDocument = await _dataStorageServices.Retrieve(baseDocument, !skipCallToService);
			return DeserializeRawContent<TimeClockData>(timeClockDataDocument.RawContent);
		}

		/// <summary>
		/// Shares the document id of the time-clock data and differs from it only by DocumentKey.
		/// </summary>
		public async Task<List<TimeClockUser>> GetActiveTimeClockUsers()
		{
			// Initialize the document base
			DocumentBase baseDocument = new DocumentBase
			{
				DocumentId = TimeClockRepositoryConstants.TimeClockDataDocumentId,
				RetrievalTask = async () =>
					await GetTimeClockUsersInternal(),
				DocumentKey = "TimeClockUsers"
			};

			DocumentBase timeClockUsersDocument = await _dataStorageServices.Retrieve(baseDocument);
			return DeserializeRawContent<List<TimeClockUser>>(timeClockUsersDocument.RawContent);
		}

		/// <summary>
		/// The delegate captures the date range and employee list, but the key is fixed. Every
		/// range therefore reads and writes one stored key, and UpdateLocalTimeClockDayEntries
		/// saves to that same key. Offline changes made there appear in the results returned here.
		/// </summary>
		public async Task<TimeClockDayEntries> GetTimeClockDayEntries(DateTime startDate, DateTime endDate, List<int> employeeIdList)
		{
			// Initialize the document base
			DocumentBase baseDocument = new DocumentBase
			{
				DocumentId = TimeClockRepositoryConstants.TimeClockEntriesDocumentId,
				RetrievalTask = async () =>
					await GetTimeClockDayEntriesInternal(startDate, endDate, employeeIdList),
				DocumentKey = "TimeClockDayEntries"
			};

			DocumentBase timeClockDayEntriesDocument = await _dataStorageServices.Retrieve(baseDocument);
			TimeClockDayEntries dayEntries = DeserializeRawContent<TimeClockDayEntries>(timeClockDayEntriesDocument.RawContent);

			return dayEntries;
		}

		/// <summary>
		/// The key is built from timeEntryId, so each entry's details are stored separately.
		/// </summary>
		public async Task<TimeClockEntry?> GetTimeClockEntryDetails(int timeEntryId)
		{
			// Initialize the document base
			DocumentBase baseDocument = new DocumentBase
			{
				DocumentId = TimeClockRepositoryConstants.TimeEntryDetailsDocumentId,
				RetrievalTask = async () =>
					await GetTimeEntryDetailsInternal(timeEntryId),
				DocumentKey = TimeClockRepositoryConstants.GetTimeClockEntryDetailsDocument(timeEntryId)
			};

			DocumentBase timeClockEntryDocument = await _dataStorageServices.Retrieve(baseDocument);
			TimeClockEntry? timeClockEntry = DeserializeRawContent<TimeClockEntry>(timeClockEntryDocument.RawContent);
			return timeClockEntry;
		}

		/// <summary>
		/// As with entry details, each entry's history gets its own key, built from entryId.
		/// </summary>
		public async Task<EntryHistoryList> GetTimeEntryChangeHistory(int entryId)
		{
			// Initialize the document base
			DocumentBase baseDocument = new DocumentBase
			{
				DocumentId = TimeClockRepositoryConstants.TimeEntryHistoryDocumentId,
				RetrievalTask = async () =>
					await GetTimeEntryHistoryInternal(entryId),
				DocumentKey = TimeClockRepositoryConstants.GetTimeEntryChangeHistorysDocument(entryId)
			};

			DocumentBase timeClockEntryHistoryDocument = await _dataStorageServices.Retrieve(baseDocument);
			EntryHistoryList timeClockEntryHistoryList = DeserializeRawContent<EntryHistoryList>(timeClockEntryHistoryDocument.RawContent);
			return timeClockEntryHistoryList;
		}

		/// <summary>
		/// Reports whether nothing queued for this entry is still waiting to reach the server.
		/// </summary>
		public async Task<bool> IsTimeEntrySynced(TimeClockEntry entry, List<TimeClockQueueMessage> timeClockQueueMessages = null)
		{
			// Queued messages carry GUIDs set by SetBaseOfflineEntry, so an entry without a GUID
			// cannot be waiting in the queue.
			if (entry.EntryGUID == Guid.Empty)
			{
				return true;
			}

			// Callers that already hold the queue can pass it in to avoid reloading the document.
			timeClockQueueMessages = timeClockQueueMessages ?? await GetSavedTimeClockQueuedMessages();
			if (!timeClockQueueMessages.Any())
			{
				return true;
			}

			// Example: an open entry whose ClockIn message is Pending gives false, and one whose
			// ClockIn message is Sent gives true. An open entry with no message at all also gives
			// false, while a closed entry with no messages gives true.
			bool isMessageProcessed = false;
			// An open entry is synced once its clock-in was sent. A closed one is synced once none
			// of its messages (its clock-in, clock-out or complete, or a switch away from it) waits:
			// a clock-out made online queues none.
			if (!entry.EndTime.HasValue)
			{
				// We need to clock in only (as no end-time)
				isMessageProcessed = timeClockQueueMessages.Any(x => x.EntryGUID == entry.EntryGUID &&
					x.Status == QueueMessageStatus.Sent);
			}
			else
			{
				// We need to resolve a previously processed entry by clocking out, switching out or completing a time entry (as end-time set)
				isMessageProcessed = !timeClockQueueMessages.Any(x =>
					(x.EntryGUID == entry.EntryGUID || x.TimeEntryGuidToSwitchFrom == entry.EntryGUID) &&
					x.Status != QueueMessageStatus.Sent);
			}

			return isMessageProcessed;
		}

		/// <summary>
		/// A validation failure is returned untouched and leaves the local state unchanged. On
		/// success, the entry is stamped and recorded for display, and for sync when offline. It
		/// then becomes CurrentEntry in the time-clock data.
		/// </summary>
		public async Task<OperationResult> ClockInAsync(TimeClockEntry entry, bool isOffline)
		{
			TimeClockOperationType intendedOperation = TimeClockOperationType.ClockIn;
			OperationResult? response;
			if (isOffline)
			{
				// Offline success is assumed. There is no server id yet, so ItemId holds the no-id
				// placeholder.
				response = new OperationResult
				{
					ItemId = GlobalAppConstants.DefaultNoIdValue,
					ValidationError = false,
					ValidationErrorList = []
				};

				// The returned type is the one actually queued. It becomes CompleteEntry if an
				// unsent ClockIn for the same GUID already exists.
				intendedOperation = await UpdateTimeClockOfflineMessageQueue(intendedOperation, entry);
			}
			else
			{
				response = await _timeClockService.ClockIn(entry);
			}

			// Only the online path can produce null or errors; the offline response built above
			// always passes.
			if (response == null || response.ValidationErrorList.Any() ||
				response.ValidationError)
			{
				return response;
			}

			// Offline this stores the no-id placeholder, which
			// SetTimeEntryIdForCurrentOfflineEntryToOperate replaces once the ClockIn message is
			// Sent.
			entry.TimeEntryId = response.ItemId;
			await UpdateTimeEntriesForSyncAndDisplay(entry, intendedOperation, isOffline);
			await UpdateOfflineTimeClockData(TimeClockOperationType.ClockIn, entry);
			return response;
		}

		/// <summary>
		/// Offline, the running totals come from the stored time-clock data and are extended
		/// locally. Online, the server's totals replace them. Either way, CurrentEntry is then
		/// cleared.
		/// </summary>
		public async Task<ClockOutOperationResult> ClockOutAsync(TimeClockEntry entry, bool isOffline)
		{
			int timeEntryDurationToExtend = 0;
			TimeClockOperationType intendedOperation = TimeClockOperationType.ClockOut;
			// Read before any change is made. The offline branch uses its logged totals, and the
			// date check below uses its GMT offset.
			TimeClockData? timeClockData = await GetTimeClockData(true);
			long existingLoggedTimeForDay;
			long existingLoggedTimeForWeek;
			ClockOutOperationResult response;
			if (isOffline)
			{
				// If the entry's ClockIn is still unsent, this converts it into a single
				// CompleteEntry message instead of adding a ClockOut.
				intendedOperation = await UpdateTimeClockOfflineMessageQueue(intendedOperation, entry);

				response = new ClockOutOperationResult
				{
					ItemId = GlobalAppConstants.DefaultNoIdValue,
					ValidationErrorList = []
				};
				existingLoggedTimeForDay = timeClockData.LoggedTimeForTheDay;
				existingLoggedTimeForWeek = timeClockData.LoggedTimeForTheWeek;
			}
			else
			{
				// An entry created offline holds only the placeholder id. Its server id is copied
				// from its Sent message before the service call.
				await SetTimeEntryIdForCurrentOfflineEntryToOperate(entry);
				response = await _timeClockService.ClockOut(entry);
				if (response == null || response.ValidationErrorList.Any() || response.ValidationError)
				{
					return response;
				}

				existingLoggedTimeForDay = response.LoggedTimeForTheDay;
				existingLoggedTimeForWeek = response.LoggedTimeForTheWeek;
			}

			// Runs in both modes. It sets EndTime to now (UTC) and LoggedTime on the caller's
			// entry, and updates the displayed day entries. The offline entries document is
			// written only when offline.
			await UpdateTimeEntriesForSyncAndDisplay(entry, intendedOperation, isOffline);
			// Online totals already include this entry, so the duration is added only offline.
			// Example: start 08:00 UTC and end 10:30 UTC give 9,000,000 ms.
			if (isOffline && entry.EndTime.HasValue && entry.StartTimeUtc.HasValue)
			{
				timeEntryDurationToExtend = (entry.EndTime - entry.StartTimeUtc).Value.TotalMilliseconds.ToInt();
				// True when start and end fall on different local dates after the GMT offset is
				// applied.
				response.WillClockOutResultInMultipleEntries = IsTimeEntryClockOutOnDifferentDate(entry.StartTimeUtc, entry.EndTime, timeClockData.ActualGMTOffSetMilliSeconds);
			}

			// Passing null clears CurrentEntry.
			await UpdateOfflineTimeClockData(TimeClockOperationType.ClockOut, null, existingLoggedTimeForDay, existingLoggedTimeForWeek, timeEntryDurationToExtend);
			return response;
		}

		/// <summary>
		/// Clocks out one entry and clocks in another. Offline, this queues a single Switch message
		/// keyed on the target entry. Afterwards, CurrentEntry becomes the switched-to entry.
		/// </summary>
		public async Task<SwitchTimeEntryResponse> SwitchTimeEntryAsync(TimeClockEntry entryToClockOut, TimeClockEntry entryToSwitchTo, bool isOffline)
		{
			int timeEntryDurationToExtend = 0;
			long existingLoggedTimeForDay;
			long existingLoggedTimeForWeek;
			SwitchTimeEntryResponse response;
			if (isOffline)
			{
				TimeClockData? timeClockData = await GetTimeClockData(true);
				// The returned type is ignored, because UpdateTimeClockMessageQueue never converts
				// a Switch into CompleteEntry.
				await UpdateTimeClockOfflineMessageQueue(TimeClockOperationType.Switch, entryToClockOut, entryToSwitchTo);
				response = new SwitchTimeEntryResponse
				{
					ItemId = GlobalAppConstants.DefaultNoIdValue,
					ValidationErrorList = [],
					ValidationError = false
				};
				existingLoggedTimeForDay = timeClockData.LoggedTimeForTheDay;
				existingLoggedTimeForWeek = timeClockData.LoggedTimeForTheWeek;
			}
			else
			{
				// Gives an offline-created source entry its server id, when one is known, before
				// the server switches away from it.
				await SetTimeEntryIdForCurrentOfflineEntryToOperate(entryToClockOut);
				response = await _timeClockService.SwitchTimeEntry(entryToClockOut, entryToSwitchTo);
				if (response == null || response.ValidationErrorList.Any() || response.ValidationError)
				{
					return response;
				}

				existingLoggedTimeForDay = response.LoggedTimeForTheDay;
				existingLoggedTimeForWeek = response.LoggedTimeForTheWeek;
			}

			// Set the id of the entry switched to when one was returned
			if (response.ItemId != GlobalAppConstants.DefaultNoIdValue)
			{
				// Offline, ItemId is the placeholder, so the target keeps whatever id it already
				// had.
				entryToSwitchTo.TimeEntryId = response.ItemId;
			}

			// Update the clocked-out & clocked-in entries
			await UpdateTimeEntriesForSyncAndDisplay(entryToClockOut, TimeClockOperationType.ClockOut, isOffline);
			// Runs after the clock-out so the target gets a fresh StartTime, StartTimeUtc and
			// EntryDate. Each call reloads the time-clock data.
			await UpdateTimeEntriesForSyncAndDisplay(entryToSwitchTo, TimeClockOperationType.ClockIn, isOffline);
			if (isOffline && entryToClockOut.EndTime.HasValue && entryToClockOut.StartTimeUtc.HasValue)
			{
				timeEntryDurationToExtend = (entryToClockOut.EndTime - entryToClockOut.StartTimeUtc).Value.TotalMilliseconds.ToInt();
				// Unlike ClockOutAsync, this tests elapsed whole days. Example: 22:00 to 02:00 the
				// next day spans 4 hours, so Days is 0 and the flag stays false.
				response.WillCreateMultipleTimeEntries = (entryToClockOut.EndTime.Value.Subtract(entryToClockOut.StartTimeUtc.Value).Days > 0);
			}

			await UpdateOfflineTimeClockData(TimeClockOperationType.Switch, entryToSwitchTo, existingLoggedTimeForDay,
				existingLoggedTimeForWeek, timeEntryDurationToExtend);
			return response;
		}

		/// <summary>
		/// Makes sure the entries have GUIDs, then queues the operation and returns the type that
		/// was actually stored.
		/// </summary>
		private async Task<TimeClockOperationType> UpdateTimeClockOfflineMessageQueue(TimeClockOperationType intendedOperationType,
			TimeClockEntry currentEntryToOperate, TimeClockEntry? timeEntryToSwitchTo = null)
		{
			// Set the respective guids across entries for later sync
			SetBaseOfflineEntry(currentEntryToOperate);
			// Safe to pass null; a switch target is only present for Switch.
			SetBaseOfflineEntry(timeEntryToSwitchTo);

			Guid timeEntryToSwitchToGuid = Guid.Empty;
			if (timeEntryToSwitchTo != null)
			{
				timeEntryToSwitchToGuid = timeEntryToSwitchTo.EntryGUID;
			}

			// For Switch, the entry being left is passed as the first GUID and the target as the
			// second; the queue message reverses their roles.
			TimeClockOperationType actualOperationType = await UpdateTimeClockMessageQueue(intendedOperationType, currentEntryToOperate.EntryGUID,
				timeEntryToSwitchToGuid);

			return actualOperationType;
		}

		/// <summary>
		/// Returns true when at least one message got a service result, whether valid or invalid. A
		/// message whose result has validation errors becomes Dead and is never retried.
		/// </summary>
		public async Task<bool> ProcessQueueMessages()
		{
			bool receivedRemoteData = false;
			List<TimeClockQueueMessage> timeClockQueuedMessages = await GetSavedTimeClockQueuedMessages();
			// Oldest first, so a ClockIn is sent before the ClockOut or Switch that depends on its
			// server id. Messages are changed in place, so ids recorded earlier in this loop are
			// visible to later lookups.
			timeClockQueuedMessages = timeClockQueuedMessages.OrderBy(c => c.DateCreated).ToList();

			// Order and get the messages need sync'ing
			List<TimeClockQueueMessage> messagesToProcess = timeClockQueuedMessages.Where(x => x.Status == QueueMessageStatus.Pending ||
				x.Status == QueueMessageStatus.Failed).ToList();

			// Returns without saving or refreshing anything.
			if (!messagesToProcess.Any())
			{
				return false;
			}

			List<TimeClockEntry> entries = await GetSavedOfflineTimeClockEntries();
			TimeClockEntry? timeEntryToSwitchFrom = null;

			// Brief pause before processing the queue
			await Task.Delay(500);

			foreach (TimeClockQueueMessage message in messagesToProcess)
			{
				TimeClockEntry? entry = null;
				string validationErrorCode = string.Empty;
				try
				{
					// The message's EntryGUID is the switched-to entry for Switch and the operated
					// entry otherwise.
					entry = entries.FirstOrDefault(c => c.EntryGUID == message.EntryGUID);
					if (entry == null)
					{
						// Stops the whole loop. This message and all later ones keep their status
						// for the next run, but pruning and saving below still happen.
						break;
					}

					if (message.OperationType == TimeClockOperationType.Switch)
					{
						// The entry being left must be known locally and have a server id.
						// Otherwise the message is skipped without logging and stays pending for a
						// later run.
						timeEntryToSwitchFrom = entries.FirstOrDefault(x => x.EntryGUID == message.TimeEntryGuidToSwitchFrom);
						await SetTimeEntryIdForCurrentOfflineEntryToOperate(timeEntryToSwitchFrom, timeClockQueuedMessages);
						if (timeEntryToSwitchFrom == null || timeEntryToSwitchFrom.TimeEntryId.GetValueOrDefault() == GlobalAppConstants.DefaultNoIdValue)
						{
							continue;
						}
					}
					else if (message.OperationType == TimeClockOperationType.ClockOut)
					{
						// A ClockOut needs the server id from the already Sent ClockIn of the same
						// GUID.
						await SetTimeEntryIdForCurrentOfflineEntryToOperate(entry, timeClockQueuedMessages);
					}

					OperationResult? result = await HandleClockOperation(entry, message.OperationType, timeEntryToSwitchFrom);
					// Valid only when the error list exists and is empty.
					bool isValid = result.ValidationErrorList != null && !result.ValidationErrorList.Any();
					receivedRemoteData = true;

					if (isValid)
					{
						message.Status = QueueMessageStatus.Sent;
						if (result.ItemId != GlobalAppConstants.DefaultNoIdValue)
						{
							// Recorded so that later messages for the same GUID, in this run or a
							// later one, can resolve the server id.
							message.TimeEntryId = result.ItemId;
						}
					}
					else
					{
						// Dead messages are never selected again; they are only pruned after seven
						// days.
						message.Status = QueueMessageStatus.Dead;
						validationErrorCode = result.ValidationErrorList.First().ToString();
					}
				}
				catch (CustomHttpException chex)
				{
					_analyticsService.LogException(chex);
					// Makes up to three more attempts. A null result means all of them failed.
					OperationResult? retryResult = await RetryMessage(entry, message, timeEntryToSwitchFrom);
					if (retryResult == null)
					{
						// Leaves this message and the remaining ones unchanged so they can be
						// replayed on a later call.
						break;
					}

					if (retryResult.ValidationErrorList != null && retryResult.ValidationErrorList.Any())
					{
						message.Status = QueueMessageStatus.Dead;
						validationErrorCode = retryResult.ValidationErrorList.First().ToString();
					}
					else
					{
						message.Status = QueueMessageStatus.Sent;
						if (retryResult.ItemId != GlobalAppConstants.DefaultNoIdValue)
						{
							message.TimeEntryId = retryResult.ItemId;
						}
					}
				}

				// One event per message that reaches this point. Skipped messages and a loop ended
				// by break log nothing for the unprocessed messages.
				Dictionary<string, string> eventDictionary = new Dictionary<string, string>
				{
					{ "UserId", entry.UserId?.ToString() },
					{ "OperationType", message.OperationType.ToString() },
					{ "TimeEntryId", message.TimeEntryId.ToString() },
					{ "MessageStatus", message.Status.ToString() },
					{ "ValidationErrorCode", validationErrorCode },
					{ "StartTime", entry.StartTime.HasValue ? entry.StartTime.Value.ToString() : string.Empty },
					{ "EndTime", entry.EndTime.HasValue ? entry.EndTime.Value.ToString() : string.Empty },
					{ "Retries", message.Retries.ToString() }
				};
				_analyticsService.LogEvent("TimeClockQueueMessageProcessed", eventDictionary);
			}

			// Remove messages sent or dead (marked for removal after 7 days)
			DateTime currentDate = DateTime.Now;
			// Cutoff one week before now. Sent and Dead messages created before it are dropped.
			currentDate = currentDate.AddDays(-7);
			// Pending and Failed messages are kept regardless of age.
			timeClockQueuedMessages = timeClockQueuedMessages.Where(x =>
				x.DateCreated >= currentDate || x.Status == QueueMessageStatus.Failed ||
				x.Status == QueueMessageStatus.Pending).ToList();
			await _dataStorageServices.Save(TimeClockRepositoryConstants.TimeClockQueueMessagesDocumentId, "TimeClockQueueMessages", timeClockQueuedMessages);

			// Remove per the new queue message list
			entries = entries.Where(c => timeClockQueuedMessages.Any(x => x.EntryGUID == c.EntryGUID || x.TimeEntryGuidToSwitchFrom == c.EntryGUID)).ToList();
			await _dataStorageServices.Save(TimeClockRepositoryConstants.OfflineTimeClockEntriesDocumentId, "OfflineTimeClockDayEntries", entries);

			await UpdateTimeClockDataAndEntries(); // To refresh the UI, in case of page switch (to dashboard/time-entries page)
			return receivedRemoteData;
		}

		/// <summary>
		/// Runs both public reads with the service call allowed and discards the results; their
		/// effect is on the stored documents. The range runs from 30 days before today's midnight
		/// up to today's midnight, with an empty employee list.
		/// </summary>
		private async Task UpdateTimeClockDataAndEntries()
		{
			await GetTimeClockData();
			DateTime today = DateTime.Today;

			DateTime endDate = new DateTime(today.Year, today.Month, today.Day, 0, 0, 0, DateTimeKind.Unspecified);
			DateTime startDate = endDate.Subtract(TimeSpan.FromDays(30)); // Show 30 days worth of entries!

			// Get entries for last 30 days
			await GetTimeClockDayEntries(startDate, endDate, []);
		}

		/// <summary>
		/// A document with no content yields an empty list instead of a deserialization attempt.
		/// </summary>
		private async Task<List<T>> RetrieveDeserializedList<T>(DocumentBase documentBase)
		{
			DocumentBase serializedDocument = await _dataStorageServices.Retrieve(documentBase);
			return string.IsNullOrEmpty(serializedDocument.RawContent) ? [] : DeserializeRawContent<List<T>>(serializedDocument.RawContent);
		}

		/// <summary>
		/// Leaves the entry alone when it is null or already holds a real id. Otherwise it copies
		/// TimeEntryId from the first Sent message with the same GUID, which may itself still be
		/// the placeholder.
		/// </summary>
		private async Task SetTimeEntryIdForCurrentOfflineEntryToOperate(TimeClockEntry? entryToOperate, List<TimeClockQueueMessage> timeClockQueueMessages = null)
		{
			if (entryToOperate == null || (entryToOperate.TimeEntryId.HasValue && entryToOperate.TimeEntryId.Value != GlobalAppConstants.DefaultNoIdValue))
			{
				return;
			}

			if (timeClockQueueMessages == null)
			{
				timeClockQueueMessages = await GetSavedTimeClockQueuedMessages();
			}

			timeClockQueueMessages = timeClockQueueMessages.Where(x => x.Status == QueueMessageStatus.Sent).ToList();
			TimeClockQueueMessage? processedMessage = timeClockQueueMessages.FirstOrDefault(x => x.EntryGUID == entryToOperate.EntryGUID);
			if (processedMessage != null)
			{
				entryToOperate.TimeEntryId = processedMessage.TimeEntryId;
			}
		}

		/// <summary>
		/// CurrentEntry is always overwritten, with null after a clock-out. The day and week totals
		/// change only for ClockOut and Switch.
		/// </summary>
		private async Task UpdateOfflineTimeClockData(TimeClockOperationType operationType, TimeClockEntry? currentEntry,
			long existingLoggedTimeForTheDay = 0, long existingLoggedTimeForTheWeek = 0, int durationToExtendLoggedHours = 0)
		{
			TimeClockData timeClockData = await GetTimeClockData(true);
			timeClockData.CurrentEntry = currentEntry;
			if (operationType == TimeClockOperationType.ClockOut || operationType == TimeClockOperationType.Switch)
			{
				// Update the logged time for day and week accordingly
				timeClockData.LoggedTimeForTheDay = CalculateLoggedTime(existingLoggedTimeForTheDay, durationToExtendLoggedHours, DurationPeriod.Day);
				timeClockData.LoggedTimeForTheWeek = CalculateLoggedTime(existingLoggedTimeForTheWeek, durationToExtendLoggedHours, DurationPeriod.Week);
			}

			await _dataStorageServices.Save(TimeClockRepositoryConstants.TimeClockDataDocumentId, "TimeClockData", timeClockData);
		}

		/// <summary>
		/// Adds the extension to the total. If the sum exceeds the period, the whole span is
		/// subtracted from itself. Example for Day: 86,400,000 ms is exactly one day and is kept,
		/// but 90,000,000 ms (25 h) is above one day and drops to about zero rather than 3,600,000.
		/// </summary>
		private static long CalculateLoggedTime(long loggedTime, int timeToExtend, DurationPeriod durationPeriod)
		{
			long totalLoggedTimeMilliseconds = loggedTime + timeToExtend;
			TimeSpan existingLoggedTime = TimeSpan.FromMilliseconds(totalLoggedTimeMilliseconds);
			// Any other period is treated as one day.
			int timePeriodInDays = durationPeriod switch
			{
				DurationPeriod.Day => 1,
				DurationPeriod.Week => 7,
				_ => 1
			};

			if (existingLoggedTime.TotalDays > timePeriodInDays)
			{
				// Reset once the period is exceeded
				existingLoggedTime -= TimeSpan.FromDays(existingLoggedTime.TotalDays);
			}

			return (long)existingLoggedTime.TotalMilliseconds;
		}

		/// <summary>
		/// The order matters: times are stamped first so both the display update and the offline
		/// copy see them. The offline entries list is touched only when isSyncRequired, which
		/// callers set from isOffline.
		/// </summary>
		private async Task UpdateTimeEntriesForSyncAndDisplay(TimeClockEntry currentEntryToOperate, TimeClockOperationType operationType, bool isSyncRequired)
		{
			TimeClockData? timeClockData = await GetTimeClockData(true);
			AdjustTimeClockEntryDateTimeDetailsForOffline(operationType, currentEntryToOperate, timeClockData.ActualGMTOffSetMilliSeconds);
			await UpdateLocalTimeClockDayEntries(currentEntryToOperate, operationType, timeClockData.ActualGMTOffSetMilliSeconds);
			if (isSyncRequired)
			{
				await UpdateSavedOfflineTimeClockEntries(currentEntryToOperate);
			}
		}

		/// <summary>
		/// Stamps the current UTC time on the caller's entry. ClockOut and CompleteEntry set the
		/// end and the logged time. ClockIn sets the start and EntryDate. Switch and other types
		/// change nothing.
		/// </summary>
		private void AdjustTimeClockEntryDateTimeDetailsForOffline(TimeClockOperationType operationType, TimeClockEntry entryToOperate, long actualGMTOffSetMilliSeconds)
		{
			DateTime currentUtcTime = DateTime.UtcNow;
			if (operationType == TimeClockOperationType.ClockOut || operationType == TimeClockOperationType.CompleteEntry)
			{
				// Null when StartTimeUtc is missing.
				entryToOperate.LoggedTime = (currentUtcTime - entryToOperate.StartTimeUtc)?.TotalMilliseconds.ToInt();
				entryToOperate.AreHoursCalculated = true;
				entryToOperate.EndTime = currentUtcTime;
			}
			else if (operationType == TimeClockOperationType.ClockIn)
			{
				entryToOperate.StartTime = currentUtcTime;

				// We store the actual offline time in case of subsequent processing
				entryToOperate.StartTimeUtc = currentUtcTime;
				// EntryDate is UTC plus the offset. Example: with a +3,600,000 ms offset, a
				// clock-in at 23:30 UTC dates the entry to 00:30 on the next day.
				entryToOperate.EntryDate = currentUtcTime.AddMilliseconds(actualGMTOffSetMilliSeconds);
			}
		}

		/// <summary>
		/// One unsent message per entry is merged rather than duplicated. Example: an offline
		/// ClockIn queues ClockIn as Pending; an offline clock-out before sync turns it into
		/// CompleteEntry and adds nothing. The whole queue is saved and the stored type is
		/// returned.
		/// </summary>
		private async Task<TimeClockOperationType> UpdateTimeClockMessageQueue(TimeClockOperationType operationType, 
			Guid entryGuid, Guid timeEntryToSwitchToGuid)
		{
			List<TimeClockQueueMessage> timeClockQueueMessages = await GetSavedTimeClockQueuedMessages();
			TimeClockQueueMessage? entryQueueMessage = timeClockQueueMessages.FirstOrDefault(c => c.EntryGUID == entryGuid &&
				c.Status != QueueMessageStatus.Sent);

			// Any operation except Switch, including a repeated ClockIn, converts an unsent
			// ClockIn for the same GUID.
			if (entryQueueMessage != null && entryQueueMessage.OperationType == TimeClockOperationType.ClockIn &&
				operationType != TimeClockOperationType.Switch)
			{
				// We shall assume that the user has opted to clock-out of a recently created entry
				// Update the operation's type to reflect this
				entryQueueMessage.OperationType = TimeClockOperationType.CompleteEntry;
			}
			else
			{
				// Queue the request for when the user is back online
				entryQueueMessage = new TimeClockQueueMessage
				{
					OperationType = operationType,
					EntryGUID = operationType == TimeClockOperationType.Switch ? timeEntryToSwitchToGuid : entryGuid,
					Status = QueueMessageStatus.Pending,
					DateCreated = DateTime.UtcNow,
					TimeEntryGuidToSwitchFrom = operationType == TimeClockOperationType.Switch ? entryGuid : Guid.Empty,
					TimeEntryId = GlobalAppConstants.DefaultNoIdValue
				};

				// For Switch, EntryGUID is the target and TimeEntryGuidToSwitchFrom is the entry
				// being left. IsTimeEntrySynced and ProcessQueueMessages read the GUIDs that way.
				timeClockQueueMessages.Add(entryQueueMessage);
			}

			await _dataStorageServices.Save(TimeClockRepositoryConstants.TimeClockQueueMessagesDocumentId, "TimeClockQueueMessages", timeClockQueueMessages);
			return entryQueueMessage.OperationType;
		}

		/// <summary>
		/// For a known GUID, only the clock-out fields are copied onto the stored copy, and its
		/// start fields stay as first saved. An unknown GUID adds the caller's object.
		/// </summary>
		private async Task UpdateSavedOfflineTimeClockEntries(TimeClockEntry entry)
		{
			List<TimeClockEntry> entries = await GetSavedOfflineTimeClockEntries();
			TimeClockEntry existingEntry = entries.FirstOrDefault(c => c.EntryGUID == entry.EntryGUID);
			if (existingEntry != null)
			{
				existingEntry.LoggedTime = entry.LoggedTime;
				existingEntry.AreHoursCalculated = entry.AreHoursCalculated;
				existingEntry.EndTime = entry.EndTime;
				existingEntry.Note = entry.Note;
				existingEntry.ClockOutPosition = entry.ClockOutPosition;
				existingEntry.ClockOutGpsAccuracyRadius = entry.ClockOutGpsAccuracyRadius;
			}
			else
			{
				entries.Add(entry);
			}

			await _dataStorageServices.Save(TimeClockRepositoryConstants.OfflineTimeClockEntriesDocumentId, "OfflineTimeClockDayEntries", entries);
			await Task.CompletedTask;
		}

		/// <summary>
		/// Updates the displayed day lists. A clock-in adds a row. A clock-out on the same local
		/// date updates the matching row, or adds one if none matches. A clock-out across dates
		/// removes the open row and adds one row per calendar day. Callers never pass Switch.
		/// </summary>
		private async Task UpdateLocalTimeClockDayEntries(TimeClockEntry entry, TimeClockOperationType operationType, long gmtOffSetMilliSeconds)
		{
			TimeClockDayEntries allDayEntries = await GetLocalTimeClockDayEntries();
			if (allDayEntries == null)
			{
				allDayEntries = new TimeClockDayEntries();
				allDayEntries.EntryDayList = [];
			}
			else
			{
				// Newest day first, which the Insert(0, ...) in AddNewTimeClockDayEntry relies on. The
				// document as first initialized holds no day list yet.
				allDayEntries.EntryDayList = allDayEntries.EntryDayList?.OrderByDescending(x => x.EntryDate).ToList() ?? [];
			}

			// Works on a clone so the local display times do not leak into the caller's entry,
			// which still holds UTC times for sync.
			TimeClockEntry entryToDisplay = entry.Clone();

			if (entryToDisplay.EntryDate == null || entryToDisplay.StartTime == null || entryToDisplay.StartTimeUtc == null)
			{
				// Returns without saving, leaving the stored day entries unchanged.
				return;
			}

			await SetTimeEntryIdForCurrentOfflineEntryToOperate(entryToDisplay);
			// Local start equals UTC plus the offset. Example: with -18,000,000 ms, 14:00 UTC
			// shows as 09:00.
			entryToDisplay.StartTime = entryToDisplay.StartTimeUtc.Value.AddMilliseconds(gmtOffSetMilliSeconds);
			// The day is found by local EntryDate and is used only by the clock-out branch.
			TimeClockDayEntry? dayEntry = allDayEntries.EntryDayList.FirstOrDefault(c => c.EntryDate.Date.Equals(entryToDisplay.EntryDate.Value.Date));

			// Other operations required varies
			if (operationType == TimeClockOperationType.ClockIn)
			{
				AddNewTimeClockDayEntry(allDayEntries, entryToDisplay);
			}
			else if (operationType == TimeClockOperationType.ClockOut || operationType == TimeClockOperationType.CompleteEntry)
			{
				if (entryToDisplay.EndTime != null)
				{
					DateTime entryToDisplayEndTime = entryToDisplay.EndTime.Value.AddMilliseconds(gmtOffSetMilliSeconds);

					// Make sure we update the right time entry
					TimeClockEntry? timeEntryToUpdate = dayEntry?.EntryList?.FirstOrDefault(c =>
						(c.EntryGUID == entry.EntryGUID && c.EntryGUID != Guid.Empty) || (c.TimeEntryId != null && c.TimeEntryId != GlobalAppConstants.DefaultNoIdValue && c.TimeEntryId == entryToDisplay.TimeEntryId));

					// Handle the unique condition when the time-entry gets clocked-out on a different day than clocked-in!
					bool isClockOutOnDifferentDate = IsTimeEntryClockOutOnDifferentDate(entryToDisplay.StartTimeUtc, entryToDisplay.EndTime, gmtOffSetMilliSeconds);
					// A row matches by the same non-empty GUID or by the same real server id, so
					// rows created online can be updated too.
					if (!isClockOutOnDifferentDate)
					{
						// No adjustment required
						entryToDisplay.EndTime = entryToDisplayEndTime;
						if (timeEntryToUpdate != null)
						{
							// This is un-synchronized data using a guid for reference as none synced at this time!
							// Update existing time-entry record per the guid and time-entry-ids
							timeEntryToUpdate.StartTime = entryToDisplay.StartTime;
							timeEntryToUpdate.Note = entryToDisplay.Note;
							timeEntryToUpdate.ClockOutGpsAccuracyRadius = entryToDisplay.ClockOutGpsAccuracyRadius;
							timeEntryToUpdate.ClockOutPosition = entryToDisplay.ClockOutPosition;
							timeEntryToUpdate.EndTime = entryToDisplay.EndTime;
							timeEntryToUpdate.AreHoursCalculated = true;
							// Start and end are shifted by the same offset, so this equals the UTC
							// duration.
							timeEntryToUpdate.LoggedTime = (timeEntryToUpdate.EndTime - timeEntryToUpdate.StartTime).Value.TotalMilliseconds.ToInt();
							timeEntryToUpdate.EntryGUID = entryToDisplay.EntryGUID;
						}
						else
						{
							// No matching open row exists locally, so the completed entry is added
							// as a new row.
							AddNewTimeClockDayEntry(allDayEntries, entryToDisplay);
						}
					}
					else
					{
						// Get rid of the now recovered incomplete entry
						dayEntry?.EntryList?.Remove(timeEntryToUpdate);

						// Adjust entries based on date ranges
						List<KeyValuePair<DateTime, DateTime>> dateRanges = SplitRangeIntoDistinctCalendarDateRanges(entryToDisplay.StartTime.Value, entryToDisplayEndTime);

						// Update view per day entries
						CreateEntriesFromDateRanges(dateRanges, allDayEntries, entryToDisplay, gmtOffSetMilliSeconds);
					}
				}
			}

			// The whole day-entries document is saved under the key that GetTimeClockDayEntries
			// reads.
			await _dataStorageServices.Save(TimeClockRepositoryConstants.TimeClockEntriesDocumentId, "TimeClockDayEntries", allDayEntries);
		}

		/// <summary>
		/// Both values must be non-null; the callers check them first. Example: with a +7,200,000
		/// ms offset, 21:30 to 22:30 UTC becomes 23:30 to 00:30 local, so the result is true.
		/// </summary>
		private bool IsTimeEntryClockOutOnDifferentDate(DateTime? startTimeUtc, DateTime? endTimeUtc, long actualGmtOffsetMilliseconds)
		{
			DateTime startTime = startTimeUtc.Value.AddMilliseconds(actualGmtOffsetMilliseconds);
			DateTime endTime = endTimeUtc.Value.AddMilliseconds(actualGmtOffsetMilliseconds);
			DateTime startDate = startTime.Date;
			DateTime endDate = endTime.Date;

			bool isClockOutOnDifferentDate = startDate != endDate;
			return isClockOutOnDifferentDate;
		}

		/// <summary>
		/// A new day is inserted at the front, which is correct only when the list is newest-first.
		/// An entry added to an existing day does not change that day's TimeTotalInMilliseconds.
		/// </summary>
		private void AddNewTimeClockDayEntry(TimeClockDayEntries allEntries, TimeClockEntry entryToDisplay)
		{
			if (entryToDisplay.EntryDate == null)
			{
				return;
			}

			// Days are matched by calendar date only, ignoring the time of day.
			TimeClockDayEntry? dayEntry = allEntries.EntryDayList.FirstOrDefault(c => c.EntryDate.Date.Equals(entryToDisplay.EntryDate.Value.Date));
			// Create due to no entry or existing day list
			if (dayEntry == null)
			{
				TimeClockDayEntry newDayEntry = new TimeClockDayEntry
				{
					EntryDate = entryToDisplay.EntryDate.Value.Date,
					TimeTotalInMilliseconds = entryToDisplay.LoggedTime ?? 0,
					EntryList = [entryToDisplay]
				};

				allEntries.EntryDayList.Insert(0, newDayEntry);
			}
			else
			{
				// A stored day may come back without a list.
				dayEntry.EntryList ??= [];
				dayEntry.EntryList.Insert(0, entryToDisplay);
			}
		}

		/// <summary>
		/// Each range becomes a clone with local start and end, a UTC start and a logged time, and
		/// is added to its own day.
		/// </summary>
		private void CreateEntriesFromDateRanges(List<KeyValuePair<DateTime, DateTime>> dateRanges, TimeClockDayEntries allEntries,
			TimeClockEntry lastEntry, long actualGmtOffsetMilliseconds)
		{
			foreach (KeyValuePair<DateTime, DateTime> keyValuePair in dateRanges)
			{
				TimeClockEntry currentDayEntry = lastEntry.Clone();

				// Set the correct time-entry
				currentDayEntry.StartTime = keyValuePair.Key;
				// Turns the local start back into UTC by subtracting the offset applied earlier.
				currentDayEntry.StartTimeUtc = currentDayEntry.StartTime.Value.AddMilliseconds(-actualGmtOffsetMilliseconds);
				currentDayEntry.EntryDate = keyValuePair.Key.Date;
				currentDayEntry.EndTime = keyValuePair.Value;
				currentDayEntry.LoggedTime = (currentDayEntry.EndTime - currentDayEntry.StartTime).Value.TotalMilliseconds.ToInt();
				currentDayEntry.AreHoursCalculated = true;
				// Ranges run from earliest to latest, so an earlier split day can be inserted
				// ahead of newer days; the sort below restores newest-first order.
				AddNewTimeClockDayEntry(allEntries, currentDayEntry);
			}

			// Order the day entries for later display
			allEntries.EntryDayList = allEntries.EntryDayList.OrderByDescending(c => c.EntryDate).ToList();
		}

		/// <summary>
		/// Splits a local time span into one pair per calendar day it touches. Example: 08:00 on
		/// day one to 10:00 on day three gives three ranges. The first starts at 08:00, the middle
		/// one covers 00:00 to 23:59:59.999, and the last ends at 10:00.
		/// </summary>
		private List<KeyValuePair<DateTime, DateTime>> SplitRangeIntoDistinctCalendarDateRanges(DateTime startDate, DateTime endDate)
		{
			List<KeyValuePair<DateTime, DateTime>> keyValuePairs = null;
			KeyValuePair<DateTime, DateTime> keyValuePair;

			DateTime startRange = DateTime.MinValue;
			DateTime endRange = DateTime.MinValue;

			int dayDifference = -1;
			keyValuePairs = [];

			// Split out date ranges in case it spans more than one entry for any given day!!!
			TimeSpan startToEndDateTimeSpan = endDate.Subtract(startDate);
			dayDifference = startToEndDateTimeSpan.Days;
			// An end before the start gives an empty list.
			if (dayDifference >= 0)
			{
				// Ranges are inclusive, so there will be dayDifference + 1 entries to split things up!
				// Increment to include the last element unless time doesn't warrant it (see below)!
				if (startDate.TimeOfDay.TotalMilliseconds > endDate.TimeOfDay.TotalMilliseconds)
				{
					// Example: 22:00 to 02:00 the next day spans 4 hours, so Days is 0. The start
					// time-of-day is later than the end, so this bumps it to 1, giving 22:00 to
					// 23:59:59.999 and 00:00 to 02:00.
					dayDifference++;
				}

				for (int i = 0; i <= dayDifference; i++)
				{
					// Start range
					if (i == 0)
					{
						startRange = startDate;
					}
					else
					{
						// Days after the first start at midnight. The date is built from startDate
						// plus i days, with no DateTimeKind.
						startRange = new DateTime(startDate.Year, startDate.Month, startDate.Day, 0, 0, 0);
						startRange = startRange.AddDays(i);
					}

					// end range
					if (i == dayDifference)
					{
						endRange = endDate;
					}
					else
					{
						// Days before the last end at the final millisecond of their date.
						endRange = new DateTime(startDate.Year, startDate.Month, startDate.Day, 23, 59, 59, 999);
						endRange = endRange.AddDays(i);
					}

					keyValuePair = new KeyValuePair<DateTime, DateTime>(startRange, endRange);
					keyValuePairs.Add(keyValuePair);
				}
			}

			return keyValuePairs;
		}

		/// <summary>
		/// An entry keeps its GUID once assigned, so its clock-in, clock-out and queue messages all
		/// share it.
		/// </summary>
		private void SetBaseOfflineEntry(TimeClockEntry? entry)
		{
			if (entry != null && entry.EntryGUID == Guid.Empty)
			{
				entry.EntryGUID = Guid.NewGuid();
			}
		}

		/// <summary>
		/// Makes up to three attempts, each after a two-second pause. Each attempt increments
		/// message.Retries, which is saved with the queue. The first non-null result is returned
		/// and its ItemId is written to the message even when it is the placeholder. An exception
		/// or a null result uses up an attempt.
		/// </summary>
		private async Task<OperationResult> RetryMessage(TimeClockEntry entry, TimeClockQueueMessage message, 
			TimeClockEntry? timeEntryToSwitchFrom)
		{
			int retries = 0;
			while (retries < 3)
			{
				retries++;
				message.Retries++;

				// Give the server some grace time
				await Task.Delay(2000);

				try
				{
					OperationResult? operationSyncResult = await HandleClockOperation(entry, message.OperationType, timeEntryToSwitchFrom);
					if (operationSyncResult != null)
					{
						message.TimeEntryId = operationSyncResult.ItemId;
						return operationSyncResult;
					}
				}
				catch (CustomHttpException chex)
				{
					// We need the message sync'ed and eventually remove it from the list!
					_analyticsService.LogException(chex);
				}
			}

			return null;
		}

		/// <summary>
		/// Passes true as the final argument on every replayed call. For Switch, the entry being
		/// left goes first and the target second. Unknown types give null.
		/// </summary>
		private async Task<OperationResult> HandleClockOperation(TimeClockEntry currentEntryToProcess,
			TimeClockOperationType timeClockOperation, TimeClockEntry? entryToSwitchFrom = null)
		{
			OperationResult? response = timeClockOperation switch
			{
				TimeClockOperationType.ClockIn => await _timeClockService.ClockIn(currentEntryToProcess, true),
				TimeClockOperationType.ClockOut => await _timeClockService.ClockOut(currentEntryToProcess, true),
				TimeClockOperationType.CompleteEntry =>
					await _timeClockService.UpdateTimeClockEntry(currentEntryToProcess, string.Empty, false, true),
				// Switch
				TimeClockOperationType.Switch => await _timeClockService.SwitchTimeEntry(entryToSwitchFrom, currentEntryToProcess, true),
				_ => null
			};

			return response;
		}

		/// <summary>
		/// This and the four fetchers below return the service's raw string, or an empty string
		/// when the IsNull extension flags the result. They serve as the retrieval delegates built
		/// by the public reads.
		/// </summary>
		private async Task<string> GetTimeClockDataInternal()
		{
			string timeClockData = await _timeClockService.GetTimeClockData();
			return timeClockData.IsNull() ? string.Empty : timeClockData;
		}

		private async Task<string> GetTimeClockDayEntriesInternal(DateTime startDate, DateTime endDate, List<int> employeeIdList)
		{
			string timeClockData = await _timeClockService.GetTimeClockDayEntries(startDate, endDate, employeeIdList);
			return timeClockData.IsNull() ? string.Empty : timeClockData;
		}

		private async Task<string> GetTimeEntryDetailsInternal(int timeEntryId)
		{
			string timeClockData = await _timeClockService.GetTimeClockEntryDetails(timeEntryId);
			return timeClockData.IsNull() ? string.Empty : timeClockData;
		}

		private async Task<string> GetTimeEntryHistoryInternal(int timeEntryId)
		{
			string timeClockData = await _timeClockService.GetTimeEntryChangeHistory(timeEntryId);
			return timeClockData.IsNull() ? string.Empty : timeClockData;
		}

		private async Task<string> GetTimeClockUsersInternal()
		{
			string timeClockData = await _timeClockService.GetActiveTimeClockUsers();
			return timeClockData.IsNull() ? string.Empty : timeClockData;
		}

		/// <summary>
		/// Sets no RetrievalTask, so the result comes from storage alone. The document is
		/// initialized before retrieval, and the deserialized result may be null, which
		/// UpdateLocalTimeClockDayEntries handles.
		/// </summary>
		private async Task<TimeClockDayEntries> GetLocalTimeClockDayEntries()
		{
			DocumentBase baseDocument = new DocumentBase
			{
				DocumentId = TimeClockRepositoryConstants.TimeClockEntriesDocumentId,
				DocumentKey = "TimeClockDayEntries"
			};
			_dataStorageServices.InitializeDocument<TimeClockDayEntries>(baseDocument.DocumentId, baseDocument.DocumentKey);

			DocumentBase timeClockDayEntriesDocument = await _dataStorageServices.Retrieve(baseDocument);

			TimeClockDayEntries dayEntries = DeserializeRawContent<TimeClockDayEntries>(timeClockDayEntriesDocument.RawContent);
			return dayEntries;
		}

		/// <summary>
		/// Sets no RetrievalTask either. An empty document gives an empty list.
		/// </summary>
		private async Task<List<TimeClockEntry>> GetSavedOfflineTimeClockEntries()
		{
			// Initialize the document base
			DocumentBase? offlineEntriesBaseDocument = new DocumentBase
			{
				DocumentId = TimeClockRepositoryConstants.OfflineTimeClockEntriesDocumentId,
				DocumentKey = "OfflineTimeClockDayEntries"
			};

			List<TimeClockEntry> offlineTimeClockDayEntries = await RetrieveDeserializedList<TimeClockEntry>(offlineEntriesBaseDocument);

			return offlineTimeClockDayEntries;
		}

		/// <summary>
		/// Public and read by most queue operations. Each call deserializes the queue again, so
		/// changes to a returned list persist only when it is saved.
		/// </summary>
		public async Task<List<TimeClockQueueMessage>> GetSavedTimeClockQueuedMessages()
		{
			DocumentBase? timeClockQueueMessagesBaseDocument = new DocumentBase
			{
				DocumentId = TimeClockRepositoryConstants.TimeClockQueueMessagesDocumentId,
				DocumentKey = "TimeClockQueueMessages"
			};

			List<TimeClockQueueMessage> timeClockQueueMessages = await RetrieveDeserializedList<TimeClockQueueMessage>(timeClockQueueMessagesBaseDocument);

			return timeClockQueueMessages;
		}
	}
}
