/*
 * Holds one settable string, IncompleteQR, as part of the content page state.
 */
namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.State;

public class CompletionInfo
{
    public string IncompleteQR { get; set; }
}
