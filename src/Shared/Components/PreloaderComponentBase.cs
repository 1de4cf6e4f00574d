/*
 * Shows a preloader that hides in two steps, each timed by a CountdownTimer of 100. The start
 * timer begins on initialization. The finish step begins once that timer has elapsed and IsHide is
 * true, and it clears IsShowPreloader when its own timer elapses. Either OnStartTimerElapsed or
 * OnParametersSet starts it, whichever sees both conditions last.
 */
using System;
using zalsaRel.SignInApp.WebApp.Application;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace zalsaRel.SignInApp.WebApp.Shared.Components
{
    public class PreloaderComponentBase : ComponentBase, IDisposable
    {
        [Parameter] public bool IsHide { get; set; }
        protected bool IsShowPreloader { get; set; } = true;
        
        /// <summary>
        /// The finish classes apply only after the start timer elapses, so even an immediately
        /// hidden preloader shows its opening phase first.
        /// </summary>
        protected bool ShowLastAnimation => IsHide && _isStartTimerElapsed;    
        
        private CountdownTimer _startTimer;
        private CountdownTimer _finishTimer;

        private bool _isStartTimerElapsed = false;

        protected override void OnInitialized()
        {
            _startTimer = new CountdownTimer(100);
            _startTimer.OnElapsed += OnStartTimerElapsed;
            _startTimer.Start();
        }

        protected override void OnParametersSet()
        {
            // Handles IsHide turning true after the start timer elapsed; if it was already true,
            // OnStartTimerElapsed starts the step instead.
            if (_isStartTimerElapsed && IsHide)
            {
                StartFinishedStep();
            }
        }

        protected string GetPreloaderClasses()
        {
            if (!ShowLastAnimation)
            {
               return "preloader"; 
            }
            
            return "preloader preloader-finish-animation";
        }

        protected string GetImgClasses()
        {
            if (!ShowLastAnimation)
            {
                return string.Empty;
            }
            
            return "inner-img";
        }

        public void Dispose()
        {
            _startTimer?.Dispose();
            _finishTimer?.Dispose();
                
            _startTimer = null;
            _finishTimer = null;
        }

        private void OnStartTimerElapsed()
        {
            _isStartTimerElapsed = true;
           
            if (IsHide)
            {
               StartFinishedStep();
            }
            
            // The flag changes in a timer callback rather than a Blazor event, so a render is
            // requested to apply the new classes.
            StateHasChanged();
        }

        private void StartFinishedStep()
        {
            // Disposing any earlier finish timer means repeated parameter sets restart the
            // countdown instead of running several timers.
            _finishTimer?.Dispose();
            _finishTimer = new CountdownTimer(100);
            _finishTimer.OnElapsed += OnFinishTimerElapsed;
            _finishTimer.Start();
        }
        
        private void OnFinishTimerElapsed()
        {
            IsShowPreloader = false;
            StateHasChanged();
        } 
    }   
}
