namespace zalsaRel.SignInApp.WebApp.Pages;

/// <summary>
/// The screen ScreenManager shows; QrCode shows none.
/// </summary>
public enum ContentPageScreen
{
    QrCode,
    Greetings,
    VisitorSearch,
    ReturningMeetingDetails,
    VisitorTypeSelection,
    VisitorDetails,
    AdditionalInfo,
    VaccinationCheck,
    YesNoChoice,
    GenericText,
    HostSelection,
    PictureTaking,
    LegalDocuments,
    ServerInteractions,
    MeetingDetails,
    Final
}
