/*
 * Serialized edge conditions, which ScreenFlowTree.RestoreCondition turns into DataFieldCondition
 * and FallbackCondition objects field by field, restoring a fallback's OtherConditions
 * recursively; ConditionType tags each subclass and cannot be set.
 */
namespace zalsaRel.Core.AppFlow.Logic;

public enum ConditionType
{
    Other,
    DataFieldBased
}

public enum Operator
{
    /// <summary>
    /// The default, being zero: the condition holds when the value equals ExpectedValue, and under
    /// NotEqual it holds when they differ.
    /// </summary>
    Equal,
    NotEqual
}

public abstract class ScreenFlowConditionBaseDTO
{
    public abstract ConditionType ConditionType { get; }
}

public class FallbackConditionDTO : ScreenFlowConditionBaseDTO
{
    public override ConditionType ConditionType => ConditionType.Other;

    public ScreenFlowConditionBaseDTO[] OtherConditions { get; set; }
}

public class DataFieldConditionDTO : ScreenFlowConditionBaseDTO
{
    public override ConditionType ConditionType => ConditionType.DataFieldBased;

    public string DataFieldId { get; set; }

    public string ExpectedValue { get; set; }

    public Operator Operator { get; set; }

    public bool AllowToSkipActivityWhenUnsatisfied { get; set; }
}
