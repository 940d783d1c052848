// The scenes Title and Game, built in code from the project's own components with the fields that the
// scene files would set. Materials are blank placeholders named by colour; nothing is drawn.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    static readonly string[] Colours = { "Red", "Orange", "Yellow", "Green", "Blue", "Purple", "Pink" };

    /// <summary>The prefab that the title's ranking button hands to GameManager.SetRankingPanel.</summary>
    public static GameObject RankingPanel { get; private set; }

    public static void Register()
    {
        Engine.Scenes["Title"] = () => Build(true);
        Engine.Scenes["Game"] = () => Build(false);
    }

    /// <summary>
    /// Stairs stand one slot apart (0.5 up, 1.5 back) with their steps one unit wide from x = 0. The player
    /// stands half a slot in front of the first stair, and its clip lasts one slot with the landing at its
    /// middle, so each landing falls over the middle of a stair.
    /// </summary>
    static void Build(bool title)
    {
        var part = Engine.Prefab(Obj("StairPart"));
        part.AddComponent<Renderer>();
        var error = Obj("ErrorText", rect: true);
        Add<TextMeshProUGUI>(error, ("text", "Could not reach the ranking"));
        error.AddComponent<ErrorText>();
        var ranking = Add<Ranking>(Obj("RankingManager", tag: "RankingManager"), ("_errorTextPrefab", Engine.Prefab(error)),
            ("_otherPlayerRecordPrefab", Row("OtherRecord")), ("_ownPlayerRecordPrefab", Row("OwnRecord")));
        if (title)
        {
            Obj("TmpData", tag: "TmpData").AddComponent<TmpData>();
            Obj("AdManager", tag: "AdManager").AddComponent<AdManager>();
        }
        var gm = Obj("GameManager", tag: "GameManager").AddComponent<GameManager>();

        var audio = Obj("AudioManager").AddComponent<AudioManager>();
        audio.BounceSE = Obj("Bounce", audio.gameObject).AddComponent<AudioSource>();
        audio.GameOverSE = Obj("GameOver", audio.gameObject).AddComponent<AudioSource>();
        var rig = Obj("PlayerRig");
        var animator = Add<Animator>(rig, ("clipLength", 1f), ("eventTime", 0.5f), ("eventFunction", "CallTouchToStair"), ("speedParameter", "GameSpeed"));
        Add<PlayerAnim>(rig, ("gameManagerSc", gm));
        var shadow = Obj("Shadow", rig, at: new Vector3(2.5f, 0, -0.75f));
        var player = Obj("Player", rig, at: new Vector3(2.5f, 1, -0.75f));
        player.AddComponent<Renderer>();
        Add<Player>(player, ("gameManagerSc", gm), ("audioManagerSc", audio), ("shadow", shadow), ("playerAnim", animator));
        var camera = Obj("Main Camera", at: new Vector3(2.5f, 4, -8));
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraInit>();
        camera.AddComponent<CameraSetting>();

        var canvas = Obj("MainCanvas", tag: "MainCanvas", rect: true);
        if (title)
        {
            Set(gm, ("highScoreTMPU", Text("HighScore", canvas)), ("_nameChangePanelPrefab", NamePanel()));
            Obj("StartButton", canvas, rect: true);
            Obj("NameButton", canvas, rect: true);
            Obj("RankingButton", canvas, rect: true);
            RankingPanel = Obj("RankingPanel", tag: "RankBoard", rect: true);
            Add<ButtonTool>(Obj("Close", RankingPanel, rect: true), ("_parentObjForDelete", RankingPanel));
            Engine.Prefab(RankingPanel);
        }
        else
        {
            var howTo = Obj("HowTo", canvas, rect: true);
            howTo.AddComponent<HowToUI>();
            var panel = Obj("GameOverPanel", canvas, rect: true);
            var continueButton = Obj("Continue", panel, rect: true);
            Add<ContinueButton>(continueButton, ("_gameManager", gm), ("_circleImage", Obj("Ring", continueButton, rect: true).AddComponent<Image>()));
            var returnButton = Obj("Return", panel, rect: true);
            returnButton.SetActive(false);
            panel.SetActive(false);
            Set(gm, ("gameScoreTMPU", Text("Score", canvas, "0")), ("highScoreTMPU", Text("HighScore", panel)), ("_howToUI", howTo),
                ("_gameOverPanel", panel), ("_continueButton", continueButton), ("_noContinueButton", Obj("NoContinue", panel, rect: true)),
                ("_returnButton", returnButton));
        }

        Set(gm, ("_stairPrefab", Stair("Stair", 5, part)), ("_leftBlankStairPrefab", Stair("LeftGapStair", 3, part)),
            ("_rightBlankStairPrefab", Stair("RightGapStair", 3, part)), ("_ranking", ranking), ("_playerAnim", animator), ("_isTitle", title),
            ("_playerMaterial", Materials()), ("_upperMaterial", Materials()), ("_sideMaterial", Materials()));
    }

    static Material[] Materials() => Colours.Select(c => new Material { name = c }).ToArray();

    static GameObject Stair(string name, int steps, GameObject part)
    {
        var stair = Obj(name);
        Add<Stair>(stair, ("stairPartsPrefab", part), ("isBlank", steps == 3));
        Add<BoxCollider>(stair, ("center", new Vector3(steps / 2f, 0, 0)), ("size", new Vector3(steps, 0.5f, 1.5f)));
        return Engine.Prefab(stair);
    }

    static GameObject Row(string name)
    {
        var row = Obj(name, rect: true);
        Add<PlayerRecord>(row, ("_rankTMProUGUI", Text("Rank", row)), ("_nameTMProUGUI", Text("Name", row)), ("_scoreTMProUGUI", Text("Score", row)));
        return Engine.Prefab(row);
    }

    static GameObject NamePanel()
    {
        var panel = Obj("NamePanel", rect: true);
        var field = Obj("InputField", panel, rect: true).AddComponent<TMP_InputField>();
        Obj("OK", panel, rect: true);
        Obj("Cancel", panel, rect: true);
        Add<NameInput>(panel, ("_nameInputPanel", panel), ("_tmpInputField", field));
        return Engine.Prefab(panel);
    }

    static TextMeshProUGUI Text(string name, GameObject parent, string text = "") => Add<TextMeshProUGUI>(Obj(name, parent, rect: true), ("text", text));

    static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged", bool rect = false, Vector3 at = default)
    {
        var obj = new GameObject(name) { tag = tag };
        if (rect)
        {
            obj.AddComponent<RectTransform>();
        }
        obj.transform.parent = parent?.transform;
        obj.transform.localPosition = at;
        return obj;
    }

    static T Add<T>(GameObject obj, params (string field, object value)[] fields) where T : Component => Set(obj.AddComponent<T>(), fields);

    /// <summary>Sets fields as the scene file would, private serialized ones too.</summary>
    static T Set<T>(T component, params (string field, object value)[] fields)
    {
        foreach (var (field, value) in fields)
        {
            typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        }
        return component;
    }
}
