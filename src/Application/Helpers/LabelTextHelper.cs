/*
 * Resolves a data field's display label: the localized resource for its LabelId if one exists,
 * else its LabelText, else the LabelId itself.
 */
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.SiteConfiguration.Personalization;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Application.Helpers;

public static class LabelTextHelper
{
    public static string GetLocalized(DataFieldDto dataField, IStringLocalizer stringLocalizer)
    {
        if (dataField is null)
        {
            return null;
        }

        LocalizedString label = stringLocalizer[dataField.LabelId];
        // The localizer returns the key itself when no resource is found, so an unchanged string
        // means there is no translation.
        if ((string)label != dataField.LabelId)
        {
            return label;
        }

        return string.IsNullOrEmpty(dataField.LabelText) ? dataField.LabelId : dataField.LabelText;
    }
}
