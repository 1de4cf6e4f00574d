/*
 * Describes one uploaded file; conversion keeps Name, Type and Url, but not Id or Size.
 */
using System;

namespace zalsaRel.SignInApp.WebApp.Pages.Screens.LegalDocuments.Models;

public class UploadedFileModel
{
    public Guid Id { get; set; }
    public string? Name { get; set; }
    public double Size { get; set; }
    public string? Type { get; set; }
    public string? Url { get; set; }
}
