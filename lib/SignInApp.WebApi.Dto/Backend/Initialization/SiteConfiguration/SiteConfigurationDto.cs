/*
 * A site's configuration: customer and site ids, the endpoint URL, general settings such as the
 * logo and kiosk devices, feature settings and personalization.
 */
using System;
using System.Collections.Generic;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.SiteConfiguration.Personalization;

namespace zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.SiteConfiguration;

public class SiteConfigurationDto
{
    public Guid CustomerId { get; set; }
    public Guid SiteId { get; set; }
    /// <summary>
    /// An int id beside the Guid SiteId; VisitorInfoDto carries CustomerId, SiteId and
    /// InternalSiteId the same way.
    /// </summary>
    public int InternalSiteId { get; set; }
    public string EndpointUrl { get; set; }
    public GeneralDto General { get; set; }
    public FeaturesDto Features { get; set; }
    public PersonalizationDto Personalization { get; set; }
}

public class GeneralDto
{
    public string LogoUrl { get; set; }
    public IEnumerable<KioskDeviceDto> KioskDevices { get; set; }
}

public class KioskDeviceDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
}

public class FeaturesDto
{
    public PictureTakingFeatureDto PictureTaking { get; set; }
    public HostSelectionFeatureDto HostSelection { get; set; }
}

public class PictureTakingFeatureDto
{
    /// <summary>
    /// Defaults to false when absent, unlike DeviceScreenBase.IsEnabled, which starts true.
    /// </summary>
    public bool IsEnabled { get; set; }
}

public class HostSelectionFeatureDto
{
    public int HostSearchMinCharacters { get; set; }
    public bool IsFullMatchSearch { get; set; }
}
