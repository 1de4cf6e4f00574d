/*
 * Turns the app's start URI into typed flow parameters. FromUri reads the path to decide the
 * action, then reads the query string for ids, the TOTP and the consumer. Each Is* property tests
 * whether the values present fit one entry flow. Callers check a flag and then call the matching
 * To*Params method, which copies the values into a small parameter object. An instance cannot
 * change once it is built.
 */
using System;
using System.Linq;
using System.Web;
using zalsaRel.SignInApp.WebApi.Dto.Constants;
using zalsaRel.SignInApp.WebApp.Application.Extensions;

namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.Services.InitialData.Query
{
    /// <summary>
    /// All parameters that can be passed from parent
    /// </summary>
    public class QueryParams
    {
        private readonly ActionType _actionType;
        private readonly Guid? _customerId;
        private readonly Guid? _siteId;
        private readonly Guid? _deviceId;
        private readonly Guid? _signInSessionId;
        private readonly Guid? _guestId;
        private readonly Guid? _visitorId;
        private readonly string _totp;
        public Consumer Consumer { get; }

        private QueryParams(
            ActionType actionType,
            Guid? customerId,
            Guid? siteId,
            Guid? deviceId,
            Guid? signInSessionId,
            Guid? guestId,
            Guid? visitorId,
            string totp,
            Consumer consumer)
        {
            _actionType = actionType;
            _customerId = customerId;
            _siteId = siteId;
            _deviceId = deviceId;
            _signInSessionId = signInSessionId;
            _guestId = guestId;
            _visitorId = visitorId;
            _totp = totp;
            Consumer = consumer;
        }

        /// <summary>
        /// The flags are not mutually exclusive: a sign-in URI with cuid, uid, sid, guid and totp
        /// makes regular, employee and touchless sign-in all true, so the order in which a caller
        /// tests them decides the flow.
        /// </summary>
        public bool IsRegularSignIn =>// Generic sign in from qr page
           _customerId.HasValue &&
           _deviceId.HasValue &&
           !string.IsNullOrWhiteSpace(_totp) &&
           _actionType == ActionType.SignIn;

        public bool IsEmployeeSignIn =>// Sign in for expected visitor
           _customerId.HasValue &&
           _signInSessionId.HasValue &&
           !string.IsNullOrWhiteSpace(_totp) &&
           _actionType == ActionType.SignIn;

        public bool IsEmployeeSignOut =>// Signout for expected visitor
            _customerId.HasValue &&
            _signInSessionId.HasValue &&
            !string.IsNullOrWhiteSpace(_totp) &&
            _actionType == ActionType.SignOut;

        public bool IsPreRegistration =>// Pre-registration for qr pre-registration
           _customerId.HasValue &&
           _guestId.HasValue &&
           _actionType == ActionType.PreRegistration;

        /// <summary>
        /// Unlike the other sign-in checks, this one needs no TOTP, only the customer and guest
        /// ids.
        /// </summary>
        public bool IsTouchlessSignIn =>// Pre-registration for email
            _customerId.HasValue &&
            _guestId.HasValue &&
            _actionType == ActionType.SignIn;

        /// <summary>
        /// This also overlaps IsPreRegistration whenever a guid is present, since both use the
        /// PreRegistration action.
        /// </summary>
        public bool IsEmployeePreRegistration =>
            _customerId.HasValue &&
            _siteId.HasValue &&
            _visitorId.HasValue &&
            _actionType == ActionType.PreRegistration;

        public static QueryParams FromUri(Uri uri)
        {
            // ParseQueryString skips the leading '?' of uri.Query, and a missing key makes Get
            // return null, which is then passed to ToGuidSafe.
            var queryParams = HttpUtility.ParseQueryString(uri.Query);
            var actionType = GetActionType(uri);
            var customerId = queryParams.Get("cuid").ToGuidSafe();
            var siteId = queryParams.Get("suid").ToGuidSafe();
            var deviceId = queryParams.Get("uid").ToGuidSafe();
            var signInSessionId = queryParams.Get("sid").ToGuidSafe();
            var guestId = queryParams.Get("guid").ToGuidSafe();
            var visitorId = queryParams.Get("vuid").ToGuidSafe();
            // The TOTP is kept as raw text, and the flags treat null, empty or whitespace-only
            // values as absent.
            var totp = queryParams.Get("totp");
            var consumer = default(Consumer);
            // Parsing ignores case and also accepts numeric strings; if parsing fails or the key
            // is missing, the consumer stays default(Consumer), the enum's zero value.
            if (Enum.TryParse<Consumer>(queryParams.Get("consumer"), true, out var consumerValue))
            {
                consumer = consumerValue;
            }
            return new QueryParams(
                actionType,
                customerId,
                siteId,
                deviceId,
                signInSessionId,
                guestId,
                visitorId,
                totp,
                consumer);
        }

        /// <summary>
        /// When the flag is false, a blank object is returned rather than null, with Guid.Empty ids
        /// and a null Totp. Callers must therefore check IsRegularSignIn first to tell a real
        /// request from an empty one.
        /// </summary>
        public RegularSignInParams ToRegularSignInParams()
        {
            if (IsRegularSignIn == false)
                return new RegularSignInParams();

            return new RegularSignInParams
            {
                CustomerId = _customerId.Value,
                DeviceId = _deviceId.Value,
                Totp = _totp
            };
        }

        /// <summary>
        /// FlowType is never set here, so it keeps its default enum value.
        /// </summary>
        public EmployeeSignInParams ToEmployeeSignInParams()
        {
            if (IsEmployeeSignIn == false)
                return new EmployeeSignInParams();

            return new EmployeeSignInParams
            {
                CustomerId = _customerId.Value,
                SignInSessionId = _signInSessionId.Value,
                Totp = _totp
            };
        }

        public EmployeeSignOutParams ToEmployeeSignOutParams()
        {
            if (IsEmployeeSignOut == false)
                return new EmployeeSignOutParams();

            return new EmployeeSignOutParams
            {
                CustomerId = _customerId.Value,
                SignInSessionId = _signInSessionId.Value,
                Totp = _totp
            };
        }

        public TouchlessSignInParams ToTouchlessSignInParams()
        {
            if (IsTouchlessSignIn == false)
                return new TouchlessSignInParams();

            return new TouchlessSignInParams
            {
                CustomerId = _customerId.Value,
                GuestId = _guestId.Value
            };
        }

        public PreRegistrationParams ToPreRegistrationParams()
        {
            if (IsPreRegistration == false)
                return new PreRegistrationParams();

            return new PreRegistrationParams
            {
                CustomerId = _customerId.Value,
                GuestId = _guestId.Value
            };
        }

        public EmployeePreRegistrationParams ToEmployeePreRegistrationParams()
        {
            if (IsEmployeePreRegistration == false)
                return new EmployeePreRegistrationParams();

            return new EmployeePreRegistrationParams()
            {
                CustomerId = _customerId.Value,
                SiteId = _siteId.Value,
                VisitorId = _visitorId.Value
            };
        }

        /// <summary>
        /// Uri.Segments keep their trailing '/', so only a final segment can match exactly:
        /// /app/preregistration gives PreRegistration, while /preregistration/guest falls through
        /// to SignIn.
        /// </summary>
        internal static ActionType GetActionType(Uri uri)
        {
            if (uri.Segments.Any(x => x.ToLower() == "preregistration"))
                return ActionType.PreRegistration;

            if (uri.Segments.Any(x => x.ToLower() == "signout"))
                return ActionType.SignOut;

            // Any path without a matching segment, including the root, is treated as sign-in.
            return ActionType.SignIn;
        }
    }
}
