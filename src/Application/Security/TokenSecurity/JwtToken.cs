/*
 * Holds an access token and a refresh token with a UTC validity time, built from a token endpoint
 * response.
 */
using zalsaRel.SignInApp.WebApi.Dto.Constants;

namespace zalsaRel.SignInApp.WebApp.Application.Security.TokenSecurity
{
    public class JwtToken
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public DateTime ValidUntilUtc { get; set; }

        /// <summary>
        /// A missing access token also counts as expired.
        /// </summary>
        public bool IsExpired => string.IsNullOrEmpty(AccessToken) || ValidUntilUtc < DateTime.UtcNow;

        public static DateTime ValidUntilFromExpiry(int expiresIn)
        {
            // Subtracts a 60-second margin so the token counts as expired early; for example,
            // expires_in 3600 gives a validity of now plus 3540 seconds.
            return DateTime.UtcNow.AddSeconds(expiresIn - 60);
        }

        public JwtToken() { }
        public JwtToken(JwtTokenResponseDto dto)
        {
            AccessToken = dto.access_token;
            RefreshToken = dto.refresh_token;
            ValidUntilUtc = JwtToken.ValidUntilFromExpiry(dto.expires_in);
        }
    }
}
