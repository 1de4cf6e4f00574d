using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.PictureTaking;

public class PictureTakingStepBase : ComponentBase, IDisposable
{
    [Inject] protected PictureTakingStepViewModel ViewModel { get; set; }
    [Inject] protected IContentPageNavigation LayoutEvents { get; set; }

    protected override void OnInitialized()
    {
        LayoutEvents.OnPreviousScreen += OnPreviousAsync;
        LayoutEvents.OnNextScreen += OnNextScreenAsync;

        ViewModel.Load();
    }

    public void Dispose()
    {
        LayoutEvents.OnPreviousScreen -= OnPreviousAsync;
        LayoutEvents.OnNextScreen -= OnNextScreenAsync;
    }

    /// <summary>
    /// A new key gives a fresh file input after each pick, so picking the same picture again
    /// (after a cancelled crop) still raises OnChange.
    /// </summary>
    protected int FileInputKey { get; private set; }

    protected async Task OnPhotoSelectedAsync(InputFileChangeEventArgs args)
    {
        await ViewModel.OnPhotoSelectedAsync(args.File);
        FileInputKey++;
    }

    private Task OnPreviousAsync()
    {
        return InvokeAsync(() => ViewModel.OnPrevious());
    }

    private Task OnNextScreenAsync()
    {
        return InvokeAsync(() => ViewModel.OnNext());
    }
}
