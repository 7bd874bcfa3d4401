/*
 * Drives the example program through Program.Run with a script of input lines and checks the
 * status line it prints for each frame, then checks scene changes through sceneTo. Each printed
 * line starts with its frame number, so frames[i] is frame i + 1.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The title menu and scene changes, through the example as a user starts it.
/// </summary>
public class MenuTests : EngineTest
{
    static string[] Run(string keys)
    {
        var output = new StringWriter();
        Program.Run(new StringReader(keys), output);
        // Splitting on newlines and dropping empty entries leaves one entry per printed frame.
        return output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
    }

    static GameObject Highlight(int level) => Engine.Objects.First(o => o.name == "Highlight" + level);

    [Fact]
    public void ArrowsMoveTheSelectionAfterKeyDelay()
    {
        // The line "30" covers frames 5 to 34, as the asserted frame numbers show.
        var frames = Run("\nDownArrow\n\nUpArrow\n30\nUpArrow\n\nUpArrow\n");

        // The title scene starts with 7 objects.
        Assert.StartsWith("1 Title SelectLevel=100 objects=7", frames[0]);
        // DownArrow moves to 200 with a MoveSound copy that lives 0.5 s.
        Assert.StartsWith("2 Title SelectLevel=200 objects=8", frames[1]);
        Assert.StartsWith("26 Title SelectLevel=200 objects=8", frames[25]);
        // The MoveSound copy from frame 2 is gone by frame 27, 25 frames or 0.5 s later.
        Assert.StartsWith("27 Title SelectLevel=200 objects=7", frames[26]);
        // UpArrow within KeyDelay is ignored; after it, it moves back.
        Assert.StartsWith("4 Title SelectLevel=200", frames[3]);
        // The press on frame 35, after the key delay, moves back and adds a new sound copy.
        Assert.StartsWith("35 Title SelectLevel=100 objects=8", frames[34]);
        // On 100, UpArrow has Level 0: no move, no sound.
        Assert.StartsWith("37 Title SelectLevel=100 objects=8", frames[36]);

        Assert.True(Highlight(100).activeSelf);
        Assert.False(Highlight(200).activeSelf);
    }

    [Fact]
    public void ZOnTheHighlightLoadsTheStageWhereThePlayerRuns()
    {
        // Z is pressed on frame 2, then 20 empty frames pass, then RightArrow is held for 30
        // frames.
        var frames = Run("\nZ\n20\n30 RightArrow\n");

        Assert.StartsWith("2 Title SelectLevel=100 objects=8", frames[1]);
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // The stage must appear between frames[10] and frames[20], after Z on the highlight.
        int stage = Array.FindIndex(frames, f => f.Contains(" Stage "));
        Assert.InRange(stage, 10, 20);
        Assert.Equal("Stage", SceneManager.GetActiveScene().name);
        // The 30 frames of RightArrow at 0.1 per frame move the player to x 3.
        Assert.Contains("AnimLV=1 position=(3.00, 0.00, 0.00)", frames[frames.Length - 1]);
    }

    [Fact]
    public void ButtonCopyIsRemovedAfterTenSeconds()
    {
        // Builds the title scene directly, without Program.Run.
        Program.Title();
        var template = Engine.Objects.First(o => o.name == "ToStage");
        // A 20 s countdown keeps the template's own scene change from firing during the test.
        template.GetComponent<sceneTo>().TimeCountdown = 20f;
        Steps(2);
        Steps(1, KeyCode.Z);
        // Z is pressed on frame 3, and 499 more frames are just under the 10 s that the copy
        // lives.
        Steps(499);
        Assert.Single(Copies(template));
        Steps(2);
        Assert.Empty(Copies(template));
    }

    [Fact]
    public void UnknownSceneIsReportedAndNothingLoads()
    {
        // Only Title is registered, so "Nowhere" has no scene to load.
        SceneManager.AddScene("Title", Program.Title);
        SceneManager.LoadScene("Title");
        Steps(1);
        int count = Engine.Objects.Count;
        new GameObject("exit").AddComponent<sceneTo>().sceneTO = "Nowhere";
        var errors = new StringWriter();
        var stderr = Console.Error;
        Console.SetError(errors);
        // Console.Error is restored in finally, so a failing step cannot leave the error writer
        // redirected.
        try { Steps(1); }
        finally { Console.SetError(stderr); }

        Assert.Contains("Nowhere", errors.ToString());
        Steps(1);
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
        // The only object added is the exit object, which shows nothing from another scene was
        // loaded.
        Assert.Equal(count + 1, Engine.Objects.Count);
    }
}
