/*
 * Actions a ServerInteractionsScreen names; ValidateVisitor, being zero, is the default.
 */
namespace zalsaRel.Core.AppFlow.Model;

public enum ServerAction
{
    ValidateVisitor
}
