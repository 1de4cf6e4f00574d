/*
 * Hosts for host selection, each with a numeric id, full name and division.
 */
using System.Collections.Generic;

namespace zalsaRel.SignInApp.WebApi.Dto.Backend.HostSelection;

public class HostsDto
{
    public IEnumerable<HostDto> Hosts { get; set; }
}

public class HostDto
{
    public int Id { get; set; }
    public string FullName { get; set; }
    public string Division { get; set; }
}
