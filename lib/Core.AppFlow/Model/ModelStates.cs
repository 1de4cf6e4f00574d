/*
 * Per-node state values; CurrentState reports the current node's value, and several nodes may
 * share one.
 */
namespace zalsaRel.Core.AppFlow.Model;

public enum ModelStates
{
    /// <summary>
    /// Value of the machine's start node before the first Next; also where Reset leads when the
    /// flow has no nodes.
    /// </summary>
    None,
    WelcomeMessage,
    ReturningVisitorDetails,
    LookupPhoto,
    ReturningVisitorInformation,
    VisitorTypeSelection,
    ModeSelection,
    ReturningVisitorRoleSelection,
    ChangeVisitorType,
    VisitorDetails,
    VisitorInfo,
    ChangeVisitorDetails,
    VisitorCheckInForm,
    Immunization,
    YesNoChoice,
    GenericText,
    VisitorSearching,
    HostSelection,
    PictureTaking,
    PhotoTaking,
    RealTimePhotoTaking,
    ChangePicture,
    LegalDocuments,
    DocumentsVerification,
    ServerInteractionsStep,
    MeetingDetails,
    Success
}
