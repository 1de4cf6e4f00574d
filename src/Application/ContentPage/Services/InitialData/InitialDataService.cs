/*
 * Builds the content page's starting data from the request URI. Query parameters are parsed, and
 * the first sign-in or pre-registration flow they describe is picked. The backend client loads
 * that flow's settings, and each flow records which id identifies it in an ApplicationFlowInfo.
 * Backend error codes are turned into a display message, which is a localized sentence for
 * early-arrival cases and a mapped code otherwise.
 */
using zalsaRel.SignInApp.WebApi.Dto.Backend;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization;
using zalsaRel.SignInApp.WebApi.Dto.Constants;
using zalsaRel.SignInApp.WebApp.Application.Clients.Backend;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Services.InitialData.Query;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Application.Constants;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.Services.InitialData;

public class InitialDataService
{
	private readonly IBackendClient _client;
	/// <summary>
	/// Used only to format the two early-arrival messages in HandleComplexErrors.
	/// </summary>
	private readonly IStringLocalizer _stringLocalizer;
	public InitialDataService(IBackendClient client, IStringLocalizer stringLocalizer)
	{
		_client = client;
		_stringLocalizer = stringLocalizer;
	}

	/// <summary>
	/// Returns exactly one of data or error. Consumer always comes from the query parameters, so
	/// callers get it even on failure. flowInfo is returned whenever a flow matched, including when
	/// the backend reported an error.
	/// </summary>
	internal async Task<(InitializeAppDto? data, Consumer consumer, string? error, ApplicationFlowInfo? flowInfo)> GetInitialData(Uri uri)
	{
		var queryParams = QueryParams.FromUri(uri);
		var (result, flowInfo)= await GetInitialSettings(queryParams);
		if (result == null)
		{
			// Reached when no flow flag matched, which also leaves flowInfo null, or when the
			// backend call produced null.
			return (null, queryParams.Consumer, "displaymessages_UnknownError", flowInfo);
		}

		// Must run before the generic ErrorCode mapping below, because these results also carry an
		// ErrorCode. Swapping the order would replace the formatted start-time message with the
		// plain mapped one.
		var errorMessage = HandleComplexErrors(result);
		if (!string.IsNullOrWhiteSpace(errorMessage))
		{
			return (null, queryParams.Consumer, errorMessage, flowInfo);
		}

		return result.ErrorCode.HasValue
			? (null, queryParams.Consumer, DisplayErrors.FromBff(result.ErrorCode.Value), flowInfo)
			: (result, queryParams.Consumer, null, flowInfo);
	}

	private async Task<(InitializeAppDto? result, ApplicationFlowInfo? appflow)> GetInitialSettings(QueryParams queryParams)
	{
		// Checks run in this fixed order, so if several flags are set the earliest one wins.
		if (queryParams.IsRegularSignIn)
		{
			return await InitializeRegularSignIn(queryParams.ToRegularSignInParams());
		}

		if (queryParams.IsPreRegistration)
		{
			return await InitializePreRegistration(queryParams.ToPreRegistrationParams());
		}

		if (queryParams.IsTouchlessSignIn)
		{
			return await InitializeTouchlessSignIn(queryParams.ToTouchlessSignInParams());
		}

		if (queryParams.IsEmployeeSignIn)
		{
			return await InitializeEmployeeSignIn(queryParams.ToEmployeeSignInParams());
		}

		if (queryParams.IsEmployeeSignOut)
		{
			return await InitializeEmployeeSignOut(queryParams.ToEmployeeSignOutParams());
		}

		if (queryParams.IsEmployeePreRegistration)
		{
			return await InitializeEmployeePreRegistration(queryParams.ToEmployeePreRegistrationParams());
		}

		// No recognised flow: both values are null, which GetInitialData reports as an unknown
		// error.
		return (default, default);
	}

	/// <summary>
	/// Each flow uses a different id as TokenId: the device id here, the guest id for
	/// pre-registration and touchless sign-in, the sign-in session id for employee sign-in and
	/// sign-out, and the visitor id for employee pre-registration.
	/// </summary>
	private async Task<(InitializeAppDto result, ApplicationFlowInfo? flowInfo)> InitializeRegularSignIn(RegularSignInParams queryParams)
	{
		var data = await _client.GetRegularSignInInitialSettingsAsync(queryParams.CustomerId, queryParams.DeviceId, queryParams.Totp);				
		var appflow = new ApplicationFlowInfo
		{
			TokenId = queryParams.DeviceId,
			FlowType = FlowType.RegularSignInFlow
		};
		return (data, appflow);
	}

