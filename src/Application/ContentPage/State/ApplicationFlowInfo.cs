/*
 * Holds the token id and flow type of the current flow, and exposes the token id as a guest id
 * only for the two visitor flow types, returning null otherwise.
 */
using zalsaRel.SignInApp.WebApi.Dto.Constants;

namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.State;

public class ApplicationFlowInfo
{
    public Guid TokenId { get; set; }

    public FlowType FlowType { get; set; }

    public Guid? GuestId => FlowType switch
    {
        FlowType.Visitor or FlowType.VisitorMobile => TokenId,
        _ => null
    };
}
