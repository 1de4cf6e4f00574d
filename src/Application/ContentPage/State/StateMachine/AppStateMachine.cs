/*
 * Builds a screen-flow state machine from JSON and evaluates flow conditions against a bound
 * VisitorInfo. CreateFromJson is the only way to construct it, and BindVisitorInfo must be called
 * before any data-field condition is checked.
 */
using Stateless;
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;
using zalsaRel.SignInApp.WebApp.Application.ContentPage.State.Serialization;
using Newtonsoft.Json;
using Stateless.Graph;
using Stateless.Reflection;

namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.State.StateMachine
{
    public class AppStateMachine : AppStateMachineBase
    {
        private VisitorInfo _visitorInfo;

        private AppStateMachine(IScreenFlow screenFlow) : base(screenFlow)
        {
        }

        /// <summary>
        /// The custom converters read the screen and condition entries of the JSON; the tree
        /// restored from the DTO is named Default.
        /// </summary>
        public static AppStateMachine CreateFromJson(string flowJson)
        {
            var converters = new JsonConverter[]
            {
                new DeviceScreenJsonConverter(),
                new ScreenFlowConditionJsonConverter()
            };

            var dto = JsonConvert.DeserializeObject<ScreenFlowTreeDTO>(flowJson, converters);

            var screenFlow = new ScreenFlowTree("Default").RestoreFromDTO(dto);

            return new AppStateMachine(screenFlow);
        }

        public void BindVisitorInfo(VisitorInfo visitorInfo)
        {
            _visitorInfo = visitorInfo;
        }

        /// <summary>
        /// Only DataFieldCondition is evaluated; any other condition is false. VisitorType is
        /// checked against GetVisitorType, which falls back to Visitor; a FieldsData entry with the
        /// condition's id then decides the result, and a missing field gives false.
        /// </summary>
        protected override bool CheckCondition<T>(IFlowCondition<T> condition)
        {
            var result = false;

            if (condition is DataFieldCondition dataFieldCondition)
            {
                if (dataFieldCondition.DataFieldId == "VisitorType")
                {
                    result = dataFieldCondition.Check(_visitorInfo.GetVisitorType());
                }

                if (_visitorInfo.FieldsData != null && _visitorInfo.FieldsData.ContainsKey(dataFieldCondition.DataFieldId))
                {
                    result = dataFieldCondition.Check(_visitorInfo.FieldsData[dataFieldCondition.DataFieldId]);
                }
            }

            return result;
        }

        /// <summary>
        /// Writes the Stateless UML graph, after simplification, to DebugConsole.
        /// </summary>
        public static void BuildDotGraph(StateMachineInfo info)
        {
            var dotGraph = UmlDotGraph.Format(info);
            var simplifiedGraph = DotGraphSimplifier.Simplify(dotGraph);

            DebugConsole.WriteLine(simplifiedGraph);
        }
    }
}
