/*
 * Drives the photo step's view model and the photo editor against a real content-page state built
 * from a three-node screen flow. Test doubles record the announced screens, the warnings and the
 * script calls. Each test builds a fresh setup and calls Load before acting, then asserts on the
 * state's current node and the screens the navigation announced. With the feature off, the tests
 * check that the photo screen is passed over in the direction of travel. With it on, they check
 * the required-photo rule on Next, and the editor test checks that repeated parameter sets create
 * the cropper once.
 */
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization.SiteConfiguration;
using zalsaRel.SignInApp.WebApi.Dto.Constants;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Application.Notifications.Modal;
using zalsaRel.SignInApp.WebApp.Application.Services;
using zalsaRel.SignInApp.WebApp.Pages.Screens.PictureTaking;
using zalsaRel.SignInApp.WebApp.Shared.Components.PhotoEditor;
using Xunit;

namespace SignInApp.Tests.PictureTaking;

public class PictureTakingStepTests
{
    /// <summary>
    /// Modal double that supports only warnings. It keeps each warning text in order, so a test can
    /// check which localized key was shown. The other two dialogs throw NotSupportedException, so
    /// any call to them surfaces as an exception.
    /// </summary>
    private sealed class Dialogs : IModalDialog
    {
        public List<string> Warnings { get; } = new();
        public Task<bool> ShowConfirmationDialogAsync(string text = null) => throw new NotSupportedException();
        public Task ShowWarningDialogAsync(string text = null) { Warnings.Add(text); return Task.CompletedTask; }
        public Task ShowInformationDialog(string title, string text) => throw new NotSupportedException();
    }

    private sealed class Labels : IStringLocalizer
    {
        /// <summary>
        /// Returns the key itself as the text, so the warning recorded by Dialogs is the resource
        /// key, such as picture_taking_photo_required.
        /// </summary>
        public LocalizedString this[string name] => new(name, name);
        public LocalizedString this[string name, params object[] arguments] => throw new NotSupportedException();
        public IEnumerable<LocalizedString> GetAllStrings(bool includeParentCultures) => throw new NotSupportedException();
    }

    /// <summary>
    /// Bundles the view model with the state, the dialogs and the screen list it was built over, so
    /// assertions can reach all of them.
    /// </summary>
    private sealed record Setup(PictureTakingStepViewModel ViewModel, ContentPageState State, Dialogs Dialogs, List<ModelStates> Screens);

    // Welcome → PictureTaking → Success; the state stands on the photo screen, entered by Next.
    private static Setup OnPhotoScreen(bool featureEnabled, bool photoRequired)
    {
        var state = new ContentPageState();
        // The flow is a double-dollar raw interpolated string. Single braces stay literal JSON,
        // and only the {{...}} hole is filled, with photoRequired written as a JSON true or false.
        state.Initialize(new InitializeAppDto
        {
            ScreenFlow = $$"""
                { "Nodes": [
                  { "Id": 1, "State": "WelcomeMessage", "Screen": { "ScreenType": "Greetings" }, "Next": [ { "NodeId": 2 } ] },
                  { "Id": 2, "State": "PictureTaking", "Screen": { "ScreenType": "PictureTaking", "IsPhotoRequired": {{(photoRequired ? "true" : "false")}} },
                    "Next": [ { "NodeId": 3 } ] },
                  { "Id": 3, "State": "Success", "Screen": { "ScreenType": "VirtualInProgress" } } ] }
                """,
            SiteConfiguration = new SiteConfigurationDto { Features = new() { PictureTaking = new() { IsEnabled = featureEnabled } } }
        }, Consumer.Browser, new ApplicationFlowInfo());
        // Two Next triggers are needed to stand on node 2, the PictureTaking node.
        state.ChangeState(TriggerType.Next);
        state.ChangeState(TriggerType.Next);

        var navigation = new ContentPageNavigation();
        var screens = new List<ModelStates>();
        // The subscription is made before the view model exists, so every screen the view model
        // announces lands in the list in order.
        navigation.OnScreenChanged += screens.Add;
        var dialogs = new Dialogs();
        return new Setup(new PictureTakingStepViewModel(navigation, state, null, dialogs, new Labels()), state, dialogs, screens);
    }

