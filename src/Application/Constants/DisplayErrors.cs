/*
 * Maps backend operation error codes to the localisation label ids shown to the user.
 */
using zalsaRel.SignInApp.WebApi.Dto.Backend;

namespace zalsaRel.SignInApp.WebApp.Application.Constants
{
    public static class DisplayErrors
    {
		public const string Unknown = "displaymessages_UnknownError";

		public const string InvalidTotp = "displaymessages_InvalidTotpCode";

		public const string InvalidIncompleteSession = "dialog_qrcode_notfound";

		/// <summary>
		/// Only InvalidTotp and InvalidIncompleteSession get their own label; every other code
		/// falls back to the unknown-error label.
		/// </summary>
		public static string FromBff(OperationErrorCode bffErrorCode)
		{
            return bffErrorCode switch
            {
                OperationErrorCode.InvalidTotp => DisplayErrors.InvalidTotp,
                OperationErrorCode.InvalidIncompleteSession => DisplayErrors.InvalidIncompleteSession,
                _ => DisplayErrors.Unknown,
            };
		}
    }
}
