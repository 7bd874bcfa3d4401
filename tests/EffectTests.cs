/*
 * Tests small effect components: RandomChild picking children with the help of a shared
 * RamdomIdiotProof history, RotateShoot spinning, LookAt and LookAt2D facing, BGMout fading, and
 * UIsize scaling. Picker and Picked build and read the random pickers.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EffectTests : EngineTest
{
    /// <summary>
    /// Every child starts inactive, so after a step the only active child is the pick. Pickers that
    /// are given the same history component affect one another's picks.
    /// </summary>
    static RandomChild Picker(RamdomIdiotProof history, int children, bool doubleCheck)
    {
        var picker = new GameObject("picker").AddComponent<RandomChild>();
        for (int i = 0; i < children; i++) { Child(picker.gameObject, "child" + i, false); }
        picker.RamdomIdiotProof = history;
        picker.DoubleCheck = doubleCheck;
        return picker;
    }

    /// <summary>
    /// Gives the index of the single active child. It fails the test if no child or more than one
    /// child is active.
    /// </summary>
    static int Picked(RandomChild picker)
    {
        int picked = -1;
        for (int i = 0; i < picker.transform.childCount; i++)
        {
            if (picker.transform.GetChild(i).gameObject.activeSelf)
            {
                Assert.Equal(-1, picked);
                picked = i;
            }
        }
        Assert.NotEqual(-1, picked);
        return picked;
    }

    [Fact]
    public void RandomChildActivatesOneChildAndAvoidsTheSharedHistory()
    {
        var history = new GameObject("history").AddComponent<RamdomIdiotProof>();
        var doubleChecked = new List<RandomChild>();
        for (int i = 0; i < 8; i++) { doubleChecked.Add(Picker(history, 3, true)); }
        var otherHistory = new GameObject("history2").AddComponent<RamdomIdiotProof>();
        var lastOnly = new List<RandomChild>();
        for (int i = 0; i < 8; i++) { lastOnly.Add(Picker(otherHistory, 2, false)); }

        // All sixteen pickers pick in this single step. The checks below assume they run in the
        // order they were created.
        Steps(1);

        // With DoubleCheck three pickers in a row never share a pick; without it only the last
        // pick is avoided, so two children alternate.
        for (int i = 2; i < doubleChecked.Count; i++)
        {
            // With three children, three consecutive picks must use all three children.
            var window = new HashSet<int> { Picked(doubleChecked[i]), Picked(doubleChecked[i - 1]), Picked(doubleChecked[i - 2]) };
            Assert.Equal(3, window.Count);
        }
        // With two children and only the previous pick avoided, the picks must alternate.
        for (int i = 1; i < lastOnly.Count; i++) { Assert.NotEqual(Picked(lastOnly[i]), Picked(lastOnly[i - 1])); }
        // Previous01 holds the latest pick on the history, and Previous02 holds the pick before
        // it.
        Assert.Equal(Picked(doubleChecked[7]), history.Previous01);
        Assert.Equal(Picked(doubleChecked[6]), history.Previous02);
    }

    [Fact]
    public void RotateShootTurnsXEachFrameAndWraps()
    {
        var spinner = new GameObject("spinner").AddComponent<RotateShoot>();
        spinner.rotate = 100f;

        Steps(1);
        // rotate is applied per frame, not per second: one frame gives 100 degrees.
        Assert.Equal(100f, spinner.transform.localEulerAngles.x, 3);
        Steps(3);
        // Four frames add up to 400 degrees, which wraps to 40.
        Assert.Equal(40f, spinner.transform.localEulerAngles.x, 3);
    }

    [Fact]
    public void LookAtTurnsForwardToTargetAndLookAt2DKeepsItsOwnZ()
    {
        var target = new GameObject("target");
        target.transform.position = new Vector3(3f, 4f, 0f);
        var looker = new GameObject("looker").AddComponent<LookAt>();
        looker.target = target.transform;
        var flat = new GameObject("flat").AddComponent<LookAt2D>();
        flat.transform.position = new Vector3(0f, 0f, 5f);
        flat.target = target.transform;

        Steps(1);

        // The target lies at (3, 4, 0) from the origin and is 5 away, so the unit forward vector
        // is (0.6, 0.8, 0).
        Vector3 forward = looker.transform.rotation * Vector3.forward;
        Assert.Equal(0.6f, forward.x, 3);
        Assert.Equal(0.8f, forward.y, 3);
        Vector3 flatForward = flat.transform.rotation * Vector3.forward;
        Assert.Equal(0.6f, flatForward.x, 3);
        Assert.Equal(0.8f, flatForward.y, 3);
        // flat sits at z 5, so a full look toward the target would tilt forward to negative z. A z
        // of 0 shows that LookAt2D turns only in its own plane.
        Assert.Equal(0f, flatForward.z, 3);
    }

    [Fact]
    public void BGMoutFadesVolumeToZero()
    {
        var fader = new GameObject("bgm").AddComponent<BGMout>();
        fader.BGM = fader.gameObject.AddComponent<AudioSource>();
        fader.timedown = 0.5f;

        Steps(10);
        // Ten frames are 0.2 s, and the volume drops 0.1 in that time, which is timedown per
        // second.
        Assert.Equal(0.9f, fader.BGM.volume, 3);
        Steps(100);
        // After 110 frames the fade would pass zero, so the volume is held at 0 rather than going
        // negative.
        Assert.Equal(0f, fader.BGM.volume);
    }

    [Fact]
    public void UIsizeFollowsScreenSize()
    {
        var ui = new GameObject("ui").AddComponent<UIsize>();

        Steps(1);
        Assert.Equal(1.5f, ui.transform.localScale.x, 4);
        Assert.Equal(1.125f, ui.transform.localScale.y, 4);
        // Only x and y follow the screen, and z stays 1.
        Assert.Equal(1f, ui.transform.localScale.z);
        // The new size takes effect on the next step, and x and y are then scaled from it
        // separately.
        Screen.SetResolution(640, 480, false);
        Steps(1);
        Assert.Equal(0.5f, ui.transform.localScale.x, 4);
        Assert.Equal(0.5f, ui.transform.localScale.y, 4);
    }
}
