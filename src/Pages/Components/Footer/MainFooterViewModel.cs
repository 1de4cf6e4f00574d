/*
 * Turns a list of layout button types into one flag per footer button, plus a flag saying whether
 * any footer button exists at all. A null list falls back to a single Next button, and the
 * constructor sets up that same state.
 */
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;

namespace zalsaRel.SignInApp.WebApp.Pages.Components.Footer;

public class MainFooterViewModel
{
    public class DisplayedButtons
    {
        public bool Finish { get; set; }
        public bool Next { get; set; }
        public bool Accept { get; set; }
        public bool Decline { get; set; }
        public bool AcceptSign { get; set; }
    }

    private static readonly LayoutButtonType[] DefaultButtons = { LayoutButtonType.Next };

    public DisplayedButtons Buttons { get; set; } = null!;
    public bool HasButtons { get; set; }

    public MainFooterViewModel()
    {
        // Setup the default buttons
        SetupButtons(null);
    }

    public void SetupButtons(IEnumerable<LayoutButtonType>? buttons)
    {
        // Use the defaults to set all buttons
        if (buttons == null) buttons = DefaultButtons;

        // A fresh object is made on each call, so flags from an earlier list never carry over.
        // Previous sets no flag here.
        var displayedButtons = new DisplayedButtons();
        foreach (var button in buttons)
        {
            switch (button)
            {
                case LayoutButtonType.Finish: displayedButtons.Finish = true; break;
                case LayoutButtonType.Next: displayedButtons.Next = true; break;
                case LayoutButtonType.Accept: displayedButtons.Accept = true; break;
                case LayoutButtonType.Decline: displayedButtons.Decline = true; break;
                case LayoutButtonType.AcceptAndSign: displayedButtons.AcceptSign = true; break;
            }
        }

        // Example: [Previous] gives false, [Previous, Accept] gives true, and an empty list gives
        // false.
        HasButtons = buttons.Any(x => x != LayoutButtonType.Previous);

        Buttons = displayedButtons;
    }
}
