/*
 * Shrinks a state machine graph in DOT text for display. It deletes lines for back, reset and
 * quick-change transitions, drops the host-not-found branch and renames a few labels. Being
 * abstract with a protected constructor, the class is used only through the static Simplify.
 */
using System.Text.RegularExpressions;
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.SignInApp.WebApp.Application.ContentPage.State.StateMachine;

public abstract class DotGraphSimplifier
{
    public static string Simplify(string graph)
    {
        Regex prevStepsRegex = new Regex("^.+\"PrevStep\".+$",
            RegexOptions.Compiled | RegexOptions.Multiline);
        Regex resetRegex = new Regex("^.+\"Reset\".+$",
            RegexOptions.Compiled | RegexOptions.Multiline);
        Regex changeTypeRegex = new Regex("^.+\"ChangeVisitorType\".+$",
            RegexOptions.Compiled | RegexOptions.Multiline);
        Regex changeDetailsRegex = new Regex("^.+\"ChangeVisitorDetails\".+$",
            RegexOptions.Compiled | RegexOptions.Multiline);
        Regex changePictureRegex = new Regex("^.+\"ChangePicture\".+$",
            RegexOptions.Compiled | RegexOptions.Multiline);
        // Singleline lets the match span lines. The lazy .+? stops at the first FlowCompleted_
        // node line after a HostNotFound_ id of one to three digits, removing everything between.
        Regex hostNotFoundRegex = new Regex("HostNotFound_\\d{1,3}.+?FlowCompleted_\\d+\"];",
            RegexOptions.Compiled | RegexOptions.Singleline);


        //remove host not found
        graph = hostNotFoundRegex.Replace(graph, "");

        //remove previous step transitions
        graph = prevStepsRegex.Replace(graph, "");

        //remove reset transitions
        graph = resetRegex.Replace(graph, "");

        //remove quick next option states
        graph = changeTypeRegex.Replace(graph, "");
        graph = changeDetailsRegex.Replace(graph, "");
        graph = changePictureRegex.Replace(graph, "");

        //set to top bottom direction
        graph = graph.Replace("rankdir=\"LR\"", "rankdir=\"TB\"").Replace("\n\n","\n").Replace("_other_", "ELSE")
            .Replace("\"NextStep", "\"Next");

        return graph;
    }

    protected DotGraphSimplifier()
    {
    }
}
