/*
 * A flow node's screen: which kind it is, plus an enabled flag.
 */
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow.Interfaces;

public interface IDeviceScreen
{
    ScreenType ScreenType { get; }

    bool IsEnabled { get; }
}
