// A stand-in of the game's web backend (http://localhost/fuzzy-robot/*.php), which is not in the project: it keeps
// accounts, settings, scores, achievements and unlockables in memory while it runs, and answers in plain text.
FuzzyRobot.Backend.Create(args).Run();

namespace FuzzyRobot
{
    public static class Backend
    {
        class Account
        {
            public string Tag, Password, Difficulty, Volume;
            public readonly List<string> Achievements = new(), Unlockables = new();
        }

        // Listens on http://localhost:80 unless --urls says otherwise.
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            var app = builder.Build();
            if (app.Configuration["urls"] == null)
                app.Urls.Add("http://localhost:80");
            var accounts = new Dictionary<string, Account>();
            var scores = new List<(int Score, string Tag)>();

            void Post(string page, Func<Func<string, string>, string> answer) =>
                app.MapPost("/fuzzy-robot/" + page, async (HttpRequest request) =>
                {
                    IFormCollection form = await request.ReadFormAsync();
                    lock (accounts)
                        return answer(field => form[field].ToString());
                });
            Account Find(string username) => accounts.GetValueOrDefault(username ?? "");
            string Lines(IEnumerable<string> lines) => string.Join("\n", lines);
            IEnumerable<(int Score, string Tag)> Top() => scores.OrderByDescending(s => s.Score).Take(10);
            string Keep(List<string> names, string name, string what)
            {
                if (names.Contains(name))
                    return what + " already earned.";
                names.Add(name);
                return what + " earned: " + name;
            }

            Post("RegisterUser.php", f =>
            {
                string user = f("signupUser"), tag = f("signupTag"), password = f("signupPass");
                if (new[] { user, tag, password, f("signupConfpass") }.Any(string.IsNullOrEmpty))
                    return "Please fill in every field.";
                if (password != f("signupConfpass"))
                    return "Passwords do not match.";
                if (accounts.ContainsKey(user))
                    return "Username is already taken.";
                if (accounts.Values.Any(a => a.Tag == tag))
                    return "Gamertag is already taken.";
                accounts[user] = new Account { Tag = tag, Password = password };
                return "Signup Success.";
            });
            Post("insertSetting.php", f =>
            {
                if (Find(f("signupUser")) is Account a && a.Difficulty == null)
                    (a.Difficulty, a.Volume) = ("Normal", "0");
                return "";
            });
            Post("Sent.php", f => Find(f("loginUser"))?.Password == f("loginPass") ? "Login Success." : "Wrong username or password.");
            Post("GetCurrentSettings.php", f => Find(f("loginUser")) is Account a ? a.Difficulty + "\n" + a.Volume : "");
            Post("sentSetting.php", f =>
            {
                if (Find(f("Username")) is not Account a)
                    return "No such user.";
                (a.Difficulty, a.Volume) = (f("Difficulty"), f("Audio_volume"));
                return "Settings saved.";
            });
            Post("ReadGamerTag.php", f => Find(f("loginUser"))?.Tag ?? "");
            Post("sentScore.php", f =>
            {
                scores.Add((int.Parse(f("Score")), f("GamerTag")));
                return "Score saved.";
            });
            app.MapGet("/fuzzy-robot/ReadScore.php", () => { lock (accounts) return Lines(Top().Select(s => s.Score.ToString())); });
            app.MapGet("/fuzzy-robot/ReadGamerTagLeaderboard.php", () => { lock (accounts) return Lines(Top().Select(s => s.Tag)); });
            Post("ReadYourScore.php", f =>
            {
                var mine = scores.Where(s => s.Tag == f("GamerTag")).ToList();
                return mine.Count == 0 ? "No score yet." : mine.Max(s => s.Score).ToString();
            });
            Post("EarnAchievement.php", f => Find(f("username")) is Account a ? Keep(a.Achievements, f("ach_name"), "Achievement") : "No such user.");
            Post("UnlockUnlockables.php", f => Find(f("username")) is Account a ? Keep(a.Unlockables, f("unl_name"), "Unlockable") : "No such user.");
            Post("SelectAchievements.php", f => Lines(Find(f("loginUser"))?.Achievements ?? new()));
            Post("SelectSkin.php", f => Lines(Find(f("loginUser"))?.Unlockables ?? new()));
            return app;
        }
    }
}
