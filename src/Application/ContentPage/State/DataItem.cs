/*
 * Plain data holder for one labelled value inside an AcceptedData entry.
 */
#nullable enable
namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.State
{
    public class DataItem
    {
        public int? Id { get; set; }
        public string? Label { get; set; }
        public string? Value { get; set; }
    }
}
