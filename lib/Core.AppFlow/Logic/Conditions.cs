using zalsaRel.Core.AppFlow.Interfaces;

namespace zalsaRel.Core.AppFlow.Logic;

/// <summary>
/// Compares a data field's value with the expected one.
/// </summary>
public class DataFieldCondition : IFlowCondition<string>
{
    public string DataFieldId { get; init; }

    public string ExpectedValue { get; init; }

    public Operator Operator { get; init; }

    /// <summary>
    /// When unsatisfied, the edge leads past its target instead of being passed by.
    /// </summary>
    public bool AllowToSkipActivityWhenUnsatisfied { get; init; }

    public bool Check(string value) => (value == ExpectedValue) == (Operator == Operator.Equal);
}

/// <summary>
/// Holds when none of its other conditions holds; null entries are ignored.
/// </summary>
public class FallbackCondition
{
    /// <summary>
    /// Each a DataFieldCondition, a FallbackCondition or null.
    /// </summary>
    public object[] OtherConditions { get; init; }
}