    /// <summary>
    /// With the feature off the step must not show. Moving forward it hands on to Success, and
    /// coming back it hands on to WelcomeMessage. In both cases exactly one screen change is
    /// announced.
    /// </summary>
    [Theory]
    [InlineData(false, ModelStates.Success)]
    [InlineData(true, ModelStates.WelcomeMessage)]
    public void FeatureOff_PassesTheScreenOver_InTheDirectionOfTravel(bool comingBack, ModelStates expected)
    {
        var s = OnPhotoScreen(featureEnabled: false, photoRequired: true);
        if (comingBack)
        {
            // Going on to Success and then back with Previous re-enters the photo node while
            // travelling backwards, which is the direction Load must honour.
            s.State.ChangeState(TriggerType.Next);
            s.State.ChangeState(TriggerType.Previous);
        }

        s.ViewModel.Load();

        Assert.Equal(expected, s.State.CurrentState);
        Assert.Equal(new[] { expected }, s.Screens);
    }

    /// <summary>
    /// The photo is required in both cases. Without a photo, OnNext stays on PictureTaking,
    /// announces no screen and warns once. With a photo, it moves to Success without a warning.
    /// </summary>
    [Theory]
    [InlineData(true, false, false)]
    [InlineData(true, true, true)]
    public async Task Next_WarnsAndStays_OnlyWhenARequiredPhotoIsMissing(bool photoRequired, bool hasPhoto, bool movesOn)
    {
        var s = OnPhotoScreen(featureEnabled: true, photoRequired);
        // The photo is placed on the visitor before Load, so the view model sees it when OnNext
        // runs.
        if (hasPhoto) s.State.Visitor.PhotoBitmap = new byte[] { 0xFF, 0xD8 };

        s.ViewModel.Load();
        await s.ViewModel.OnNext();

        Assert.Equal(movesOn ? ModelStates.Success : ModelStates.PictureTaking, s.State.CurrentState);
        Assert.Equal(movesOn ? new[] { ModelStates.Success } : Array.Empty<ModelStates>(), s.Screens);
        Assert.Equal(movesOn ? Array.Empty<string>() : new[] { "picture_taking_photo_required" }, s.Dialogs.Warnings);
    }

    // Records the scripts that the app calls.
    private sealed class Scripts : IJSRuntime
    {
        public List<string> Calls { get; } = new();
        /// <summary>
        /// Only the identifier is kept, not the arguments. Every call returns default(T), so the
        /// app receives null or zero results.
        /// </summary>
        public ValueTask<T> InvokeAsync<T>(string identifier, object[] args) { Calls.Add(identifier); return ValueTask.FromResult(default(T)); }
        /// <summary>
        /// The cancellable overload forwards to the other one, so calls through either path land in
        /// the same list.
        /// </summary>
        public ValueTask<T> InvokeAsync<T>(string identifier, CancellationToken token, object[] args) => InvokeAsync<T>(identifier, args);
    }

    /// <summary>
    /// Exposes the protected OnParametersSetAsync, so the test can run the component's
    /// parameter-set step without rendering it.
    /// </summary>
    private sealed class Editor : PhotoEditorModalBase
    {
        public Task SetParameters() => OnParametersSetAsync();
    }

    [Fact]
    public async Task TheEditor_CreatesTheCropperOncePerPhoto()
    {
        var scripts = new Scripts();
        // CropService is given the recording runtime, so every cropper script it invokes appears
        // in scripts.Calls.
        var editor = new Editor { Model = new PhotoEditorModel { PhotoUrl = "data:image/png;base64,AA==" }, CropService = new CropService(scripts) };

        // The parameters are set twice with the same model and photo, yet exactly one
        // createCropper call must be recorded.
        await editor.SetParameters();
        await editor.SetParameters();

        Assert.Equal(new[] { "cropper.createCropper" }, scripts.Calls);
    }
}
