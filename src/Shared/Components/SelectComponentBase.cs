using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace zalsaRel.SignInApp.WebApp.Shared.Components
{
    public class SelectComponentBase : ComponentBase
    {
        [Parameter] public string Id { get; set; }
        [Parameter] public List<SelectComponentOptionModel> Items { get; set; }
        [Parameter] public EventCallback<string> OnChange { get; set; }
        [Parameter] public string Placeholder { get; set; }
        [Parameter] public string CssClass { get; set; }
        [Parameter] public bool ShowSearch { get; set; }
        [Parameter] public string NotFoundMessage { get; set; }

        /// <summary>
        /// Renders an option in the list and the chosen one in the closed select; without it the
        /// option's Value shows.
        /// </summary>
        [Parameter] public RenderFragment<SelectComponentOptionModel> OptionTemplate { get; set; }

        /// <summary>
        /// Never null, so the markup can read SelectedValue.Value; an empty model means nothing is chosen.
        /// </summary>
        protected SelectComponentOptionModel SelectedValue { get; set; } = new SelectComponentOptionModel();

        /// <summary>
        /// The text in the search input: the chosen option's Value, or what is being typed.
        /// </summary>
        protected string SearchText { get; set; }

        protected bool IsFocus { get; set; }

        /// <summary>
        /// Null while nothing has been typed since the list opened, which lists every option.
        /// </summary>
        private string _filter;

        protected IEnumerable<SelectComponentOptionModel> FilteredItems =>
            (Items ?? Enumerable.Empty<SelectComponentOptionModel>())
            .Where(x => string.IsNullOrEmpty(_filter) || (x.Value ?? "").Contains(_filter, StringComparison.OrdinalIgnoreCase));

        protected override void OnParametersSet()
        {
            SelectedValue = Items?.FirstOrDefault(x => x.IsSelected) ?? new SelectComponentOptionModel();

            // Leaves the text alone while the visitor is typing in an open list.
            if (!IsFocus) SearchText = SelectedValue.Value;
        }

        /// <summary>
        /// The search input only opens the list, emptied so that typing starts a new search; the
        /// plain select toggles it.
        /// </summary>
        protected void OnInputClick(MouseEventArgs args)
        {
            if (ShowSearch && !IsFocus) SearchText = null;
            IsFocus = ShowSearch || !IsFocus;
            _filter = null;
        }

        protected void OnInput(ChangeEventArgs args)
        {
            SearchText = args.Value?.ToString();
            _filter = SearchText;
            IsFocus = true;
        }

        /// <summary>
        /// Also called with null by OutsideHandleContainer from a script callback, which does not
        /// re-render by itself.
        /// </summary>
        protected void OnBlur(FocusEventArgs args)
        {
            IsFocus = false;
            _filter = null;
            SearchText = SelectedValue.Value;
            StateHasChanged();
        }

        protected async Task OnSelect(SelectComponentOptionModel item)
        {
            foreach (var option in Items) option.IsSelected = option == item;

            SelectedValue = item;
            SearchText = item.Value;
            IsFocus = false;
            _filter = null;

            await OnChange.InvokeAsync(item.Key);
        }
    }
}
