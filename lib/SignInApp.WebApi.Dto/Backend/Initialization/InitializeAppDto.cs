/*
 * The app's start-up data: error details, the screen flow as JSON, site and legal-document
 * settings, the device's ids, visitor info and the states to skip.
 */
using System;
using System.Collections.Generic;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.LegalDocuments;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.SiteConfiguration;
using zalsaRel.SignInApp.WebApi.Dto.Backend.VisitorInfo;

namespace zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization;

public class InitializeAppDto
{
    /// <summary>
    /// Nullable so that an absent code is told apart from InvalidTotp, the enum's zero value.
    /// </summary>
    public OperationErrorCode? ErrorCode { get; set; }
    public Dictionary<string, string> ErrorMetadata { get; set; }

    /// <summary>
    /// The screen flow as JSON for AppStateMachine.CreateFromJson (Newtonsoft, enums as names).
    /// </summary>
    public string ScreenFlow { get; set; }
    public SiteConfigurationDto SiteConfiguration { get; set; }
    public LegalDocumentsDto LegalDocuments { get; set; }
    /// <summary>
    /// DeviceId is a Guid while HardwareId is a free string; VisitorInfoDto carries HardwareId as
    /// well.
    /// </summary>
    public Guid DeviceId { get; set; }
    public string HardwareId { get; set; }
    public VisitorInfoDto VisitorInfo { get; set; }

    /// <summary>
    /// ModelStates names.
    /// </summary>
    public IEnumerable<string> ScreensToSkip { get; set; }
}
