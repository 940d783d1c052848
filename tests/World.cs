using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using Firebase.Database;
using TMPro;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts in an empty world with its own save folder and database file, online, and plays the
/// scenes that host/ registers through its commands.
/// </summary>
public abstract class World
{
    protected readonly string Dir = Directory.CreateTempSubdirectory().FullName;

    protected World()
    {
        Application.persistentDataPath = Dir;
        FirebaseDatabase.DatabaseFile = Path.Combine(Dir, "database.json");
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        (Screen.width, Screen.height) = (1080, 1920);
        Engine.Reset();
        // Statics that Unity resets between plays.
        foreach (var type in new[] { typeof(AdManager), typeof(TmpData) })
        {
            type.GetField("_created", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        }
        Scenes.Register();
    }

    protected static void LoadTitle()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Title");
        Engine.Frame();
    }

    /// <summary>Runs the commands and gives back what they wrote to the console.</summary>
    protected static string Play(params string[] commands) => Output(() => Array.ForEach(commands, Program.Run));

    protected static string Output(Action action)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    protected static GameManager Gm => GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    protected static Transform PlayerAt => Engine.Find("Player").transform;
    protected static string Text(string name) => Engine.Find(name).GetComponent<TextMeshProUGUI>().text;
    protected static T Private<T>(object obj, string field) => (T)obj.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
    protected JsonNode Database => JsonNode.Parse(File.ReadAllText(FirebaseDatabase.DatabaseFile));
    protected static JsonNode OwnEntry(JsonNode database) => database["UserKey"][ES2.Load<string>("userKey")];

    /// <summary>The stair that the player lands on next.</summary>
    protected static Stair NextStair() =>
        Engine.Live<Stair>().Where(s => s.transform.position.z > PlayerAt.position.z + 0.1f).OrderBy(s => s.transform.position.z).First();

    protected static void DragOver(Stair stair, int step) =>
        Play("drag " + (stair.transform.position.x + step + 0.5f - PlayerAt.position.x).ToString(CultureInfo.InvariantCulture));

    /// <summary>Runs frames until the score changes or the game is over.</summary>
    protected static void NextLanding()
    {
        var score = Text("Score");
        for (int i = 0; i < 200 && Text("Score") == score && Engine.Find("GameOverPanel") == null; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>Lands on a step of the player's colour each time until the next stair is one that stop picks.</summary>
    protected static Stair PlayUntil(Func<Stair, bool> stop)
    {
        for (int i = 0; i < 200; i++)
        {
            var next = NextStair();
            if (stop(next))
            {
                return next;
            }
            DragOver(next, Array.IndexOf(next.ColorList, Gm.PlayerColorNum));
            NextLanding();
        }
        throw new Exception("No such stair came.");
    }

    /// <summary>Lands on a step of another colour on the first stair that has one; gives back that stair.</summary>
    protected static Stair LoseOnWrongColour()
    {
        var stair = PlayUntil(s => s.ColorList.Any(c => c != Gm.PlayerColorNum));
        DragOver(stair, Array.FindIndex(stair.ColorList, c => c != Gm.PlayerColorNum));
        NextLanding();
        return stair;
    }
}
