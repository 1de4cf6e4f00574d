/*
 * Builds the WebAssembly host, resolves the backend address and registers services, view models,
 * localization and modals. It then builds the host, sets the culture from configuration and runs.
 */
using Blazored.Modal;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.Localization;
using zalsaRel.SignInApp.WebApp;
using zalsaRel.SignInApp.WebApp.Application.Clients.Backend;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Navigation;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.Services.InitialData;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Application.Notifications.Modal;
using zalsaRel.SignInApp.WebApp.Application.Notifications.Toast;
using zalsaRel.SignInApp.WebApp.Application.Services;
using zalsaRel.SignInApp.WebApp.Application.Services.Scroll;
using zalsaRel.SignInApp.WebApp.Pages;
using zalsaRel.SignInApp.WebApp.Pages.Components.Footer;
using zalsaRel.SignInApp.WebApp.Pages.Components.Header;
using zalsaRel.SignInApp.WebApp.Pages.Screens.AdditionalInfo;
using zalsaRel.SignInApp.WebApp.Pages.Screens.Final;
using zalsaRel.SignInApp.WebApp.Pages.Screens.Final.Components.SignIn;
using zalsaRel.SignInApp.WebApp.Pages.Screens.GenericText;
using zalsaRel.SignInApp.WebApp.Pages.Screens.Greetings;
using zalsaRel.SignInApp.WebApp.Pages.Screens.HostSelection;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.FileUpload;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.SignatureDialog;
using zalsaRel.SignInApp.WebApp.Pages.Screens.PictureTaking;
using zalsaRel.SignInApp.WebApp.Pages.Screens.ReturningMeetingDetails;
using zalsaRel.SignInApp.WebApp.Pages.Screens.ServerInteractions;
using zalsaRel.SignInApp.WebApp.Pages.Screens.Summary;
using zalsaRel.SignInApp.WebApp.Pages.Screens.VaccinationCheck;
using zalsaRel.SignInApp.WebApp.Pages.Screens.VaccinationCheck.Components.VaccinationQRCodeUpload;
using zalsaRel.SignInApp.WebApp.Pages.Screens.VisitorDetails;
using zalsaRel.SignInApp.WebApp.Pages.Screens.VisitorSearch;
using zalsaRel.SignInApp.WebApp.Pages.Screens.VisitorTypeSelection;
using zalsaRel.SignInApp.WebApp.Pages.Screens.YesNoChoice;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");

var config = builder.Configuration;
// A relative BackendUrl is resolved against the page's base address; an absolute one replaces it.
var backendUri = new Uri(new Uri(builder.HostEnvironment.BaseAddress), config["BackendUrl"]);
var services = builder.Services;

// Named client whose base address is the backend; BackendUrl carries the same address for other
// services.
services.AddHttpClient("ServerAPI", client => client.BaseAddress = backendUri);
services.AddSingleton(new BackendUrl(backendUri));
services.AddSingleton<IBackendClient, BackendClient>();
// State and navigation are singletons, so every screen's view model reads and moves the same flow.
services.AddSingleton<IContentPageState, ContentPageState>();
services.AddSingleton<IContentPageNavigation, ContentPageNavigation>();
services.AddSingleton<IToastNotifications, ToastNotifications>();
services.AddSingleton<IScrollService, ScrollService>();
// In WebAssembly a scoped service lives as long as the app, like a singleton.
services.AddScoped<IModalDialog, ModalDialog>();
services.AddScoped<CultureService>();
services.AddScoped<InitialDataService>();
services.AddTransient<CropService>();
services.AddTransient<PdfJsService>();
// Built by a factory, since the API key comes from configuration rather than from the container.
services.AddTransient(sp => new VideoPlayerService(sp.GetRequiredService<IJSRuntime>(), config["BitmovinApiKey"]));

// View models are transient: each created component gets a fresh one, so a screen starts over
// whenever it is shown again.
services.AddTransient<ContentPageViewModel>();
services.AddTransient<MainHeaderViewModel>();
services.AddTransient<MainFooterViewModel>();
services.AddTransient<GreetingsStepViewModel>();
services.AddTransient<VisitorSearchStepViewModel>();
services.AddTransient<VisitorTypeSelectionStepViewModel>();
services.AddTransient<VisitorDetailsStepViewModel>();
services.AddTransient<AdditionalInfoStepViewModel>();
services.AddTransient<VaccinationCheckStepViewModel>();
services.AddTransient<VaccinationQRCodeUploadViewModel>();
services.AddTransient<HostSelectionStepViewModel>();
services.AddTransient<FileUploadLegalDocumentViewModel>();
services.AddTransient<SignatureViewModel>();
services.AddTransient<ServerInteractionsViewModel>();
services.AddTransient<SummaryStepViewModel>();
services.AddTransient<FinalStepViewModel>();
services.AddTransient<SignInComponentViewModel>();
services.AddTransient<ReturningMeetingDetailsStepViewModel>();
services.AddTransient<LegalDocumentsStepViewModel>();
services.AddTransient<YesNoChoiceStepViewModel>();
services.AddTransient<GenericTextStepViewModel>();
services.AddTransient<PictureTakingStepViewModel>();

services.AddLocalization(options => options.ResourcesPath = "Resources");
// Every plain IStringLocalizer injection gets the "Labels" resources from this assembly, found
// under the Resources path.
services.AddTransient(sp => sp.GetRequiredService<IStringLocalizerFactory>().Create("Labels", typeof(Program).Assembly.GetName().Name));
// Supplies the IModalService that the view models use for their dialogs.
services.AddBlazoredModal();

var host = builder.Build();

// The culture is set before RunAsync so that the satellite resources of that culture are loaded.
await host.Services.GetRequiredService<CultureService>().Initialize(
    config["Cultures:Default"], config.GetSection("Cultures:Available").Get<string[]>());

// Runs only after the culture has been set.
await host.RunAsync();
