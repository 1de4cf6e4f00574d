/*
 * Connects the screens to the page that hosts them through paired events and methods.
 * ContentPageBase subscribes to the screen, error, loading and language events. The step
 * components subscribe to OnNextScreen and OnPreviousScreen, and the step view models call
 * ChangeScreen and ChangeButtons.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation
{
    public interface IContentPageNavigation
    {
        event Func<Task> OnNextScreen;
        event Func<Task> OnPreviousScreen;
        event Action<string> OnScreenError;
        event Func<LayoutButtonType, Task> OnButtonClicked;
        event Action<ModelStates> OnScreenChanged;
        event Action OnLanguageChanged;
        event Action<IEnumerable<LayoutButtonType>> OnSetupButtons;
        event Func<bool, Task> OnLoadingChanged;

        void NextScreen();
        void PreviousScreen();
        void ScreenError(string errorLabelId);
        void ButtonClicked(LayoutButtonType button);
        void ChangeScreen(ModelStates screen);
        void SetLoading(bool isLoading);
        void ChangeLanguage();
        void ChangeButtons(IEnumerable<LayoutButtonType> layoutButtons);
        void ResetButtons();
    }
}
