using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // The backend stand-in, started once for the run; where one runs already, that one serves.
    static GameTests()
    {
        try { FuzzyRobot.Backend.Create(new string[0]).StartAsync().Wait(); }
        catch (System.AggregateException) { }
    }

    public GameTests()
    {
        string dir = System.AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "src", "Assets")))
            dir = Path.GetDirectoryName(dir);
        Directory.SetCurrentDirectory(Path.Combine(dir, "src"));
        Engine.speed = 10;
        GameManager.gameStarted = false;
    }

    [Fact]
    public void TypingStartStartsTheGameAndAWrongLetterResetsTheWord()
    {
        new GameObject("Player") { tag = "Player" };
        Animator animator = new GameObject("Canvas") { tag = "Canvas" }.AddComponent<Animator>();
        var start = new GameObject("Start");
        Text text = start.AddComponent<Text>();
        text.text = "start";
        GamePlay play = start.AddComponent<GamePlay>();
        Engine.Step();

        foreach (char c in "stx")
            Engine.Step(c.ToString());
        Assert.Equal(("start", 0), (text.text, play.pointer));
        Assert.False(GameManager.gameStarted);

        foreach (char c in "start")
            Engine.Step(c.ToString());
        Assert.True(GameManager.gameStarted);
        Assert.True(animator.GetBool("gameStart"));
    }
}
