/*
 * Builds the header markup by hand: a header div holding an image container with an optional back
 * arrow and the site logo. The arrow is emitted only when ShowBackButton is true, and clicking it
 * calls OnPrevious. The logo source is taken from the view model.
 */
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Pages.Components.Header;

public class MainHeader : MainHeaderBase
{
    /// <summary>
    /// Added as a valueless attribute to every element, so styles keyed on it apply to all of them.
    /// </summary>
    private const string ScopeAttribute = "b-579m6cff9p";

    [Inject]
    private IStringLocalizer L10N { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "header");
        builder.AddAttribute(2, ScopeAttribute);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "image-container");
        builder.AddAttribute(5, ScopeAttribute);

        // Sequence numbers 6 to 12 belong to this block, so the logo keeps 13 onward whether or
        // not the arrow renders. This keeps Blazor's render-tree diffing stable.
        if (ShowBackButton)
        {
            builder.OpenElement(6, "img");
            builder.AddAttribute(7, "class", "arrow-back");
            builder.AddAttribute(8, "type", "button");
            builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnPrevious));
            builder.AddAttribute(10, "src", "assets/icons/arrow-to-left.svg");
            builder.AddAttribute(11, "alt", "Back");
            builder.AddAttribute(12, ScopeAttribute);
            builder.CloseElement();
        }

        builder.OpenElement(13, "img");
        builder.AddAttribute(14, "class", "logo");
        builder.AddAttribute(15, "height", "75");
        builder.AddAttribute(16, "src", ViewModel.GetSitePictureUrl());
        builder.AddAttribute(17, "alt", "Brand");
        builder.AddAttribute(18, ScopeAttribute);
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }
}
