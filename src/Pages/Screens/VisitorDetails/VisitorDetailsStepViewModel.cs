/*
 * Backs the visitor details screen. Load builds field models from the site configuration's
 * personalization fields, keeping only those the applicability rule allows for this screen and the
 * visitor's type, each prefilled from the visitor's stored value and given a localized label. When
 * no field is kept, the screen passes through in the direction of travel. OnNext validates the
 * edit context and scrolls to the first field with a message on failure; otherwise it saves every
 * field to the visitor's custom data and advances. ScreenId is virtual, so a derived screen can
 * reuse this logic with its own field filter.
 */
using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApp.Application;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Application.Helpers;
using zalsaRel.SignInApp.WebApp.Application.Services.Scroll;
using zalsaRel.SignInApp.WebApp.Application.Validators;
using zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Logic;
using zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Models;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.SiteConfiguration.Personalization;
using zalsaRel.SignInApp.WebApi.Dto.Constants;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Localization;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.VisitorDetails
{
    public class VisitorDetailsStepViewModel
    {
        private const string VisitorScreenId = "Screen_Visitor";
        protected virtual string ScreenId => VisitorScreenId;

        private readonly IContentPageNavigation _navigation;
        private readonly IContentPageState _state;
        private readonly IScrollService _scroll;
        private readonly IStringLocalizer _localizer;

        private IEditContextValidator _validator;

        public DataFieldCollectionModel DataFields { get; } = new DataFieldCollectionModel();

        public VisitorDetailsStepViewModel(IContentPageNavigation navigation, IContentPageState state, IScrollService scroll, IStringLocalizer localizer)
        {
            _navigation = navigation;
            _state = state;
            _scroll = scroll;
            _localizer = localizer;
        }

        public void Load(IEditContextValidator editContextValidator)
        {
            try
            {
                _navigation.SetLoading(true);

                // A null validator is replaced by one built from null. OnNext relies on _validator
                // being set, so Load must run before OnNext.
                _validator = editContextValidator ?? new EditContextValidator(null);

                LoadDataFields(_state.SiteConfiguration.Personalization.DataFields);

                if (ShouldSkipScreen())
                {
                    if (_state.PreviousTriggerType == TriggerType.Previous)
                    {
                        OnPrevious();
                    }
                    else
                    {
                        OnNext();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only written to the debug console. The finally block still clears the
                // loading flag, so the screen keeps whatever fields loaded before the failure.
                DebugConsole.WriteError(ex);
            }
            finally
            {
                _navigation.SetLoading(false);
            }
        }

        public void OnPrevious()
        {
            _state.ChangeState(TriggerType.Previous);

            _navigation.ChangeScreen(_state.CurrentState);
        }

        public void OnNext()
        {
            if (!_validator.Validate())
            {
                foreach (var dataField in DataFields.Fields)
                {
                    // Messages are looked up on each field model's Value property, and the loop
                    // breaks at the first hit, so only the first invalid field in collection order
                    // is scrolled to.
                    var validations = _validator.GetValidationMessages(new FieldIdentifier(dataField, nameof(TextFieldModel.Value)));

                    if (validations.Any())
                    {
                        _scroll.ToElementById(dataField.FieldId);
                        break;
                    }
                }

                return;
            }

            SaveVisitorInfo();

            _state.ChangeState(TriggerType.Next);

            _navigation.ChangeScreen(_state.CurrentState);
        }

        internal void LoadDataFields(IEnumerable<DataFieldDto> data)
        {
            // Clearing first makes a repeated load replace the fields instead of appending to
            // them. A null source leaves the collection empty, which ShouldSkipScreen treats as a
            // screen to skip.
            DataFields.Fields.Clear();

            if (data == null) return;

            foreach (var dataField in data.Where(x => ApplicableDataFieldRule.IsValid(x, ScreenId, _state.Visitor.GetVisitorType())))
            {
                dataField.Value = _state.Visitor.FieldsData.GetValue(dataField.FieldId);
                dataField.LabelText = LabelTextHelper.GetLocalized(dataField, _localizer);

                var model = DataFieldConverter.ToModel(dataField);

                // Fields the converter cannot map come back as null and are dropped, so they count
                // as absent when deciding whether to skip.
                if (model != null)
                {
                    DataFields.Fields.Add(model);
                }
            }
        }

        private void SaveVisitorInfo()
        {
            foreach (var dataField in DataFields.Fields)
            {
                var value = DataFieldConverter.GetValue(dataField);

                _state.Visitor.AddOrReplaceCustomData(dataField.FieldId, value);
            }

            // Name fields belong to the details screen; another screen leaves the names alone.
            if (ScreenId != VisitorScreenId) return;

            // If this screen had no VisitorName field, any value saved earlier is removed so no
            // stale name remains; FirstName and LastName are handled the same way below.
            if (DataFields.Fields.All(x => x.FieldId != "VisitorName"))
            {
                _state.Visitor.RemoveCustomData("VisitorName");
            }

            if (DataFields.Fields.All(x => x.FieldId != "FirstName"))
            {
                _state.Visitor.RemoveCustomData("FirstName");
            }

            if (DataFields.Fields.All(x => x.FieldId != "LastName"))
            {
                _state.Visitor.RemoveCustomData("LastName");
            }
        }

        private bool ShouldSkipScreen()
        {
            // For example, three configured fields that all fail the applicability rule leave zero
            // models, so the screen is skipped.
            return DataFields.Fields == null || DataFields.Fields.Any() == false;
        }
    }
}
