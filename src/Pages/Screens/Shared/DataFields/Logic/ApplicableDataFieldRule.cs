/*
 * A field applies when its screen id matches and its visitor-type list is null, empty or contains
 * the given type, so an empty list admits every type.
 */
using System.Linq;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.SiteConfiguration.Personalization;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Logic;

public static class ApplicableDataFieldRule
{
    public static bool IsValid(DataFieldDto dataField, string screenId, string visitorTypeId) =>
        dataField.ScreenId == screenId && (dataField.ApplicableVisitorTypes is null || !dataField.ApplicableVisitorTypes.Any() ||
                                   dataField.ApplicableVisitorTypes.Contains(visitorTypeId));
}
