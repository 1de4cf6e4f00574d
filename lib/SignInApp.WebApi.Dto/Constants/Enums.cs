namespace zalsaRel.SignInApp.WebApi.Dto.Constants;

/// <summary>
/// The entry flows. The names below the blank line are second names of the same values, as the
/// final screen and the guest-id rule call those flows.
/// </summary>
public enum FlowType
{
    RegularSignInFlow,
    TouchlessSignIn,
    PreRegistration,
    VisitorPreRegistration,
    EmployeeSignIn,
    EmployeeSignOut,
    FindHost,
    SelfGuided,
    VisitorGuided,

    SignOut = EmployeeSignOut,
    SignUpQr = PreRegistration,
    SignUpSms = VisitorPreRegistration,
    Visitor = TouchlessSignIn,
    VisitorMobile = PreRegistration
}

/// <summary>
/// The app that opened the page (the "consumer" query parameter); absent means a browser.
/// </summary>
public enum Consumer
{
    Browser,
    Kiosk
}

/// <summary>
/// What the visitor came to do, from the page address.
/// </summary>
public enum ActionType
{
    SignIn,
    SignOut,
    PreRegistration
}
