using Blazored.Modal;
using Blazored.Modal.Services;
using Microsoft.Extensions.Localization;
using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApp.Application;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Application.Helpers;
using zalsaRel.SignInApp.WebApp.Application.Notifications.Modal;
using zalsaRel.SignInApp.WebApp.Shared.Components.PhotoEditor;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.PictureTaking;

/// <summary>
/// Backs the photo screen: the visitor takes a photo, crops it in the photo editor, or keeps the
/// current one; without one, Next goes on only when the screen does not require a photo.
/// </summary>
public class PictureTakingStepViewModel
{
    // The picture is scaled down in the browser first, so a phone camera's photo stays small.
    private const int MaxPhotoSide = 1024;
    private const long MaxFileSize = 10 * 1024 * 1024;

    private readonly IContentPageNavigation _navigation;
    private readonly IContentPageState _state;
    private readonly IModalService _modalService;
    private readonly IModalDialog _modalDialog;
    private readonly IStringLocalizer _localizer;

    public PictureTakingScreen Parameters { get; private set; }

    public string PhotoSrc => VisitorPhotoHelper.GetPhotoSrc(_state.Visitor.PhotoBitmap);

    public PictureTakingStepViewModel(IContentPageNavigation navigation, IContentPageState state, IModalService modalService,
        IModalDialog modalDialog, IStringLocalizer localizer)
    {
        _navigation = navigation;
        _state = state;
        _modalService = modalService;
        _modalDialog = modalDialog;
        _localizer = localizer;
    }

    public void Load()
    {
        Parameters = _state.CurrentParameters as PictureTakingScreen ?? new PictureTakingScreen();

        // With the feature off the screen is passed over in the direction the visitor was moving.
        if (_state.SiteConfiguration.Features.PictureTaking.IsEnabled == false)
        {
            if (_state.PreviousTriggerType == TriggerType.Previous)
            {
                OnPrevious();
            }
            else
            {
                MoveNext();
            }

            return;
        }

        _navigation.ChangeButtons(new List<LayoutButtonType> { LayoutButtonType.Previous, LayoutButtonType.Next });
    }

    /// <summary>
    /// Opens the chosen picture in the photo editor; a cancelled edit keeps the current photo.
    /// </summary>
    public async Task OnPhotoSelectedAsync(IBrowserFile file)
    {
        string photoUrl;
        try
        {
            _navigation.SetLoading(true);

            var image = await file.RequestImageFileAsync("image/jpeg", MaxPhotoSide, MaxPhotoSide);
            await using var stream = image.OpenReadStream(MaxFileSize);
            using var memory = new MemoryStream();
            await stream.CopyToAsync(memory);
            photoUrl = "data:image/jpeg;base64," + Convert.ToBase64String(memory.ToArray());
        }
        catch (Exception ex)
        {
            DebugConsole.WriteError(ex);
            return;
        }
        finally
        {
            _navigation.SetLoading(false);
        }

        var parameters = new ModalParameters();
        parameters.Add(nameof(PhotoEditorModal.Model), new PhotoEditorModel { PhotoUrl = photoUrl });
        var options = new ModalOptions { HideHeader = true, HideCloseButton = true };
        var result = await _modalService.Show<PhotoEditorModal>(string.Empty, parameters, options).Result;

        if (!result.Cancelled)
        {
            _state.Visitor.PhotoBitmap = VisitorPhotoHelper.GetPhotoByteArray(result.Data as string);
        }
    }

    public void OnPrevious()
    {
        _state.ChangeState(TriggerType.Previous);

        _navigation.ChangeScreen(_state.CurrentState);
    }

    public async Task OnNext()
    {
        if (Parameters.IsPhotoRequired && _state.Visitor.PhotoBitmap == null)
        {
            await _modalDialog.ShowWarningDialogAsync(_localizer["picture_taking_photo_required"]);
            return;
        }

        MoveNext();
    }

    private void MoveNext()
    {
        _state.ChangeState(TriggerType.Next);

        _navigation.ChangeScreen(_state.CurrentState);
    }
}
