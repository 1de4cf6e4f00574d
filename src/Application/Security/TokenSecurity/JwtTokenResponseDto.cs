/*
 * Mirrors a token response's snake_case JSON fields, including error, so the property names match
 * the JSON names exactly.
 */
namespace zalsaRel.SignInApp.WebApp.Application.Security.TokenSecurity;

public class JwtTokenResponseDto
{
    public string access_token { get; set; }
    public string token_type { set; get; }
    public string refresh_token { get; set; }
    public int expires_in { get; set; }
    public string error { get; set; }
}