	private async Task<(InitializeAppDto result, ApplicationFlowInfo? flowInfo)> InitializePreRegistration(PreRegistrationParams queryParams)
		{
		var data = await _client.GetPreRegistrationInitialSettingsAsync(queryParams.CustomerId, queryParams.GuestId); 
		var appflow = new ApplicationFlowInfo
		{
			TokenId = queryParams.GuestId,
			FlowType = FlowType.PreRegistration
		};
		return (data, appflow);
	}

	private async Task<(InitializeAppDto result, ApplicationFlowInfo? flowInfo)> InitializeTouchlessSignIn(TouchlessSignInParams queryParams)
	{
		var data = await _client.GetTouchlessSignInInitialSettingsAsync(queryParams.CustomerId, queryParams.GuestId);
		var appflow = new ApplicationFlowInfo
				{
			TokenId = queryParams.GuestId,
			FlowType = FlowType.TouchlessSignIn
		};
		return (data, appflow);
	}

	private async Task<(InitializeAppDto result, ApplicationFlowInfo? flowInfo)> InitializeEmployeeSignIn(EmployeeSignInParams queryParams)
	{
		var data = await _client.GetEmployeeSigninSettingsAsync(queryParams.CustomerId, queryParams.SignInSessionId, queryParams.Totp);
		var appflow = new ApplicationFlowInfo
		{
			TokenId = queryParams.SignInSessionId,
			FlowType = FlowType.EmployeeSignIn
		};
		return (data, appflow);
	}

	private async Task<(InitializeAppDto result, ApplicationFlowInfo? flowInfo)> InitializeEmployeeSignOut(EmployeeSignOutParams queryParams)
	{
		var data = await _client.GetEmployeeSignOutSettingsAsync(queryParams.CustomerId, queryParams.SignInSessionId, queryParams.Totp);

		var appflow = new ApplicationFlowInfo
		{
			TokenId = queryParams.SignInSessionId,
			FlowType = FlowType.EmployeeSignOut
		};
		return (data, appflow);
	}

	private async Task<(InitializeAppDto result, ApplicationFlowInfo? flowInfo)> InitializeEmployeePreRegistration(EmployeePreRegistrationParams queryParams)
	{
		var data = await _client.GetEmployeePreRegistrationSettingsAsync(queryParams.CustomerId, queryParams.SiteId, queryParams.VisitorId);
		var appflow = new ApplicationFlowInfo
		{
			TokenId = queryParams.VisitorId,
			FlowType = FlowType.VisitorPreRegistration
		};
		return (data, appflow);
	}	

	/// <summary>
	/// Returns null unless the code is SignInStartFromUtcTooEarlyOrLate with non-empty metadata.
	/// For that case it returns either a localized sentence or the fallback
	/// SignInDeviceWrongStartTime message.
	/// </summary>
	private string? HandleComplexErrors(InitializeAppDto data)
	{
		if (data.ErrorCode == OperationErrorCode.SignInStartFromUtcTooEarlyOrLate
		    && data.ErrorMetadata is not null
		    && data.ErrorMetadata.Any())
		{
			DateTime? eventStartsLocal = null;
			if (data.ErrorMetadata.TryGetValue("SignInStartFromUtc", out var eventStartsString))
			{
				// Parse uses the current culture and throws on malformed text rather than falling
				// back. ToLocalTime converts to the browser's zone, so the value shown to the
				// guest is local time.
				eventStartsLocal = DateTime.Parse(eventStartsString!).ToLocalTime();
			}

			// The start time key was absent, so there is no time to show and the generic
			// wrong-start-time message is used.
			if (!eventStartsLocal.HasValue)
			{
				return DisplayErrors.FromBff(OperationErrorCode.SignInDeviceWrongStartTime);
			}

			// A missing ErrorMessageId becomes null, which falls to the default branch.
			var errorMessageId = data.ErrorMetadata.TryGetValue("ErrorMessageId", out var idString) ? idString : null;

			switch (errorMessageId)
			{
				case "event_guest_arrived_too_early_message":
					// The localized template gets {0} as the culture's short time ("t") and {1} as
					// its short date ("d"). For example, 14:30 on the 5th of March fills both
					// placeholders with those two parts.
					return string.Format(_stringLocalizer[errorMessageId], eventStartsLocal.Value.ToString("t"), eventStartsLocal.Value.ToString("d"));
				case "event_guest_arrived_early_message":
					// "dd MMM" gives the day and abbreviated month with no year, such as "05 Mar".
					// The time is again the culture's short form.
					return string.Format(_stringLocalizer[errorMessageId], eventStartsLocal.Value.ToString("t"), eventStartsLocal.Value.ToString("dd MMM"));
				default:
					return DisplayErrors.FromBff(OperationErrorCode.SignInDeviceWrongStartTime);
			}
		}

		// Any other error code, or empty or null metadata, lets GetInitialData fall through to the
		// plain code mapping.
		return null;
			}
}
