/*
 * Builds absolute backend URLs for host images, stored files and proxied files.
 */
using System;
using System.Web;

namespace zalsaRel.SignInApp.WebApp.Application.Clients.Backend
{
    public class BackendUrl
    {
        private readonly Uri _backendUrl;

        public BackendUrl(Uri backendUrl)
        {
            _backendUrl = backendUrl;
        }

        public string GetHostPictureUrl(Guid customerId, Guid siteId, int hostId) => new Uri(_backendUrl, $"images/host?customerId={customerId}&siteId={siteId}&hostId={hostId}").ToString();

        public string GetFilePictureUrl(string imageId) => new Uri(_backendUrl, $"images/{imageId}").ToString();

        public string ToFileProxyUrl(string url) => new Uri(_backendUrl, $"fileproxy?url={HttpUtility.UrlEncode(url)}").ToString();
    }
}
