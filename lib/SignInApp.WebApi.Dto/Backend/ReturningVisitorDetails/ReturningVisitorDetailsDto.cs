/*
 * A returning visitor's details with states to skip and documents to sign; ScreensToSkip holds
 * ModelStates values here, where InitializeAppDto and VisitorTypeDto hold names.
 */
using System;
using System.Collections.Generic;
using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApi.Dto.Backend.VisitorInfo;

namespace zalsaRel.SignInApp.WebApi.Dto.Backend.ReturningVisitorDetails;

public class ReturningVisitorDetailsDto
{
    public VisitorInfoDto VisitorInfo { get; set; }
    public IEnumerable<ModelStates> ScreensToSkip { get; set; }

    /// <summary>
    /// Null: every document may be signed.
    /// </summary>
    public IEnumerable<Guid> DocIdsToSign { get; set; }
}
