/*
 * Tests two upload view models that take a picked file from the uploader and send it through a
 * real BackendClient over BackendHttp, whose status and body each test sets. Picked builds the
 * uploader's event arguments around a memory stream, and State gives each view model a one-node
 * flow. The legal-document test checks the bytes sent and that only files the backend saved are
 * listed, with one toast when saving fails. The vaccination test checks that a failed check marks
 * the QR code invalid and ends loading.
 */
using System.Net;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Syncfusion.Blazor.Inputs;
using zalsaRel.SignInApp.WebApi.Dto.Backend.Initialization;
using zalsaRel.SignInApp.WebApi.Dto.Constants;
using zalsaRel.SignInApp.WebApp.Application.Clients.Backend;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State;
using zalsaRel.SignInApp.WebApp.Application.Notifications.Toast;
using zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Components.FileUpload;
using zalsaRel.SignInApp.WebApp.Pages.Screens.VaccinationCheck.Components.VaccinationQRCodeUpload;
using Xunit;

namespace SignInApp.Tests.Uploads;

public class PickedFileTests
{
    // A picked file as the uploader hands it on: read into a stream whose buffer outgrows the bytes.
    private static UploadChangeEventArgs Picked(string name, params byte[] bytes)
    {
        // After Write the stream's position is left at its end, yet the assertion on http.Files
        // expects exactly the written bytes to be sent.
        var stream = new MemoryStream();
        stream.Write(bytes);
        return new UploadChangeEventArgs { Files = { new UploadFiles { Stream = stream, FileInfo = new() { Name = name, Size = bytes.Length, Type = "png" } } } };
    }

    private static ContentPageState State()
    {
        var state = new ContentPageState();
        state.Initialize(new InitializeAppDto
        {
            ScreenFlow = """{ "Nodes": [ { "Id": 1, "State": "Success", "Screen": { "ScreenType": "VirtualInProgress" } } ] }""",
            SiteConfiguration = new()
        }, Consumer.Browser, new ApplicationFlowInfo());
        return state;
    }

    [Fact]
    public async Task ALegalDocumentFile_IsSentAsPicked_AndListedOnlyWhenTheBackendSavedIt()
    {
        // The body of a successful upload becomes the URL of the listed file.
        var http = new BackendHttp { Body = "files/pass" };
        var toasts = new ToastNotifications();
        var errors = new List<string>();
        // Every toast message is collected, so one failed upload should leave exactly one entry.
        toasts.OnShow += (_, message) => errors.Add(message);
        // Uses real resource-based labels from the assembly that holds BackendClient.
        var labels = new ResourceManagerStringLocalizerFactory(Options.Create(new LocalizationOptions()), NullLoggerFactory.Instance)
            .Create("Labels", typeof(BackendClient).Assembly.GetName().Name);
        var viewModel = new FileUploadLegalDocumentViewModel(new BackendClient(http), State(), toasts, labels);

        await viewModel.OnChange(Picked("pass.png", 1, 2, 3));
        Assert.Equal(new byte[] { 1, 2, 3 }, Assert.Single(http.Files));
        Assert.Equal("files/pass", Assert.Single(viewModel.LegalDocument.UploadedFiles).Url);

        (http.Status, http.Body) = (HttpStatusCode.InternalServerError, "error");
        await viewModel.OnChange(Picked("card.png", 4));
        Assert.Single(viewModel.LegalDocument.UploadedFiles);
        Assert.Single(errors);
    }

    [Fact]
    public async Task AVaccinationQr_TheBackendFailsToCheck_IsInvalid()
    {
        var viewModel = new VaccinationQRCodeUploadViewModel(State(), new BackendClient(new BackendHttp { Status = HttpStatusCode.BadGateway }));

        await viewModel.OnChange(Picked("qr.png", 1));

        // A BadGateway reply marks the QR code invalid, and loading is off again afterwards.
        Assert.True(viewModel.IsQrInvalid);
        Assert.False(viewModel.IsLoading);
    }
}
