using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The jobs, through the scripts in the scenes as example/ builds them, with the backend stand-in.
public class GameTests
{
    // The backend stand-in, started once for the run; where one runs already, that one serves.
    static GameTests()
    {
        // Wait wraps a failed start, such as port 80 already being in use, in an
        // AggregateException.
        try { FuzzyRobot.Backend.Create(new string[0]).StartAsync().Wait(); }
        catch (AggregateException) { }
    }

    /// <summary>
    /// New names for each test instance, so accounts in the shared backend do not collide: u plus
    /// nine hex digits, and a five-digit gamertag that SignUp types with xyz appended, which the
    /// tests expect the field to drop.
    /// </summary>
    readonly string user = "u" + Guid.NewGuid().ToString("N")[..9], tag = Guid.NewGuid().ToString("N")[..5];

    public GameTests()
    {
        // Frames run ten times faster than real time. The statics carry over from earlier tests,
        // and Volume starts at -1 so that waiting for 0 shows a value was loaded.
        Engine.speed = 10;
        (GameManager.gameStarted, DropdownSetting.difficulty, VolumeSetting.Volume) = (false, null, -1);
        Scenes.Start();
    }

    static void Do(params string[] lines) => Array.ForEach(lines, Scenes.Do);
    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// Keeps the lines of Texts that begin with the object's name and a colon, with that prefix
    /// cut: "Score: 1 [white]" gives "1 [white]".
    /// </summary>
    static string[] Shown(string name) => Scenes.Texts().Split('\n').Where(l => l.StartsWith(name + ": ")).Select(l => l[(name.Length + 2)..]).ToArray();
    /// <summary>
    /// The raw text of one TMP_Text split into lines, the form the leaderboard lists come in.
    /// </summary>
    static string[] Lines(string name) => GameObject.Find(name).GetComponent<TMPro.TMP_Text>().text.Split('\n');
    /// <summary>
    /// Single fails unless exactly one Message object is shown.
    /// </summary>
    static string Message => Shown("Message").Single();

    // Frames until done, for at most that much game time (a tenth of it real).
    static void Until(Func<bool> done, float seconds = 20)
    {
        // At 60 frames per game second, the default 20 seconds allows at most 1200 frames; when
        // done never holds, the assert prints the scene's texts.
        for (int i = 0; i < seconds * 60 && !done(); i++)
            Engine.Step();
        Assert.True(done(), Scenes.Texts());
    }

    /// <summary>
    /// The click on SignupButton leaves Login for Signup; each Tab moves to the next field and
    /// Return submits.
    /// </summary>
    void SignUp(string password, string confirm, string name = null, string gamertag = null) =>
        Do("click SignupButton", "type " + (name ?? user), "key Tab", "type " + (gamertag ?? tag) + "xyz", "key Tab", "type " + password, "key Tab", "type " + confirm, "key Return");

    // Whether the backend answers the account's settings, which WebSignup stores once the account is made.
    static readonly HttpClient http = new HttpClient();
    /// <summary>
    /// GetCurrentSettings answers the difficulty and volume on two lines. Before insertSetting
    /// fills them both are null, so the answer is a bare newline that trims to empty, and an
    /// unknown user also gives empty.
    /// </summary>
    static bool HasSettings(string name) => http.PostAsync("http://localhost/fuzzy-robot/GetCurrentSettings.php",
        new FormUrlEncodedContent(new Dictionary<string, string> { ["loginUser"] = name })).Result.Content.ReadAsStringAsync().Result.Trim() != "";

    // Signed up with the password "secret", back in Login once WebSignup has stored the default settings.
    void SignedUp(string name = null, string gamertag = null)
    {
        SignUp("secret", "secret", name, gamertag);
        Until(() => Message == "Signup Success." && HasSettings(name ?? user), 100);
        Do("click BackButton");
    }

    static void LogIn(string name, string password) => Do("type " + name, "key Tab", "type " + password, "key Return");

    void LoggedIn(string name = null, string gamertag = null)
    {
        SignedUp(name, gamertag);
        LogIn(name ?? user, "secret");
        // Logged in means Main shows the gamertag and DropdownSetting holds the difficulty, which
        // the constructor reset to null.
        Until(() => Scene == "Main" && Shown("Gamertag").Single() != "" && DropdownSetting.difficulty != null);
    }

    // Ends a round with that score, as DetectBox does when an enemy reaches the player.
    static void EndRound(int score)
    {
        // Calls GameManager directly, skipping play; the three seconds of frames let the end of
        // the round play out before the next command.
        GameManager manager = UnityEngine.Object.FindObjectOfType<GameManager>();
        manager.updateScore(score);
        manager.gameEnd();
        Do("wait 3");
    }

