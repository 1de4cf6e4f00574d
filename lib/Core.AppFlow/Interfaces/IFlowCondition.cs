/*
 * A test of one value; AppStateMachineBase casts edge conditions to the string form.
 */
namespace zalsaRel.Core.AppFlow.Interfaces;

public interface IFlowCondition<T>
{
    bool Check(T value);
}
