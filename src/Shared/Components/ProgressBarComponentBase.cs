/*
 * Converts Value within the range Minimum to Maximum into CSS percentage strings, rounding the
 * per-unit step to a whole percent.
 */
using System;
using Microsoft.AspNetCore.Components;

namespace zalsaRel.SignInApp.WebApp.Shared.Components
{
    public class ProgressBarComponentBase :ComponentBase
    {
        [Parameter]
        public int Maximum { get; set; }
        [Parameter]
        public int Minimum { get; set; }
        [Parameter]
        public int Value { get; set; }
        
        protected string PercentageValue { get; set; } = "0%";
        
        protected string PercentageInterval { get; set; } = "0%";
        
        protected override void OnParametersSet()
        {
            var stepPercent = (int)Math.Round(100d / (Maximum-Minimum));
            PercentageInterval = $"{stepPercent}%";

            // For example, Minimum 0 and Maximum 3 give a 33% step, so Value 2 yields 66%. Value
            // equal to Maximum is forced to 100% to hide the rounding loss.
            PercentageValue = Value == Maximum? "100%": $"{(Value - Minimum) * stepPercent}%";
        }
    }
}
