// The start: registers the scenes, loads Title, then plays the commands read from standard input (see the
// README) and prints the screen as text after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>Each button: the object that must be on screen, and what its listeners do in the scene.</summary>
    static readonly Dictionary<string, (string button, Action click)> Buttons = new Dictionary<string, (string, Action)>
    {
        ["start"] = ("StartButton", () => Manager.ChangeScene("Game")),
        ["name"] = ("NameButton", () => Manager.CreateChangeNamePanel()),
        ["ok"] = ("OK", () => Engine.Find("NamePanel").GetComponent<NameInput>().ChangeName()),
        ["cancel"] = ("Cancel", () => Engine.Find("NamePanel").GetComponent<NameInput>().CloseInputpanel()),
        ["ranking"] = ("RankingButton", () =>
        {
            Manager.SetRankingPanel(Scenes.RankingPanel);
            GameObject.FindGameObjectWithTag("RankingManager").GetComponent<Ranking>().GetTopsRank();
        }),
        ["close"] = ("Close", () => Engine.Find("Close").GetComponent<ButtonTool>().ParentDestroy()),
        ["continue"] = ("Continue", () =>
        {
            Engine.Find("Continue").GetComponent<ContinueButton>()?.IsContinueToOn();
            Manager.DoContinue();
        }),
        ["nocontinue"] = ("NoContinue", () =>
        {
            Engine.Find("Continue")?.GetComponent<ContinueButton>()?.IsNoContinueToOn();
            Manager.DontContinue();
        }),
        ["return"] = ("Return", () => Manager.ChangeScene("Title")),
    };

    static readonly string[] Panels = { "HowTo", "NamePanel", "RankingPanel", "GameOverPanel" };

    static GameManager Manager => GameObject.FindGameObjectWithTag("GameManager")?.GetComponent<GameManager>();

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Title");
        Engine.Frame();
        Print();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Run(line);
            Print();
        }
    }

    public static void Run(string command)
    {
        var words = command.Trim().Split(' ', 2);
        var arg = words.Length > 1 ? words[1] : "";
        float middle = Screen.width / 2f;
        switch (words[0])
        {
            case "wait":
                for (int i = 0; i < Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 60); i++)
                {
                    Engine.Frame();
                }
                break;
            case "drag":
                Touch(true, middle);
                Touch(true, middle + float.Parse(arg, CultureInfo.InvariantCulture) * Screen.width / 6);
                Touch(false, middle);
                break;
            case "tap":
                Touch(true, middle);
                Touch(false, middle);
                break;
            case "type" when Engine.Find("InputField") is GameObject field:
                field.GetComponent<TMP_InputField>().text = arg;
                break;
            case "press" when Buttons.TryGetValue(arg, out var button) && Engine.Find(button.button) != null:
                Engine.Frame(button.click);
                Engine.Frame();
                break;
            case "online":
            case "offline":
                Application.internetReachability = words[0] == "online" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                break;
            default:
                Console.WriteLine("Not possible now: " + command);
                break;
        }
    }

    static void Touch(bool pressed, float x)
    {
        Input.SetMouse(pressed, x);
        Engine.Frame();
    }

    /// <summary>The scene, the visible texts, open panels, buttons, the player and the stairs ahead, nearest first.</summary>
    public static void Print()
    {
        Console.WriteLine("== " + Engine.Scene);
        foreach (var text in Engine.Live<TextMeshProUGUI>().GroupBy(t => (Object)t.transform.parent?.GetComponent<PlayerRecord>() ?? t))
        {
            Console.WriteLine($"  {text.Key.name}: {string.Join(" ", text.Select(t => t.text))}");
        }
        Console.WriteLine("  panels: " + string.Join(" ", Panels.Where(p => Engine.Find(p) != null)));
        Console.WriteLine("  buttons: " + string.Join(" ", Buttons.Where(b => Engine.Find(b.Value.button) != null).Select(b => b.Key)));
        var player = Engine.Live<Player>().FirstOrDefault();
        var gm = Manager;
        if (player == null || gm == null)
        {
            return;
        }
        var at = player.transform.position;
        Console.WriteLine($"  player: {player.GetComponent<Renderer>().material?.name} x={at.x.ToString(CultureInfo.InvariantCulture)}");
        foreach (var stair in Engine.Live<Stair>().Where(s => s.ColorList != null && s.transform.position.z > at.z).OrderBy(s => s.transform.position.z).Take(5))
        {
            int left = (int)Math.Round(stair.transform.position.x);
            var steps = Enumerable.Range(-left, 5).Select(i => i >= 0 && i < stair.ColorList.Length ? gm.UpperColorList[stair.ColorList[i]].name : "--");
            Console.WriteLine("  stair: " + string.Join(" ", steps));
        }
    }
}