    [Fact]
    public void TypingStartStartsTheGameAndAWrongLetterResetsTheWord()
    {
        // Builds by hand only what GamePlay is given here: a tagged Player, a Canvas with an
        // Animator, and the word object.
        new GameObject("Player") { tag = "Player" };
        Animator animator = new GameObject("Canvas") { tag = "Canvas" }.AddComponent<Animator>();
        var start = new GameObject("Start");
        Text text = start.AddComponent<Text>();
        text.text = "start";
        GamePlay play = start.AddComponent<GamePlay>();
        // This frame sends Start to the new behaviours before any letter is typed.
        Engine.Step();

        // s and t match but x does not, so the text stays "start" and the pointer goes back to 0.
        foreach (char c in "stx")
            Engine.Step(c.ToString());
        Assert.Equal(("start", 0), (text.text, play.pointer));
        Assert.False(GameManager.gameStarted);

        foreach (char c in "start")
            Engine.Step(c.ToString());
        Assert.True(GameManager.gameStarted);
        Assert.True(animator.GetBool("gameStart"));
    }

    [Fact]
    public void SignUpShowsTheBackendsAnswerAndRefusesATakenUsername()
    {
        SignUp("secret", "secreT");
        Until(() => Message == "Passwords do not match.");
        // The xyz is gone from the gamertag, and the six-letter password shows as six stars.
        Assert.Equal((tag, "******"), (Shown("Gamertag").Single(), Shown("Password").Single()));

        // Clicking selects ConfirmPassword alone, so only that field is retyped.
        Do("click ConfirmPassword", "type secret", "key Return");
        Until(() => Message == "Signup Success.");
        Do("wait 10");
        Assert.Equal("Signup Success.", Message);

        Do("click BackButton");
        SignUp("other", "other");
        Until(() => Message == "Username is already taken.");
    }

    [Fact]
    public void LogInRefusesAWrongPasswordThenGreetsThePlayerWithTheirSettings()
    {
        SignedUp();
        LogIn(user, "wrong");
        Until(() => Message == "Wrong username or password.");
        Assert.Equal("Login", Scene);

        Do("click Password", "type secret", "key Return");
        Until(() => Scene == "Main" && Shown("Gamertag").Single() != "");
        Assert.Equal(($"Hello {user}!", $"Your gamertag : #{tag}"), (Shown("Greeting").Single(), Shown("Gamertag").Single()));
        Until(() => DropdownSetting.difficulty == "Normal" && VolumeSetting.Volume == 0);
    }

    [Fact]
    public void ARoundShootsTypedWordsAndEndsWhenAnEnemyReachesThePlayer()
    {
        LoggedIn();
        Do("type start");
        // Word lines read like "word [white]", a suffix eight characters long, so a length over 8
        // means a non-empty word, and [..^8] strips the suffix.
        Until(() => Shown("Word").Any(w => w.Length > 8));
        string word = Shown("Word").First(w => w.Length > 8)[..^8];
        GamePlay play = UnityEngine.Object.FindObjectsOfType<GamePlay>().Single(p => p.GetComponent<Text>().text == word);
        // The right first letter and then a wrong one put the word back to its full text, with the
        // pointer at 0.
        Do("type " + word[0] + "#");
        Assert.Equal((word, 0), (play.GetComponent<Text>().text, play.pointer));

        // The ship moves after the shot; the bullet follows it there, before the next wave comes.
        Do("type " + word);
        Transform ship = play.enemy.transform;
        ship.position = new Vector3(ship.position.x + (ship.position.x > 0 ? -3 : 3), ship.position.y, 0);
        Until(() => Shown("Score").Single() == "1 [white]", 2);
        Until(() => GameObject.Find("Explosion") == null);
        // Up to 40 seconds for an enemy to reach the player and the panel to open with the final
        // score.
        Until(() => Shown("FinalScore").SingleOrDefault() == "1 [white]", 40);
        Assert.Empty(Shown("Start"));

        // A boss that spawned after the end is alive when the scene is left; the next round still gets enemies.
        BlockSpawner.bossAlive = true;
        Do("click Restart", "wait 0.1");
        Assert.Equal(("Main", "start [white]"), (Scene, Shown("Start").Single()));
        Do("wait 0.5", "type start");
        Until(() => Shown("Word").Any(w => w.Length > 8));
    }

