/*
 * Turns a JSON object into the concrete screen class named by its ScreenType property, so values
 * declared as IDeviceScreen can be deserialized with Newtonsoft.Json. ReadJson loads the whole
 * object, parses ScreenType into the ScreenType enum and hands the same object to the matching
 * class. Some enum values share one class. WriteJson adds no type marker of its own, so a written
 * screen reads back only if its own ScreenType property is serialized with it.
 */
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.State.Serialization;

public class DeviceScreenJsonConverter : JsonConverter
{
    /// <summary>
    /// Matches only the declared type IDeviceScreen itself, not the concrete screen classes. The
    /// serializer therefore calls this converter for interface-typed values and handles concrete
    /// screens with its normal contract.
    /// </summary>
    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(IDeviceScreen);
    }

    /// <summary>
    /// Returns null rather than throwing in four cases: a JSON null, a token that is not an object,
    /// ScreenType text that does not parse, and an enum value with no case below.
    /// </summary>
    public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
        JsonSerializer serializer)
    {
        if (reader.TokenType == JsonToken.Null) return null;
        if (reader.TokenType != JsonToken.StartObject) return null;

        // Loads the whole object first, so its ScreenType property can be read before the target
        // class is known, whatever the property order in the text.
        JObject jObj = JObject.Load(reader);
        // Enum.TryParse is case-sensitive here and also accepts numeric text. "Greetings" selects
        // GreetingsScreen, while a number that is not a defined value parses but falls through to
        // the default case.
        bool success = Enum.TryParse(jObj["ScreenType"].Value<string>(), out ScreenType screenType);

        if (!success) return null;

        switch (screenType)
        {
            case ScreenType.Greetings:
                // ToObject without the passed serializer uses a default serializer. Settings and
                // converters registered only on the calling serializer therefore do not apply to
                // the screen's own properties.
                return jObj.ToObject<GreetingsScreen>();
            case ScreenType.PreVisit:
            // PreVisit and PreVisitMeeting both build the same TenantSearchScreen class.
            case ScreenType.PreVisitMeeting:
                return jObj.ToObject<TenantSearchScreen>();
            case ScreenType.PreVisitReturningVisitor:
                return jObj.ToObject<VisitorSearchScreen>();
            case ScreenType.PreVisitMeetingReturningVisitor:
                return jObj.ToObject<ReturningMeetingDetailsScreen>();
            case ScreenType.VisitTypeSelection:
                return jObj.ToObject<VisitorTypeSelectionScreen>();
            case ScreenType.BasicDetailsScan:
                return jObj.ToObject<VisitorDetailsScreen>();
            case ScreenType.PhotoInstructions:
                return jObj.ToObject<PhotoInstructionsScreen>();
            case ScreenType.PictureTaking:
                return jObj.ToObject<PictureTakingScreen>();
            case ScreenType.SearchHost:
                return jObj.ToObject<HostSelectionScreen>();
            case ScreenType.EnterVisitDetails:
                return jObj.ToObject<MeetingDetailsScreen>();
            case ScreenType.Signout:
                return jObj.ToObject<VisitorSignOutScreen>();
            case ScreenType.LegalDocs:
                return jObj.ToObject<LegalDocumentsScreen>();
            case ScreenType.HostNotFound:
                return jObj.ToObject<HostNotFoundScreen>();
            case ScreenType.AdditionalInfo:
                return jObj.ToObject<AdditionalInfoScreen>();
            case ScreenType.BadgePrinting:
                return jObj.ToObject<BadgePrintingScreen>();
            case ScreenType.VirtualStart:
                return jObj.ToObject<VirtualStartScreen>();
            case ScreenType.VirtualInProgress:
                return jObj.ToObject<VirtualEndScreen>();
            case ScreenType.GenericText:
                return jObj.ToObject<GenericTextScreen>();
            case ScreenType.IdScanning:
                return jObj.ToObject<IdScanningScreen>();
            case ScreenType.ServerInteractions:
                return jObj.ToObject<ServerInteractionsScreen>();
            case ScreenType.BarcodeScanning:
                return jObj.ToObject<BarcodeScanScreen>();
            case ScreenType.ReturningVisitorPreVisit:
                return jObj.ToObject<ReturningVisitorSearchScreen>();
            case ScreenType.YesNoChoice:
                return jObj.ToObject<YesNoChoiceScreen>();
            case ScreenType.ReturningVisitorDetails:
                return jObj.ToObject<ReturningVisitorDetailsScreen>();
            case ScreenType.WebViewText:
                return jObj.ToObject<WebViewScreen>();
            case ScreenType.VaccineCheck:
                return jObj.ToObject<VaccinationCheckScreen>();
            case ScreenType.NORLETROScanConfirmation:
                return jObj.ToObject<NORLETROScanConfirmationScreen>();
            case ScreenType.NORLETROWhiteListVisitorCheck:
                return jObj.ToObject<NORLETROWhiteListVisitorCheck>();
            case ScreenType.NORLETROWhiteListEscortCheck:
                return jObj.ToObject<NORLETROWhiteListEscortCheck>();
            case ScreenType.NORLETROWhiteListSponsorCheck:
                return jObj.ToObject<NORLETROWhiteListSponsorCheck>();
            case ScreenType.NORLETROReturningVisitorCheck:
                return jObj.ToObject<NORLETROReturningVisitorCheck>();
            case ScreenType.NORLETROVisitorDetails:
                return jObj.ToObject<NORLETROVisitorDetailsScreen>();
            case ScreenType.NORLETROSponsorRAIC:
                return jObj.ToObject<NORLETROSponsorRAICScreen>();
            case ScreenType.NORLETROSponsorDetails:
                return jObj.ToObject<NORLETROSponsorDetailsScreen>();
            case ScreenType.NORLETROEscortRAIC:
                return jObj.ToObject<NORLETROEscortRAICScreen>();
            case ScreenType.NORLETROLegalDocuments:
                return jObj.ToObject<NORLETROLegalDocumentsScreen>();
            case ScreenType.NORLETROActivitySelection:
                return jObj.ToObject<NORLETROActivitySelectionScreen>();
            case ScreenType.NORLETROPassScan:
                return jObj.ToObject<NORLETROPassScanScreen>();
            case ScreenType.NORLETROVerificationScreen:
                return jObj.ToObject<NORLETROVerificationScreen>();
            case ScreenType.NORLETROServerInteractions:
                return jObj.ToObject<NORLETROServerInteractionsScreen>();
            case ScreenType.NORLETROVirtualEnd:
                return jObj.ToObject<NORLETROVirtualEndScreen>();
            case ScreenType.AzureSSO:
                return jObj.ToObject<AzureSSOScreen>();
            case ScreenType.Parking:
                return jObj.ToObject<ParkingInfoScreen>();
            case ScreenType.NORLETROOfficeIdScanning:
                return jObj.ToObject<NORLETROOfficeIdScanningScreen>();
            // Any parsed value without a case, including an undefined number, yields null, so a
            // new ScreenType member needs a case here before screens of that type can be read.
            default:
                return null;
        }
    }

    /// <summary>
    /// Serializes with the value's runtime type, a concrete screen class that CanConvert rejects,
    /// so writing does not re-enter this converter.
    /// </summary>
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        serializer.Serialize(writer, value);
    }
}
