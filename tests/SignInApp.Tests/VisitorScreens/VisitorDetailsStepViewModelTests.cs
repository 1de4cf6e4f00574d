/*
 * Tests the visitor-details step and its additional-info subclass over a four-node flow, with a
 * validator that applies each field model's data-annotation attributes. OnScreen puts the state on
 * node 2 or node 3 and builds the matching view model. It then calls Load with the validator,
 * which fills DataFields from the site's field DTOs and the visitor's stored data. The tests set
 * field values, call OnNext and check what reaches FieldsData, where the flow stands, which
 * screens were announced and which field was scrolled to.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Localization;
using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.SiteConfiguration;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.SiteConfiguration.Personalization;
using zalsaRel.SignInApp.WebApi.Dto.Backend.VisitorInfo;
using zalsaRel.SignInApp.WebApi.Dto.Constants;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Application.Services.Scroll;
using zalsaRel.SignInApp.WebApp.Application.Validators;
using zalsaRel.SignInApp.WebApp.Pages.Screens.AdditionalInfo;
using zalsaRel.SignInApp.WebApp.Pages.Screens.Shared.DataFields.Models;
using zalsaRel.SignInApp.WebApp.Pages.Screens.VisitorDetails;
using Xunit;

namespace SignInApp.Tests.VisitorScreens;

public class VisitorDetailsStepViewModelTests
{
    private sealed class Labels : IStringLocalizer
    {
        public LocalizedString this[string name] => new(name, name);
        public LocalizedString this[string name, params object[] arguments] => throw new NotSupportedException();
        public IEnumerable<LocalizedString> GetAllStrings(bool includeParentCultures) => throw new NotSupportedException();
    }

    private sealed class Scroll : IScrollService
    {
        /// <summary>
        /// Keeps the ids that were scrolled to, in order.
        /// </summary>
        public List<string> Ids { get; } = new();
        public void ToElementById(string id) => Ids.Add(id);
    }

    // The fields' own validation attributes, as the form's object-graph validator runs them.
    private sealed class FieldValidator(DataFieldCollectionModel model) : IEditContextValidator
    {
        /// <summary>
        /// The form is valid only when no field has a message. All returns true on an empty field
        /// list, so no fields counts as valid.
        /// </summary>
        public bool Validate() => model.Fields.All(f => !Messages(f).Any());
        /// <summary>
        /// Every field identifier's model is cast to DataFieldModel; any other model type throws
        /// InvalidCastException.
        /// </summary>
        public IEnumerable<string> GetValidationMessages(FieldIdentifier id) => Messages((DataFieldModel)id.Model);

        private static IEnumerable<string> Messages(DataFieldModel field)
        {
            var results = new List<ValidationResult>();
            // Passing true runs every property's attributes, not only the Required ones.
            Validator.TryValidateObject(field, new ValidationContext(field), results, true);
            return results.Select(r => r.ErrorMessage);
        }
    }

    /// <summary>
    /// Screen ids get the prefix Screen_, so "Visitor" becomes Screen_Visitor. A field with a types
    /// list applies only to those visitor types, which is why Badge is absent for a Visitor.
    /// </summary>
    private static DataFieldDto F(string id, string screen, DataFieldType type, bool required = false, string[] types = null) =>
        new() { LabelId = "label", FieldId = id, ScreenId = "Screen_" + screen, Type = type, IsRequired = required, ApplicableVisitorTypes = types };

    // Load writes each field's value into its DTO, so every test gets its own.
    private static DataFieldDto[] Fields => new[]
    {
        F("VisitorName", "Visitor", DataFieldType.Text, true), F("EmailAddress", "Visitor", DataFieldType.Email),
        F("Badge", "Visitor", DataFieldType.Text, true, new[] { "Contractor" }),
        F("Purpose", "AdditionalInfo", DataFieldType.Dropdown), F("Departure", "AdditionalInfo", DataFieldType.Date),
    };

    private sealed record Setup(VisitorDetailsStepViewModel ViewModel, ContentPageState State, Scroll Scroll, List<ModelStates> Screens);

    // Welcome → VisitorDetails → VisitorCheckInForm → Success; the state stands on the screen of the view model.
    private static Setup OnScreen(bool additionalInfo, Dictionary<string, string> visitorData)
    {
        var state = new ContentPageState();
        state.Initialize(new InitializeAppDto
        {
            ScreenFlow = """
                { "Nodes": [
                  { "Id": 1, "State": "WelcomeMessage", "Screen": { "ScreenType": "Greetings" }, "Next": [ { "NodeId": 2 } ] },
                  { "Id": 2, "State": "VisitorDetails", "Screen": { "ScreenType": "BasicDetailsScan" }, "Next": [ { "NodeId": 3 } ] },
                  { "Id": 3, "State": "VisitorCheckInForm", "Screen": { "ScreenType": "AdditionalInfo" }, "Next": [ { "NodeId": 4 } ] },
                  { "Id": 4, "State": "Success", "Screen": { "ScreenType": "VirtualInProgress" } } ] }
                """,
            SiteConfiguration = new SiteConfigurationDto { Personalization = new() { DataFields = Fields } },
            VisitorInfo = new VisitorInfoDto { GeneralInformation = new() { FieldsData = visitorData } }
        }, Consumer.Browser, new ApplicationFlowInfo());
        // Two Next triggers reach VisitorDetails, and three reach VisitorCheckInForm.
        for (var i = additionalInfo ? 3 : 2; i > 0; i--) state.ChangeState(TriggerType.Next);

        var navigation = new ContentPageNavigation();
        var screens = new List<ModelStates>();
        navigation.OnScreenChanged += screens.Add;
        var scroll = new Scroll();
        // AdditionalInfoStepViewModel is used through its base type, so one setup and one set of
        // tests cover both screens.
        VisitorDetailsStepViewModel viewModel = additionalInfo
            ? new AdditionalInfoStepViewModel(navigation, state, scroll, new Labels())
            : new VisitorDetailsStepViewModel(navigation, state, scroll, new Labels());
        // The validator wraps the view model's DataFields collection, so it sees the field models
        // that Load fills in.
        viewModel.Load(new FieldValidator(viewModel.DataFields));
        return new Setup(viewModel, state, scroll, screens);
    }

    /// <summary>
    /// Single throws if the field is not shown or appears more than once.
    /// </summary>
    private static DataFieldModel Field(Setup s, string id) => s.ViewModel.DataFields.Fields.Single(f => f.FieldId == id);

    [Fact]
    public void Details_ShowTheTypesFields_Prefilled_AndSaveThem_DroppingNamesNotOnTheScreen()
    {
        // FirstName is stored but is not a details field, so saving drops it. Badge stays hidden
        // because the type is Visitor.
        var s = OnScreen(false, new() { ["VisitorType"] = "Visitor", ["EmailAddress"] = "ann@example.com", ["FirstName"] = "Old" });
        Assert.Equal(new[] { "VisitorName", "EmailAddress" }, s.ViewModel.DataFields.Fields.Select(f => f.FieldId));
        Assert.Equal("ann@example.com", ((EmailFieldModel)Field(s, "EmailAddress")).Value);

        ((TextFieldModel)Field(s, "VisitorName")).Value = "Ann Lee";
        s.ViewModel.OnNext();

        Assert.Equal("Ann Lee", s.State.Visitor.FieldsData["VisitorName"]);
        Assert.False(s.State.Visitor.FieldsData.ContainsKey("FirstName"));
        Assert.Equal(ModelStates.VisitorCheckInForm, s.State.CurrentState);
        Assert.Equal(new[] { ModelStates.VisitorCheckInForm }, s.Screens);
    }

    [Fact]
    public void AdditionalInfo_SavesItsOwnFields_InTheirStoredForm_AndLeavesTheNames()
    {
        // The additional-info screen leaves alone the names it does not own, such as FirstName.
        var s = OnScreen(true, new() { ["FirstName"] = "Ann", ["Purpose"] = "Meeting" });
        ((DateTimeFieldModel)Field(s, "Departure")).Value = new DateTime(2030, 5, 6);
        ((DropdownFieldModel)Field(s, "Purpose")).Value = "\u200B";

        s.ViewModel.OnNext();

        // Dates are stored as yyyy-MM-dd text, so 6 May 2030 becomes "2030-05-06".
        Assert.Equal("2030-05-06", s.State.Visitor.FieldsData["Departure"]);
        Assert.Null(s.State.Visitor.FieldsData["Purpose"]);
        Assert.Equal("Ann", s.State.Visitor.FieldsData["FirstName"]);
        Assert.Equal(ModelStates.Success, s.State.CurrentState);
    }

    [Fact]
    public void InvalidFields_StayUnsaved_AndTheFirstOneIsScrolledTo()
    {
        // A Contractor also gets the Badge field. The e-mail lacks an @, so EmailAddress fails
        // validation.
        var s = OnScreen(false, new() { ["VisitorType"] = "Contractor" });
        ((TextFieldModel)Field(s, "VisitorName")).Value = "Carl";
        ((EmailFieldModel)Field(s, "EmailAddress")).Value = "carl.example.com";

        s.ViewModel.OnNext();

        // Only the first invalid field is scrolled to. Nothing is saved, and the flow neither
        // moves nor announces a screen.
        Assert.Equal(new[] { "EmailAddress" }, s.Scroll.Ids);
        Assert.False(s.State.Visitor.FieldsData.ContainsKey("VisitorName"));
        Assert.Equal((ModelStates.VisitorDetails, 0), (s.State.CurrentState, s.Screens.Count));
    }
}
