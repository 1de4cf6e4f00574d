/*
 * Error codes carried in InitializeAppDto.ErrorCode; InvalidTotp is zero.
 */
namespace zalsaRel.SignInApp.WebApi.Dto.Backend;

public enum OperationErrorCode
{
    InvalidTotp,
    InvalidIncompleteSession,
    SignInStartFromUtcTooEarlyOrLate,
    SignInDeviceWrongStartTime
}
