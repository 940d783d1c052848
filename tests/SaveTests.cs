/*
 * Checks what Tool and ES2 keep on disk: the high score only rises, the name starts as GUEST, and
 * components saved under a key load back as new objects carrying the fields their save types
 * write.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveTests : World
{
    [Fact]
    public void HighScoreAndNameAreKeptInTheSaveFile()
    {
        // Reading the name first gives GUEST, and the file below holds it too.
        Assert.Equal("GUEST", Tool.LoadName());
        Tool.SaveHighScore(12);
        // The lower 5 after 12 must not replace the record.
        Tool.SaveHighScore(5);

        // The save file es2.json in Dir is plain JSON with keys highScore and name.
        var file = JsonNode.Parse(File.ReadAllText(Path.Combine(Dir, "es2.json")));
        Assert.Equal(12, (int)file["highScore"]);
        Assert.Equal("GUEST", (string)file["name"]);
        Assert.Equal(12, Tool.LoadHighScore());
    }

    [Fact]
    public void UserTypesGiveBackTheFieldsTheyWrite()
    {
        var line = new GameObject("Line").AddComponent<LineRenderer>();
        line.startWidth = 0.5f;
        line.endWidth = 2;
        line.startColor = new Color { r = 1, a = 1 };
        line.loop = true;
        line.sortingLayerName = "Front";
        line.sortingOrder = 3;
        line.materials = new[] { new Material { name = "Red" }, new Material { name = "Blue" } };
        line.positionCount = 2;
        line.SetPositions(new[] { new Vector3(1, 2, 3), new Vector3(4, 5, 6) });
        ES2.Save(line, "line");

        var back = ES2.Load<LineRenderer>("line");
        // Load builds a new component rather than handing back the saved one.
        Assert.NotSame(line, back);
        Assert.Equal((0.5f, 2f, line.startColor, true, "Front", 3), (back.startWidth, back.endWidth, back.startColor, back.loop, back.sortingLayerName, back.sortingOrder));
        Assert.Equal(new[] { "Red", "Blue" }, back.materials.Select(m => m.name));
        var positions = new Vector3[back.positionCount];
        back.GetPositions(positions);
        Assert.Equal(new[] { new Vector3(1, 2, 3), new Vector3(4, 5, 6) }, positions);

        // The RectTransform type writes hideFlags alone, so the position is not given back.
        var rect = new GameObject("Rect").AddComponent<RectTransform>();
        rect.hideFlags = (HideFlags)2;
        rect.localPosition = new Vector3(7, 8, 9);
        ES2.Save(rect, "rect");
        var rectBack = ES2.Load<RectTransform>("rect");
        // hideFlags 2 comes back, but localPosition reads zero.
        Assert.Equal(((HideFlags)2, Vector3.zero), (rectBack.hideFlags, rectBack.localPosition));

        var text = new GameObject("Text").AddComponent<Text>();
        (text.alignment, text.horizontalOverflow, text.verticalOverflow, text.fontStyle) = ((TextAnchor)4, (HorizontalWrapMode)1, (VerticalWrapMode)1, (FontStyle)2);
        // The enum values are bare numbers, as these enums declare no members, and must round-trip
        // unchanged.
        ES2.Save(text, "text");
        var textBack = ES2.Load<Text>("text");
        Assert.Equal(((TextAnchor)4, (HorizontalWrapMode)1, (VerticalWrapMode)1, (FontStyle)2),
            (textBack.alignment, textBack.horizontalOverflow, textBack.verticalOverflow, textBack.fontStyle));
    }
}
