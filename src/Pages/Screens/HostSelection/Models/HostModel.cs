/*
 * Display data for one host: backend id, name, division, picture URL and a DisplayUrl that starts
 * as a bundled default avatar.
 */
namespace zalsaRel.SignInApp.WebApp.Pages.Screens.HostSelection.Models
{
    public class HostModel
    {
        public const string         DefaultImage = "assets/icons/host-avatar-default.svg";

        public int Id { get; set; }
        public string FullName { get; set; }
        public string Division { get; set; }
        public string PictureUrl { get; set; }
        public string DisplayUrl { get; set; } = DefaultImage;
    }
}
