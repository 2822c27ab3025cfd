using System.Collections.Generic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a host scene and feeds it input lines, as a player at the console would.</summary>
public class Play
{
    public readonly Runner Runner = new Runner();

    public Play(string scene, int players = 1)
    {
        Runner.Start(scene, players);
    }

    public Play Feed(params string[] lines)
    {
        foreach (string line in lines) Runner.Feed(line);
        return this;
    }

    public Dictionary<string, string> Texts { get { return Runner.Texts(); } }
}
