/*
 * Screen settings that flow nodes carry. Each class fixes its ScreenType through a getter with no
 * setter, so the class and not the data decides the kind, and AppStateMachineBase's Open triggers
 * find nodes by that kind. A node's ModelStates value is separate: nothing here ties a screen
 * class to a state, so a flow may pair them freely.
 */
using zalsaRel.Core.AppFlow.Interfaces;

namespace zalsaRel.Core.AppFlow.Model;

/// <summary>
/// Every screen class here derives from this, so each is an IDeviceScreen that a ScreenFlowNode can
/// hold.
/// </summary>
public abstract class DeviceScreenBase : IDeviceScreen
{
    /// <summary>
    /// AppStateMachineBase.Open reads it as node.Screen?.ScreenType, so a node without a screen
    /// never matches an Open trigger.
    /// </summary>
    public abstract ScreenType ScreenType { get; }

    /// <summary>
    /// Starts true, so a screen whose data omits the flag counts as enabled; AppStateMachineBase
    /// does not read it when choosing nodes.
    /// </summary>
    public bool IsEnabled { get; set; } = true;
}

/// <summary>
/// Holds label ids for its title and text; GenericTextScreen has the same two properties but
/// reports GenericText, so the two differ only in kind.
/// </summary>
public class GreetingsScreen : DeviceScreenBase
{
    public override ScreenType ScreenType => ScreenType.Greetings;

    public string TitleLabelId { get; set; }

    public string TextLabelId { get; set; }
}

public class GenericTextScreen : DeviceScreenBase
{
    public override ScreenType ScreenType => ScreenType.GenericText;

    public string TitleLabelId { get; set; }

    public string TextLabelId { get; set; }
}

public class YesNoChoiceScreen : DeviceScreenBase
{
    public override ScreenType ScreenType => ScreenType.YesNoChoice;

    public string TextToShow { get; set; }

    public string YesButtonLabelId { get; set; }

    public string NoButtonLabelId { get; set; }

    public string ResultFieldKey { get; set; }
}

/// <summary>
/// Has the same four properties as YesNoChoiceScreen plus VaccinationQrScanning, but reports
/// VaccineCheck, so a search for YesNoChoice screens does not find it.
/// </summary>
public class VaccinationCheckScreen : DeviceScreenBase
{
    public override ScreenType ScreenType => ScreenType.VaccineCheck;

    public string TextToShow { get; set; }

    public string YesButtonLabelId { get; set; }

    public string NoButtonLabelId { get; set; }

    public bool VaccinationQrScanning { get; set; }

    public string ResultFieldKey { get; set; }
}

/// <summary>
/// The only class here reporting PictureTaking, so OpenPictureTakingScreen lands on the first node
/// carrying one of these.
/// </summary>
public class PictureTakingScreen : DeviceScreenBase
{
    public override ScreenType ScreenType => ScreenType.PictureTaking;

    public bool IsPhotoRequired { get; set; }
}

public class ServerInteractionsScreen : DeviceScreenBase
{
    public override ScreenType ScreenType => ScreenType.ServerInteractions;

    /// <summary>
    /// ValidateVisitor is ServerAction's only member and its zero value, so data that omits Action
    /// still yields ValidateVisitor.
    /// </summary>
    public ServerAction Action { get; set; }
}

// Screens that no app code reads: only their type. TenantSearchScreen stands for PreVisit and PreVisitMeeting.
public class TenantSearchScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.PreVisit; }
/// <summary>
/// Reports PreVisitReturningVisitor, whereas ReturningVisitorSearchScreen reports
/// ReturningVisitorPreVisit; the two kinds are distinct values.
/// </summary>
public class VisitorSearchScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.PreVisitReturningVisitor; }
public class ReturningMeetingDetailsScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.PreVisitMeetingReturningVisitor; }
/// <summary>
/// The first node with one of these is where OpenVisitorTypeSelectionScreen lands.
/// </summary>
public class VisitorTypeSelectionScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.VisitTypeSelection; }
/// <summary>
/// Reports BasicDetailsScan, the kind OpenVisitorDetailsScreen looks for.
/// </summary>
public class VisitorDetailsScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.BasicDetailsScan; }
public class PhotoInstructionsScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.PhotoInstructions; }
/// <summary>
/// Reports SearchHost, the kind OpenHostSelectionScreen looks for.
/// </summary>
public class HostSelectionScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.SearchHost; }
/// <summary>
/// Reports EnterVisitDetails; ModelStates.MeetingDetails is a separate value with no link to this
/// class.
/// </summary>
public class MeetingDetailsScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.EnterVisitDetails; }
public class VisitorSignOutScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.Signout; }
public class LegalDocumentsScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.LegalDocs; }
public class HostNotFoundScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.HostNotFound; }
public class AdditionalInfoScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.AdditionalInfo; }
public class BadgePrintingScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.BadgePrinting; }
public class VirtualStartScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.VirtualStart; }
/// <summary>
/// Reports VirtualInProgress; ScreenType has no VirtualEnd member, and NORLETROVirtualEndScreen
/// reports NORLETROVirtualEnd.
/// </summary>
public class VirtualEndScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.VirtualInProgress; }
public class IdScanningScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.IdScanning; }
public class BarcodeScanScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.BarcodeScanning; }
public class ReturningVisitorSearchScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.ReturningVisitorPreVisit; }
public class ReturningVisitorDetailsScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.ReturningVisitorDetails; }
public class WebViewScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.WebViewText; }
public class NORLETROScanConfirmationScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.NORLETROScanConfirmation; }
public class NORLETROWhiteListVisitorCheck : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.NORLETROWhiteListVisitorCheck; }
public class NORLETROWhiteListEscortCheck : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.NORLETROWhiteListEscortCheck; }
public class NORLETROWhiteListSponsorCheck : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.NORLETROWhiteListSponsorCheck; }
public class NORLETROReturningVisitorCheck : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.NORLETROReturningVisitorCheck; }
/// <summary>
/// Reports NORLETROVisitorDetails, not BasicDetailsScan, so OpenVisitorDetailsScreen does not land
/// on it.
/// </summary>
public class NORLETROVisitorDetailsScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.NORLETROVisitorDetails; }
public class NORLETROSponsorRAICScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.NORLETROSponsorRAIC; }
public class NORLETROSponsorDetailsScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.NORLETROSponsorDetails; }
public class NORLETROEscortRAICScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.NORLETROEscortRAIC; }
public class NORLETROLegalDocumentsScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.NORLETROLegalDocuments; }
public class NORLETROActivitySelectionScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.NORLETROActivitySelection; }
public class NORLETROPassScanScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.NORLETROPassScan; }
public class NORLETROVerificationScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.NORLETROVerificationScreen; }
/// <summary>
/// Reports NORLETROServerInteractions and, unlike ServerInteractionsScreen, carries no Action.
/// </summary>
public class NORLETROServerInteractionsScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.NORLETROServerInteractions; }
public class NORLETROVirtualEndScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.NORLETROVirtualEnd; }
public class AzureSSOScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.AzureSSO; }
public class ParkingInfoScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.Parking; }
public class NORLETROOfficeIdScanningScreen : DeviceScreenBase { public override ScreenType ScreenType => ScreenType.NORLETROOfficeIdScanning; }
