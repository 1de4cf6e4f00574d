/*
 * The buttons a screen can ask the page layout to show.
 */
namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation
{
    public enum LayoutButtonType
    {
        Previous,
        Next,
        Finish,
        Accept,
        Decline,
        AcceptAndSign
    }
}
