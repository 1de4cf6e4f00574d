/*
 * What the visitor did with a legal document shown to them.
 */
namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.State
{
    public enum DocumentStatus
    {
        Accepted,
        AcceptedAndSigned,
        Viewed,
        Declined
    }
}
