/*
 * Loads the flow's initial data from the page URI, initializes the state with it and moves to the
 * first screen. It then maps each flow state to the ContentPageScreen the page renders.
 * ContentPageBase calls Load once and ChangeScreen on each screen change. Failures end up as a
 * label id in ErrorMessageId, not as exceptions.
 */
using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApi.Dto.Constants;
using zalsaRel.SignInApp.WebApp.Application;
using zalsaRel.SignInApp.WebApp.Application.Clients.Backend;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Services.InitialData;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;

namespace zalsaRel.SignInApp.WebApp.Pages;

/// <summary>
/// Backs the content page: loads the initial data, starts the flow and maps the flow's states to
/// the screen to show.
/// </summary>
public class ContentPageViewModel
{
    /// <summary>
    /// The event is static, so code can change the layout width without holding this instance.
    /// Subscribers must unsubscribe, as ContentPageBase does on dispose.
    /// </summary>
    public static event Action<int> OnLayoutMaxWidthChanged;

    private readonly InitialDataService _initialDataService;
    private readonly IContentPageState _state;
    private readonly IBackendClient _client;

    public string ErrorMessageId { get; set; }
    public bool IsLoaded { get; set; }
    public bool IsLoading { get; set; }
    public ContentPageScreen CurrentScreen { get; set; }

    public ContentPageViewModel(InitialDataService initialDataService, IContentPageState state, IBackendClient client)
    {
        _initialDataService = initialDataService;
        _state = state;
        _client = client;
    }

    public static void ChangeLayoutMaxWidth(int maxWidth)
    {
        OnLayoutMaxWidthChanged?.Invoke(maxWidth);
    }

    public async Task Load(Uri uri)
    {
        try
        {
            var (data, consumer, error, flowInfo) = await _initialDataService.GetInitialData(uri);
            // On a load error the state stays uninitialized and no screen is chosen, so
            // CurrentScreen keeps its default, QrCode.
            if (error != null)
            {
                ErrorMessageId = error;
                return;
            }

            _state.Initialize(data, consumer, flowInfo);

            // Only the regular sign-in flow reports the scan. The call reads SiteConfiguration, so
            // it must follow Initialize.
            if (flowInfo.FlowType == FlowType.RegularSignInFlow)
            {
                await _client.ScanQrCodeAsync(_state.SiteConfiguration.CustomerId, _state.SiteConfiguration.SiteId, _state.DeviceId);
            }

            // A single Next trigger reaches the first screen, which ChangeScreen then maps.
            _state.ChangeState(TriggerType.Next);
            ChangeScreen(_state.CurrentState);
        }
        catch (Exception ex)
        {
            // A failure in loading, initializing, the scan call or the first move shows the
            // generic unknown-error label.
            DebugConsole.WriteError(ex);
            ErrorMessageId = "displaymessages_UnknownError";
        }
        finally
        {
            // Set on success and on every failure, so the page stops waiting either way.
            IsLoaded = true;
        }
    }

    public void ChangeScreen(ModelStates state)
    {
        CurrentScreen = ToScreen(state);
    }

    /// <summary>
    /// Several flow states share one screen; for example, PhotoTaking and ChangePicture both give
    /// PictureTaking. Any state not listed gives QrCode.
    /// </summary>
    public static ContentPageScreen ToScreen(ModelStates state) => state switch
    {
        ModelStates.WelcomeMessage => ContentPageScreen.Greetings,
        ModelStates.ReturningVisitorDetails => ContentPageScreen.VisitorSearch,
        ModelStates.LookupPhoto or ModelStates.ReturningVisitorInformation => ContentPageScreen.ReturningMeetingDetails,
        ModelStates.VisitorTypeSelection or ModelStates.ModeSelection or ModelStates.ReturningVisitorRoleSelection
            or ModelStates.ChangeVisitorType => ContentPageScreen.VisitorTypeSelection,
        ModelStates.VisitorDetails or ModelStates.VisitorInfo or ModelStates.ChangeVisitorDetails => ContentPageScreen.VisitorDetails,
        ModelStates.VisitorCheckInForm => ContentPageScreen.AdditionalInfo,
        ModelStates.Immunization => ContentPageScreen.VaccinationCheck,
        ModelStates.YesNoChoice => ContentPageScreen.YesNoChoice,
        ModelStates.GenericText => ContentPageScreen.GenericText,
        ModelStates.VisitorSearching or ModelStates.HostSelection => ContentPageScreen.HostSelection,
        ModelStates.PictureTaking or ModelStates.PhotoTaking or ModelStates.RealTimePhotoTaking
            or ModelStates.ChangePicture => ContentPageScreen.PictureTaking,
        ModelStates.LegalDocuments or ModelStates.DocumentsVerification => ContentPageScreen.LegalDocuments,
        ModelStates.ServerInteractionsStep => ContentPageScreen.ServerInteractions,
        ModelStates.MeetingDetails => ContentPageScreen.MeetingDetails,
        ModelStates.Success => ContentPageScreen.Final,
        _ => ContentPageScreen.QrCode
    };
}
