using System;
using System.Collections.Generic;

namespace zalsaRel.SignInApp.WebApi.Dto.Backend.ServerInteractions;

public class ValidateVisitorDto
{
    public bool IsValid { get; set; }

    /// <summary>
    /// A label id shown to the visitor.
    /// </summary>
    public string Message { get; set; }

    /// <summary>
    /// Documents the visitor accepted in an earlier visit.
    /// </summary>
    public List<Guid> DocumentIdsToSkip { get; set; }
    public string NewVisitorTypeId { get; set; }
    public int? NewHostId { get; set; }
    public string NewHostFullName { get; set; }
}
