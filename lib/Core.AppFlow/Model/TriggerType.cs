/*
 * Triggers for FireTrigger; Back and PreviousButtonClicked alias Previous and NextButtonClicked
 * aliases Next, sharing their values.
 */
namespace zalsaRel.Core.AppFlow.Model;

public enum TriggerType
{
    Next,
    Previous,
    Reset,
    OpenVisitorDetailsScreen,
    OpenPictureTakingScreen,
    OpenHostSelectionScreen,
    OpenVisitorTypeSelectionScreen,
    Back = Previous,
    PreviousButtonClicked = Previous,
    NextButtonClicked = Next
}
