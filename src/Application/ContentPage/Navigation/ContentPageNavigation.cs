/*
 * Acts as a message hub between content pages and the components that subscribe to it. Callers
 * raise navigation, error, button, language and loading signals, and whichever handlers subscribed
 * to the matching event react. Every raise method checks for subscribers first, so a call with no
 * listeners does nothing instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation
{
    public class ContentPageNavigation : IContentPageNavigation
    {
        public event Func<Task> OnNextScreen;
        public event Func<Task> OnPreviousScreen;
        public event Action<string> OnScreenError;
        public event Func<LayoutButtonType, Task> OnButtonClicked;
        public event Action<ModelStates> OnScreenChanged;
        public event Action OnLanguageChanged;
        public event Action<IEnumerable<LayoutButtonType>> OnSetupButtons;
        public event Func<bool, Task> OnLoadingChanged;

        /// <summary>
        /// Handler tasks are not awaited, so this returns as soon as each asynchronous handler
        /// reaches its first await. With several subscribers, Invoke returns only the last
        /// handler's task, and that task is discarded.
        /// </summary>
        public void NextScreen()
        {
            if (OnNextScreen != null)
                OnNextScreen.Invoke();
        }

        public void PreviousScreen()
        {
            if (OnPreviousScreen != null)
                OnPreviousScreen.Invoke();
        }

        public void ScreenError(string errorLabelId)
        {
            if (OnScreenError != null)
                OnScreenError.Invoke(errorLabelId);
        }

        public void ButtonClicked(LayoutButtonType button)
        {
            if (OnButtonClicked != null)
                OnButtonClicked.Invoke(button);
        }

        public void ChangeScreen(ModelStates screen)
        {
            if (OnScreenChanged != null)
                OnScreenChanged.Invoke(screen);
        }

        public void SetLoading(bool isLoading)
        {
            if(OnLoadingChanged != null)
                OnLoadingChanged(isLoading);
        }

        public void ChangeLanguage()
        {
            if (OnLanguageChanged != null)
                OnLanguageChanged.Invoke();
        }

        public void ChangeButtons(IEnumerable<LayoutButtonType> layoutButtons)
        {
            if (OnSetupButtons != null)
                OnSetupButtons.Invoke(layoutButtons);
        }

        /// <summary>
        /// Raising the event with null is the reset signal, so every OnSetupButtons subscriber must
        /// accept a null list.
        /// </summary>
        public void ResetButtons()
        {
            if (OnSetupButtons != null)
                OnSetupButtons.Invoke(null);
        }
    }
}
