/*
 * Id and localization label key of one selectable visitor type.
 */
namespace zalsaRel.SignInApp.WebApp.Pages.Screens.VisitorTypeSelection.Models;

public class VisitorTypeModel
{
    public string Id { get; set; }
    public string LabelId { get; set; }
}
