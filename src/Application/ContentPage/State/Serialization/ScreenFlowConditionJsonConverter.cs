/*
 * Rebuilds a tree of screen flow conditions from JSON, picking the DTO class from each object's
 * ConditionType property. ReadJson loads one object, and ConvertCondition recurses through the
 * OtherConditions arrays, so nested conditions of any depth become typed DTOs. Writing goes
 * through the serializer unchanged.
 */
using System.Linq;
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.State.Serialization;

public class ScreenFlowConditionJsonConverter : JsonConverter
{
    /// <summary>
    /// Property names looked up in each condition object; the JObject lookups are case-sensitive.
    /// </summary>
    private const string ConditionTokenExpectedValue = "ExpectedValue";
    private const string ConditionTokenType = "ConditionType";
    private const string ConditionTokenOther = "OtherConditions";
    private const string ConditionTokenDataFieldId = "DataFieldId";
    private const string ConditionTokenOperator = "Operator";
    private const string ConditionTokenSkip = "AllowToSkipActivityWhenUnsatisfied";

    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(ScreenFlowConditionBaseDTO);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
        JsonSerializer serializer)
    {
        if (reader.TokenType == JsonToken.Null) return null;
        if (reader.TokenType != JsonToken.StartObject) return null;

        JObject jObj = JObject.Load(reader);

        return ConvertCondition(jObj);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        serializer.Serialize(writer, value);
    }


    /// <summary>
    /// Called once per object, including each element of an OtherConditions array. An element whose
    /// ConditionType does not parse becomes a null entry in that array rather than failing the
    /// whole tree.
    /// </summary>
    private ScreenFlowConditionBaseDTO ConvertCondition(JToken conditionJsonToken)
    {
        bool success = Enum.TryParse(conditionJsonToken[ConditionTokenType].Value<string>(),
            out ConditionType conditionType);

        if (!success)
        {
            return null;
        }

        // For a DataFieldBased condition the operator is read with Enum.Parse, which throws on
        // unknown text, while an unknown ConditionType only gives null. Any other ConditionType
        // value also gives null.
        return conditionType switch
        {
            ConditionType.Other => new FallbackConditionDTO
            {
                OtherConditions = conditionJsonToken[ConditionTokenOther].Select(ConvertCondition).ToArray()
            },
            ConditionType.DataFieldBased => new DataFieldConditionDTO
            {
                ExpectedValue = conditionJsonToken[ConditionTokenExpectedValue].Value<string>(),
                DataFieldId = conditionJsonToken[ConditionTokenDataFieldId].Value<string>(),
                AllowToSkipActivityWhenUnsatisfied = conditionJsonToken[ConditionTokenSkip].Value<bool>(),
                Operator = (Operator)Enum.Parse(typeof(Operator), conditionJsonToken[ConditionTokenOperator].Value<string>())
            },
            _ => null
        };
    }
}
