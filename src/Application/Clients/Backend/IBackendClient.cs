/*
 * Declares the asynchronous calls the web app makes to the backend. They load the initial settings
 * for each kind of flow and validate and complete a sign-in, sign-out or pre-registration. They
 * also cover host lookups, file and certificate uploads, and the search for a returning visitor.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using zalsaRel.SignInApp.WebApi.Dto.Backend.HostSelection;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Immunization;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization;
using zalsaRel.SignInApp.WebApi.Dto.Backend.ReturningVisitorDetails;
using zalsaRel.SignInApp.WebApi.Dto.Backend.ServerInteractions;
using zalsaRel.SignInApp.WebApi.Dto.Backend.VisitorInfo;
using zalsaRel.SignInApp.WebApi.Dto.Constants;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;

namespace zalsaRel.SignInApp.WebApp.Application.Clients.Backend
{
    public interface IBackendClient
    {
        /// <summary>
        /// The six settings calls all return InitializeAppDto and differ in the ids they take: a
        /// device and code for regular sign-in, a guest for touchless sign-in and pre-registration,
        /// a sign-in session and code for the employee calls.
        /// </summary>
        Task<InitializeAppDto> GetRegularSignInInitialSettingsAsync(Guid customerId, Guid deviceId, string totpCode);
        Task<InitializeAppDto> GetTouchlessSignInInitialSettingsAsync(Guid customerId, Guid guestId);
        Task<InitializeAppDto> GetEmployeeSigninSettingsAsync(Guid customerId, Guid signinSessionId, string totpCode);
        Task<InitializeAppDto> GetEmployeeSignOutSettingsAsync(Guid customerId, Guid signinSessionId, string totpCode);
        Task<InitializeAppDto> GetPreRegistrationInitialSettingsAsync(Guid customerId, Guid guestId);
        Task<InitializeAppDto> GetEmployeePreRegistrationSettingsAsync(Guid customerId, Guid siteId, Guid visitorId);
        Task<ValidateVisitorDto> ValidateVisitorAsync(VisitorInfoDto visitorInfo, ApplicationFlowInfo flowInfo);
        Task<string> CompleteSignIn(Consumer consumer, VisitorInfoDto visitorInfo, FlowType flowType, Guid? guestId);
        Task CompleteSignOut(VisitorInfoDto visitorInfo);
        Task CompletePreRegistration(VisitorInfoDto visitorInfo, ApplicationFlowInfo flowInfo);
        /// <summary>
        /// ContentPageViewModel.Load calls this only for the regular sign-in flow, after the state
        /// is initialized. It passes the site configuration's ids and the state's device id.
        /// </summary>
        Task ScanQrCodeAsync(Guid customerId, Guid siteId, Guid? deviceId);
        Task<HostsDto> GetPinnedHostsAsync(Guid customerId, Guid siteId);
        /// <summary>
        /// The token lets a caller cancel a search that is still running.
        /// </summary>
        Task<HostsDto> SearchHostsAsync(Guid customerId, Guid siteId, string searchText, bool isFullMatchSearch, CancellationToken token);
        Task<string> UploadFileAsync(Guid customerId, Guid siteId, byte[] file, string fileName);
        Task<ImmunizationCertificateDto> ValidateCovidCertificate(byte[] file, string fileName);
        Task<ReturningVisitorDetailsDto> SearchVisitor(Guid customerId, int siteId, string email);
    }
}
