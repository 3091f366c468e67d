// The host's part, which the Unity player does: each scene's objects, built in code as the scene file would hold them
// (sprites are blank placeholders), and the console's commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds every scene in code from small helpers and registers each builder with SceneManager under
/// its scene name. Start must run first, since it sets the assets path and loads Login; then Do
/// feeds one console command and Texts reports what the scene shows. The builders only create
/// objects and wire fields and listeners, and each script's Start message comes from a later
/// Engine.Step.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The colour of a card's texts until they are earned; Texts calls any Text whose red, green or
    /// blue is below 1 grey, so 0.5 here reads as [grey].
    /// </summary>
    static readonly Color grey = new Color(0.5f, 0.5f, 0.5f);
    /// <summary>
    /// Start runs again for every test, since each GameTests constructor calls it, and this flag
    /// keeps the scene names from being registered a second time.
    /// </summary>
    static bool registered;

    // Gives the scripts the project's StreamingAssets folder, as a built player does; loads Login.
    public static void Start()
    {
        // Starts at the running assembly's folder and climbs one parent at a time until a folder
        // holds src/Assets, so it works from any depth of build output under the project.
        string dir = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "src", "Assets")))
            dir = Path.GetDirectoryName(dir);
        Application.streamingAssetsPath = Path.Combine(dir, "src", "Assets", "StreamingAssets");
        if (!registered)
        {
            SceneManager.Register("Login", LoginScene);
            SceneManager.Register("Signup", SignupScene);
            SceneManager.Register("Main", MainScene);
            SceneManager.Register("Settings", SettingsScene);
            SceneManager.Register("Achievements", AchievementsScene);
            SceneManager.Register("Leaderboard", LeaderboardScene);
            SceneManager.Register("Unlockable", UnlockableScene);
            registered = true;
        }
        // The frame after the load ends in SceneManager.Apply, because Step always calls it last;
        // Login's scripts get their Start message in the next frame.
        SceneManager.LoadScene("Login");
        Engine.Step();
    }

    // A command runs between idle frames, as a player's input comes after a scene has started and before it is seen.
    public static void Do(string line)
    {
        Engine.Step();
        Command(line);
        // This frame follows the command so that what it caused, including a scene change applied
        // at the end of Step, is in place before Texts reads the scene.
        Engine.Step();
    }

    static void Command(string line)
    {
        // Splits only at the first space, so the argument keeps its own spaces: "set Volume -20"
        // gives the command set and the argument "Volume -20", and a bare word gets an empty
        // argument.
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click":
                // A Button's listeners are invoked directly. Anything else that is a Selectable,
                // such as an input field, is selected instead, because Step writes typed
                // characters only into the selected TMP_InputField.
                GameObject clicked = GameObject.Find(arg) ?? throw new ArgumentException("Nothing here is named " + arg);
                if (clicked.GetComponent<Button>() is Button button)
                    button.onClick.Invoke();
                else
                    clicked.GetComponent<Selectable>()?.Select();
                Engine.Step();
                break;
            case "type":
                // One character per frame, as keystrokes arrive: "type start" runs five frames,
                // and scripts that read Input see one letter a frame.
                foreach (char c in arg)
                    Engine.Step(c.ToString());
                break;
            case "key":
                // Shift+Tab is the only two-key name. Any other name must parse as a single
                // KeyCode, and Enum.Parse throws for a name that is not a member; Program prints
                // that message.
                Engine.Step("", arg == "Shift+Tab" ? new[] { KeyCode.LeftShift, KeyCode.Tab } : new[] { Enum.Parse<KeyCode>(arg) });
                break;
            case "set":
                string[] nameValue = arg.Split(' ', 2);
                GameObject control = GameObject.Find(nameValue[0]) ?? throw new ArgumentException("Nothing here is named " + nameValue[0]);
                // The slider's value is assigned first and the same value is passed to its
                // listeners. An object that is neither a slider nor a dropdown is left unchanged,
                // but a frame still runs.
                if (control.GetComponent<Slider>() is Slider slider)
                    slider.onValueChanged.Invoke(slider.value = float.Parse(nameValue[1]));
                else if (control.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown)
                {
                    // Options are matched by their exact text, and an unknown one throws before
                    // value is assigned, so the dropdown keeps its previous choice.
                    int option = dropdown.options.FindIndex(o => o.text == nameValue[1]);
                    if (option < 0)
                        throw new ArgumentException(nameValue[0] + " has no option " + nameValue[1]);
                    dropdown.onValueChanged.Invoke(dropdown.value = option);
                }
                Engine.Step();
                break;
            case "wait":
                // Run steps round(seconds × 60) frames of game time, so "wait 3" is 180 frames,
                // however fast Engine.speed makes them pass in real time.
                Engine.Run(float.Parse(arg));
                break;
            default:
                throw new ArgumentException("Commands: click NAME, type TEXT, key NAME (Tab, Return, Shift+Tab, W), set NAME VALUE, wait SECONDS");
        }
    }

    // The scene's name, then each active text; ScorePanel's only once its animation has opened it.
    public static string Texts()
    {
        var shown = new StringBuilder($"-- {SceneManager.GetActiveScene().name}\n");
        foreach (Component c in Object.FindObjectsOfType<Component>())
        {
            // A Text is [white] only when its red, green and blue all reach 1. A password field
            // shows one star per character, so "secret" reads ******. A dropdown whose value is
            // below 0 shows an empty string, and a disabled SpriteRenderer or any other component
            // gives null and is not listed.
            string text = c switch
            {
                Text t => $"{t.text} [{(t.color.r >= 1 && t.color.g >= 1 && t.color.b >= 1 ? "white" : "grey")}]",
                TMP_InputField f => f.contentType == TMP_InputField.ContentType.Password ? new string('*', f.text.Length) : f.text,
                TMP_Text t => t.text,
                TMP_Dropdown d => d.value >= 0 ? d.options[d.value].text : "",
                Slider s => s.value.ToString(),
                SpriteRenderer r when r.enabled => "sprite " + r.sprite?.name,
                _ => null
            };
            // A parent with scoreboard_movement marks the score panel: its children are listed
            // only while the panel's Animator has "open" set. Objects with no parent, or with
            // another parent, are always listed.
            Transform panel = c.transform.parent;
            if (text != null && (panel?.GetComponent<scoreboard_movement>() == null || panel.GetComponent<Animator>().GetBool("open")))
                shown.AppendLine($"{c.name}: {text}");
        }
        return shown.ToString();
    }

    /// <summary>
    /// Makes a root object unless a parent is given; y sets only the vertical position, and x and z
    /// stay 0.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float y = 0, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.SetParent(parent?.transform);
        g.transform.position = new Vector3(0, y, 0);
        return g;
    }

    static Text Label(string name, string text, GameObject parent)
    {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static TMP_Text TmpText(string name, GameObject parent = null) => Obj(name, parent).AddComponent<TMP_Text>();

    /// <summary>
    /// Password fields also get a PasswordField pointing back at the field; fields are always made
    /// at the root.
    /// </summary>
    static TMP_InputField Field(string name, float y, bool password = false)
    {
        TMP_InputField field = Obj(name, null, y).AddComponent<TMP_InputField>();
        if (password)
            field.gameObject.AddComponent<PasswordField>().password = field;
        return field;
    }

    /// <summary>
    /// When on is given, the Button is added to that existing object and name and y go unused, as
    /// the category buttons need; otherwise a new root object is made.
    /// </summary>
    static Button Button(string name, UnityAction click, float y = 0, GameObject on = null)
    {
        Button button = (on ?? Obj(name, null, y)).AddComponent<Button>();
        button.onClick.AddListener(click);
        return button;
    }

    /// <summary>
    /// ObjectSelection lives on an object of its own and is handed the first input and the submit
    /// button.
    /// </summary>
    static void Selection(Selectable first, Button submit)
    {
        ObjectSelection selection = Obj("ObjectSelection").AddComponent<ObjectSelection>();
        (selection.firstInput, selection.submitButton) = (first, submit);
    }

    /// <summary>
    /// Each scene that navigates makes its own Goanotherpage, whose methods serve as its buttons'
    /// listeners.
    /// </summary>
    static Goanotherpage Pages() => Obj("Pages").AddComponent<Goanotherpage>();

    static void LoginScene()
    {
        // Username sits above Password, the password field is masked, and Web writes its replies
        // to Message, which the tests read.
        TMP_InputField user = Field("Username", 2), password = Field("Password", 1, true);
        Web web = Obj("Web").AddComponent<Web>();
        (web.UsernameText, web.PasswordText, web.textMeshPro) = (user, password, TmpText("Message"));
        Selection(user, Button("LoginButton", web.sentuserpass, 0));
        // goSignup lives on an object of its own, and only its toSignup method is used, as the
        // button's listener.
        Button("SignupButton", Obj("goSignup").AddComponent<goSignup>().toSignup, -1);
    }

    static void SignupScene()
    {
        // Four fields stacked top to bottom, and only the gamertag field gets gamertaglimit.
        TMP_InputField user = Field("Username", 4), tag = Field("Gamertag", 3), password = Field("Password", 2, true), confirm = Field("ConfirmPassword", 1, true);
        tag.gameObject.AddComponent<gamertaglimit>().mainInputField = tag;
        WebSignup web = Obj("WebSignup").AddComponent<WebSignup>();
        (web.UsernameText, web.GamertagText, web.PasswordText, web.ConfirmPasswordText, web.Text) = (user, tag, password, confirm, TmpText("Message"));
        Selection(user, Button("SignupButton", web.sentuserpass, 0));
        Button("BackButton", Obj("SIgnuptoLogin").AddComponent<SIgnuptoLogin>().SignuptoLogin, -1);
    }

    static void MainScene()
    {
        // The player sits at y -4, the same height as DetectBox, and is tagged Player, as the test
        // that builds GamePlay by hand also does.
        GameObject player = Obj("Player", null, -4, "Player");
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Ship" };
        player.AddComponent<Player>().rotateSpeed = 200;

        // Bullet and Explosion are made through GameObject.Prefab. The homing bullet turns at 720
        // and moves at 12, and its collider's radius of 0.2 is added to the other collider's
        // radius in Engine's overlap check.
        GameObject bullet = GameObject.Prefab("Bullet"), explosion = GameObject.Prefab("Explosion");
        bullet.AddComponent<Rigidbody2D>();
        bullet.AddComponent<Collider2D>().radius = 0.2f;
        bullet.AddComponent<AudioSource>();
        HomingBullet homing = bullet.AddComponent<HomingBullet>();
        (homing.rotateSpeed, homing.speed) = (720, 12);
        Animator blast = explosion.AddComponent<Animator>();
        blast.clipLength = 0.5f;
        blast.behaviours.Add(new Explosion_finished());

        GameObject canvas = Obj("Canvas", null, 0, "Canvas");
        canvas.AddComponent<Animator>();
        // The Start word is built with the same Word helper as enemy words, so typing "start" goes
        // through GamePlay like any other word; Score begins at "0".
        Text start = Word(Obj("Start", canvas), "start", bullet), score = Label("Score", "0", canvas), next = Label("NextWord", "", canvas);
        TMP_Text greeting = TmpText("Greeting", canvas), gamertag = TmpText("Gamertag", canvas);
        greeting.gameObject.AddComponent<getUsername>().usernametext = greeting;
        gamertag.gameObject.AddComponent<getGamertag>().text = gamertag;

        // Texts looks for scoreboard_movement on ScorePanel to hide the panel's five labels until
        // its Animator opens it.
        GameObject panel = Obj("ScorePanel");
        panel.AddComponent<Animator>();
        panel.AddComponent<scoreboard_movement>().scoreboard_Panel = panel;
        foreach ((string name, string text) in new[] { ("GameOver", "Game over"), ("ScoreLabel", "Score"), ("FinalScore", ""), ("TotalLabel", "Total"), ("TotalScore", "") })
            Label(name, text, panel).gameObject.AddComponent<ScorePanel_Child>();
        GameObject managerObject = Obj("GameManager");
        managerObject.AddComponent<AudioSource>();
        GameManager manager = managerObject.AddComponent<GameManager>();
        (manager.final_score_panel, manager.scoreboard, manager.word, manager.next_word) = (panel, score, start, next);

        // The spawner sits at y 5, above the player at -4. Its Word and BossWord prefabs start
        // with empty text, Words under Canvas is its wordCanvas, and timeBetweenWaves is 4.
        BlockSpawner spawner = Obj("Spawner", null, 5).AddComponent<BlockSpawner>();
        // Two enemy prefabs with one hit point, at speeds 0.8 and 0.9, and a boss with three hit
        // points at 0.5 that also carries IsBoss.
        spawner.enemy = new[] { Enemy("Enemy", 1, 0.8f, explosion), Enemy("Enemy", 1, 0.9f, explosion) };
        spawner.boss = Enemy("Boss", 3, 0.5f, explosion);
        spawner.boss.AddComponent<IsBoss>();
        (spawner.word, spawner.bossWord, spawner.wordCanvas) = (Word(GameObject.Prefab("Word"), "", bullet), Word(GameObject.Prefab("BossWord"), "", bullet), Obj("Words", canvas));
        (spawner.timeBetweenWaves, spawner.scale) = (4, 1);

        GameObject detect = Obj("DetectBox", null, -4);
        detect.AddComponent<Collider2D>();
        // DetectBox's explosion field is private, so it is set through reflection; if that field
        // is renamed, GetField returns null and building Main throws here.
        typeof(DetectBox).GetField("explosion", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(detect.AddComponent<DetectBox>(), explosion);
        Obj("Background").AddComponent<BgScroller>();
        GameObject music = Obj("Music");
        // setAudio gets the music object's own AudioSource, whose volume a test reads after login.
        music.AddComponent<setAudio>().audioSource = music.AddComponent<AudioSource>();

        Goanotherpage pages = Pages();
        Button("Achievements", pages.ToAchievement);
        Button("Settings", pages.ToSetting);
        Button("Leaderboard", pages.ToLeaderboard);
        Button("Unlockables", pages.ToUnlockables);
        // Logout's listener is goLogin, on a toLogin component placed on an object of its own.
        Button("Logout", Obj("toLogin").AddComponent<toLogin>().goLogin);
        // Restart and Menu share one button_handler.
        button_handler handler = Obj("ButtonHandler").AddComponent<button_handler>();
        Button("Restart", handler.RestartGame);
        Button("Menu", handler.MainMenu);
    }

    static Text Word(GameObject word, string text, GameObject bullet)
    {
        Text t = word.AddComponent<Text>();
        t.text = text;
        word.AddComponent<GamePlay>().bullet = bullet;
        return t;
    }

    static GameObject Enemy(string name, int hp, float speed, GameObject explosion)
    {
        GameObject g = GameObject.Prefab(name);
        g.tag = "Enemy";
        g.AddComponent<Rigidbody2D>();
        g.AddComponent<Collider2D>();
        g.AddComponent<AudioSource>();
        Enemy enemy = g.AddComponent<Enemy>();
        (enemy.hp, enemy.speed, enemy.rotateSpeed, enemy.wordOffset, enemy.explosion) = (hp, speed, 30, 0.6f, explosion);
        return g;
    }

    static void SettingsScene()
    {
        TMP_Dropdown dropdown = Obj("Difficulty").AddComponent<TMP_Dropdown>();
        // Easy, Normal and Hard get the indices 0, 1 and 2; the listener ignores the index and
        // calls getInputChanged without it.
        dropdown.options.AddRange(new[] { "Easy", "Normal", "Hard" }.Select(o => new TMP_Dropdown.OptionData(o)));
        DropdownSetting setting = dropdown.gameObject.AddComponent<DropdownSetting>();
        setting.dropdown = dropdown;
        dropdown.onValueChanged.AddListener(_ => setting.getInputChanged());
        Slider slider = Obj("Volume").AddComponent<Slider>();
        VolumeSetting volume = slider.gameObject.AddComponent<VolumeSetting>();
        (volume.slider, volume.audioMixer) = (slider, new AudioMixer { name = "Mixer" });
        slider.onValueChanged.AddListener(volume.SetVolume);
        TMP_Text gamertag = TmpText("Gamertag");
        gamertag.gameObject.AddComponent<getLocalGamerTag>().m_Text = gamertag;
        // Save calls DropdownSetting.sendSetting, and Back uses a Goanotherpage made for this
        // scene.
        Button("Save", setting.sendSetting);
        Button("Back", Pages().ToMain);
    }

    // An achievement's or a skin's card: its texts, grey until earned, then an Image.
    static GameObject Card(string name, params string[] texts)
    {
        // The texts name the card's child labels, and at least two are needed, because parts[0]
        // and parts[1] are indexed directly; ElementAtOrDefault(2) leaves point null on the
        // two-text Unlock card.
        GameObject card = GameObject.Prefab(name);
        Text[] parts = texts.Select(t => Label(t, "", card)).ToArray();
        foreach (Text part in parts)
            part.color = grey;
        Obj("Icon", card).AddComponent<Image>();
        AchievementChildren children = card.AddComponent<AchievementChildren>();
        (children.title, children.description, children.point) = (parts[0], parts[1], parts.ElementAtOrDefault(2));
        return card;
    }

    static void AchievementsScene()
    {
        AchievementManager manager = Obj("AchievementManager").AddComponent<AchievementManager>();
        (manager.achievementPrefab, manager.visualAchievement) = (Card("Achievement", "Title", "Description", "Points"), Card("VisualAchievement", "Title", "Description", "Points"));
        (manager.sprites, manager.unlockedAch) = (new[] { new Sprite { name = "Trophy" } }, new System.Collections.Generic.List<string>());
        // The lists are UI objects: ChangeCategory scrolls to their RectTransform.
        GameObject general = new GameObject("GeneralCategory", typeof(RectTransform)) { tag = "AchievementList" };
        GameObject other = new GameObject("Other", typeof(RectTransform)) { tag = "AchievementList" };
        Obj("EarnCanvas");
        manager.scrollRect = Obj("ScrollRect").AddComponent<ScrollRect>();
        Sprite shown = new Sprite { name = "Shown" }, hidden = new Sprite { name = "Hidden" };
        // Two category buttons, each tied to its list. Only GeneralButton is tagged GeneralBt, and
        // both start with the hidden sprite, while the shown sprite is handed to
        // AchievementButton.
        foreach ((string name, GameObject list, string tag) in new[] { ("GeneralButton", general, "GeneralBt"), ("OtherButton", other, "Untagged") })
        {
            GameObject g = Obj(name, null, 0, tag);
            g.AddComponent<Image>().sprite = hidden;
            AchievementButton category = g.AddComponent<AchievementButton>();
            (category.achievementList, category.button_unp, category.button_np) = (list, shown, hidden);
            // The Button goes on the category object itself and passes that object to
            // ChangeCategory, so the name argument is not used here.
            Button(name, () => manager.ChangeCategory(g), 0, g);
        }
        Button("Back", Obj("BacktoMain").AddComponent<BacktoMain>().Click);
    }

    static void LeaderboardScene()
    {
        // Three texts, each filled by its own script: the top scores, their gamertags and the
        // player's best.
        TMP_Text scores = TmpText("Scores"), tags = TmpText("Tags"), yours = TmpText("YourScore");
        scores.gameObject.AddComponent<getScore>().text = scores;
        tags.gameObject.AddComponent<getTopTag>().text = tags;
        yours.gameObject.AddComponent<readYourTopScore>().text = yours;
        Button("Back", Pages().ToMain);
    }

    static void UnlockableScene()
    {
        Obj("Normal");
        SpriteRenderer preview = Obj("Preview").AddComponent<SpriteRenderer>();
        Skinmanager skins = Obj("Skinmanager").AddComponent<Skinmanager>();
        // Three skin sprites with Unseen first, which the preview starts on; sprites is an array
        // copied from the list, not the list itself.
        skins.skins.AddRange(new[] { "Unseen", "Big Boss", "The Legend" }.Select(n => new Sprite { name = n }));
        (preview.sprite, skins.sprites, skins.sr) = (skins.skins[0], skins.skins.ToArray(), preview);
        (skins.Unlock, skins.unlockedSkin) = (Card("Unlock", "Title", "Description"), new System.Collections.Generic.List<string>());
        Button("Next", skins.NextOption);
        Button("Previous", skins.BackOption);
        Button("Play", skins.PlayGame);
        Button("Back", Pages().ToMain);
    }
}
