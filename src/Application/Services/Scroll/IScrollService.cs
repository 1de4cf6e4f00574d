/*
 * Asks for the page to scroll to an element given by its id.
 */
namespace zalsaRel.SignInApp.WebApp.Application.Services.Scroll
{
    public interface IScrollService
    {
        void ToElementById(string id);
    }
}
