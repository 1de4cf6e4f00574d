/*
 * Holds the form's field list, and ValidateComplexType lets object-graph validation descend into
 * each field model's attributes.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Models;

public class DataFieldCollectionModel
{
    [ValidateComplexType] public IList<DataFieldModel> Fields { get; } = new List<DataFieldModel>();
}
