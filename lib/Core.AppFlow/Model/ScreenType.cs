/*
 * Screen kinds; each screen class returns one fixed value, and AppStateMachineBase's Open triggers
 * jump to the first node whose screen reports the matching kind. Values are written as names, so
 * renaming a member changes the JSON it reads and writes.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace zalsaRel.Core.AppFlow.Model;

// Written by name, as the flow JSON names it.
[JsonConverter(typeof(StringEnumConverter))]
public enum ScreenType
{
    Greetings,
    PreVisit,
    PreVisitMeeting,
    PreVisitReturningVisitor,
    PreVisitMeetingReturningVisitor,
    /// <summary>
    /// Target of OpenVisitorTypeSelectionScreen.
    /// </summary>
    VisitTypeSelection,
    /// <summary>
    /// Target of OpenVisitorDetailsScreen.
    /// </summary>
    BasicDetailsScan,
    PhotoInstructions,
    /// <summary>
    /// Target of OpenPictureTakingScreen.
    /// </summary>
    PictureTaking,
    /// <summary>
    /// Target of OpenHostSelectionScreen.
    /// </summary>
    SearchHost,
    EnterVisitDetails,
    Signout,
    LegalDocs,
    HostNotFound,
    AdditionalInfo,
    BadgePrinting,
    VirtualStart,
    VirtualInProgress,
    GenericText,
    IdScanning,
    ServerInteractions,
    BarcodeScanning,
    ReturningVisitorPreVisit,
    YesNoChoice,
    ReturningVisitorDetails,
    WebViewText,
    VaccineCheck,
    NORLETROScanConfirmation,
    NORLETROWhiteListVisitorCheck,
    NORLETROWhiteListEscortCheck,
    NORLETROWhiteListSponsorCheck,
    NORLETROReturningVisitorCheck,
    NORLETROVisitorDetails,
    NORLETROSponsorRAIC,
    NORLETROSponsorDetails,
    NORLETROEscortRAIC,
    NORLETROLegalDocuments,
    NORLETROActivitySelection,
    NORLETROPassScan,
    NORLETROVerificationScreen,
    NORLETROServerInteractions,
    NORLETROVirtualEnd,
    AzureSSO,
    Parking,
    NORLETROOfficeIdScanning
}