    [Fact]
    public void SettingsAreStoredAndTheNextLoginAndRoundUseThem()
    {
        LoggedIn();
        Do("click Settings");
        // Settings shows the gamertag without the # that Main adds.
        Assert.Equal(("Normal", $"Your gamertag : {tag}"), (Shown("Difficulty").Single(), Shown("Gamertag").Single()));
        Do("set Difficulty Hard", "set Volume -20");
        UnityEngine.Object.FindObjectOfType<VolumeSetting>().audioMixer.GetFloat("Volume", out float mixed);
        Assert.Equal(("Hard", -20f, -20f), (DropdownSetting.difficulty, VolumeSetting.Volume, mixed));
        // An unknown option throws from Command and leaves Hard chosen.
        Assert.Throws<ArgumentException>(() => Do("set Difficulty Extreme"));
        Assert.Equal(("Hard", "Hard"), (DropdownSetting.difficulty, Shown("Difficulty").Single()));

        // One second of frames for Save's request before leaving; the statics are then cleared, so
        // the next wait proves that login loaded Hard and -20.
        Do("click Save", "wait 1", "click Back", "click Logout");
        (DropdownSetting.difficulty, VolumeSetting.Volume) = (null, 0);
        LogIn(user, "secret");
        Until(() => Scene == "Main" && DropdownSetting.difficulty == "Hard" && VolumeSetting.Volume == -20);
        Do("wait 0.5", "type start");
        // -20 dB as a linear volume is 10^(-20/20) = 0.1.
        Assert.Equal(0.1f, UnityEngine.Object.FindObjectOfType<setAudio>().audioSource.volume, 0.001f);
        Until(() => Shown("BossWord").Any(w => w.Length > 8));
    }

    [Fact]
    public void AchievementsShowWhatTheAccountEarnedInTwoCategories()
    {
        LoggedIn();
        EndRound(1);
        Do("click Menu", "click Achievements");
        Until(() => Shown("Title").Contains("First Round [white]"));
        Assert.DoesNotContain("First Step [white]", Shown("Title"));
        // Seventeen titles are expected across the shown lists, and after one round with a score
        // of 1, First Round is white.
        Assert.Equal(11 + 6, Shown("Title").Length);

        Do("click OtherButton", "key W");
        Assert.Null(GameObject.Find("GeneralCategory"));
        Assert.Contains("Too Easy [grey]", Shown("Title"));
        Do("click GeneralButton");
        Assert.Null(GameObject.Find("Other"));
        Assert.Contains("First Blood [white]", Shown("Title"));
    }

    [Fact]
    public void TheLeaderboardListsTheBestScoresAcrossAccounts()
    {
        // A second account whose names differ from this one's only in the first character.
        string other = "v" + user[1..], otherTag = "x" + tag[1..];
        LoggedIn(other, otherTag);
        // Scores this high put both accounts in the backend's top ten, which is all that ReadScore
        // lists.
        EndRound(700001);
        Do("click Logout");
        LoggedIn();
        EndRound(700002);
        Do("click Menu", "click Leaderboard");
        Until(() => Shown("YourScore").Single() == "700002");
        string[] scores = Lines("Scores"), tags = Lines("Tags");
        int mine = Array.IndexOf(tags, tag), theirs = Array.IndexOf(tags, otherTag);
        // Both lists share one order, best first, so the higher score's tag comes earlier.
        Assert.True(mine >= 0 && mine < theirs);
        Assert.Equal(("700002", "700001"), (scores[mine], scores[theirs]));
    }

    [Fact]
    public void UnlockedSkinsShowAndThePlayerFliesTheChosenOne()
    {
        LoggedIn();
        // Earned directly through BlockSpawner; the second of frames lets its request finish.
        UnityEngine.Object.FindObjectOfType<BlockSpawner>().EarnUnlockables("Complete 10 waves at any difficulty", "Big Boss");
        Do("wait 1", "click Unlockables");
        Until(() => UnityEngine.Object.FindObjectOfType<Skinmanager>().using_skins.Count == 2);
        // The preview starts on Unseen, whose title is grey because it was not earned.
        Assert.Equal(("sprite Unseen", "Unseen [grey]"), (Shown("Preview").Single(), Shown("Title").Single()));

        Do("click Next");
        // Big Boss was earned above, so its title is white.
        Assert.Equal(("sprite Big Boss", "Big Boss [white]"), (Shown("Preview").Single(), Shown("Title").Single()));
        Do("click Next", "click Previous", "click Play");
        // Play carries the chosen skin into Main, where the Player shows it.
        Assert.Equal(("Main", "sprite Big Boss"), (Scene, Shown("Player").Single()));
    }
}
