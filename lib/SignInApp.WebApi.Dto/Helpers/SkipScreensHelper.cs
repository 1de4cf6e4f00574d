using System;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.SignInApp.WebApi.Dto.Helpers;

public static class SkipScreensHelper
{
    /// <summary>
    /// A screen to skip, given by its ModelStates name; an unknown name throws.
    /// </summary>
    public static ModelStates ToModelState(string screen)
    {
        return Enum.Parse<ModelStates>(screen);
    }
}
