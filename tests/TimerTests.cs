/*
 * Checks timer components: TimeStart toggling an object once, TimeCopy copying a template with its
 * pose and lifetime, MoveShow hiding an object for a while, RandomTime copying child 0 at random
 * waits, and TimeScale setting the time scale. Frames are 0.02 s, so a 0.1 s countdown fires on
 * the fifth frame.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TimerTests : EngineTest
{
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TimeStartTogglesTargetOnceAfterCountdown(bool closeIt)
    {
        var target = new GameObject("target");
        // The target starts active exactly when CloseIt will switch it off.
        target.SetActive(closeIt);
        var timer = new GameObject("timer").AddComponent<TimeStart>();
        timer.AimsObject = target;
        timer.TimeCountdown = 0.1f;
        timer.CloseIt = closeIt;

        Steps(3);
        Assert.Equal(closeIt, target.activeSelf);
        Steps(5);
        Assert.Equal(!closeIt, target.activeSelf);
        // The timer switches itself off after firing.
        Assert.False(timer.enabled);

        target.SetActive(closeIt);
        Steps(3);
        // Because the timer is off, putting the target back to its start state lasts.
        Assert.Equal(closeIt, target.activeSelf);
    }

    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    [InlineData(false, false)]
    public void TimeCopyMakesOneCopyThatLivesLifeTime(bool isUI, bool withThis)
    {
        var holder = new GameObject("holder");
        holder.transform.position = new Vector3(10f, 0f, 0f);
        // The holder's scale of 2 doubles the template's local position in world space.
        holder.transform.localScale = new Vector3(2f, 2f, 2f);
        var template = Child(holder, "template", false);
        template.transform.localPosition = new Vector3(1f, 2f, 0f);
        template.transform.localEulerAngles = new Vector3(0f, 0f, 30f);
        var timer = new GameObject("timer").AddComponent<TimeCopy>();
        timer.transform.position = new Vector3(5f, 5f, 0f);
        timer.AimsObject = template;
        timer.TimeCountdown = 0.1f;
        timer.LifeTime = 0.5f;
        // The isUI case expects the same parent and pose as the other case without withThis.
        timer.isUI = isUI;
        timer.withThis = withThis;

        Steps(3);
        Assert.Empty(Copies(template));
        Steps(5);
        var copy = Assert.Single(Copies(template));
        Assert.True(copy.activeSelf);
        if (withThis)
        {
            Assert.Null(copy.transform.parent);
            // With withThis, the copy is unparented and placed at the timer's position, x 5.
            Assert.Equal(5f, copy.transform.position.x, 3);
        }
        else
        {
            Assert.Same(holder.transform, copy.transform.parent);
            // Otherwise the copy keeps the template's world pose under the holder: 10 + 2 * 1
            // gives x 12, 2 * 2 gives y 4, and the z rotation stays 30.
            Assert.Equal(12f, copy.transform.position.x, 3);
            Assert.Equal(4f, copy.transform.position.y, 3);
            Assert.Equal(30f, copy.transform.eulerAngles.z, 3);
        }

        Steps(30);
        // A LifeTime of 0.5 s is 25 frames, so the copy has been destroyed within the 30 frames
        // and compares equal to null.
        Assert.True(copy == null);
        Assert.Empty(Copies(template));
    }

    [Fact]
    public void TimeCopyRules()
    {
        var template = new GameObject("template");
        template.SetActive(false);
        var timer = new GameObject("timer").AddComponent<TimeCopy>();
        timer.AimsObject = template;
        timer.TimeCountdown = 0.1f;
        timer.functionOn = true;

        // functionOn stops the timer: no copy however long it runs.
        Steps(20);
        Assert.Empty(Copies(template));

        // CopyIt copies at once and switches the component off; LifeTime 0 keeps the copy.
        timer.CopyIt();
        Assert.Single(Copies(template));
        Assert.False(timer.enabled);
        Steps(100);
        Assert.Single(Copies(template));
    }

    [Fact]
    public void MoveShowHidesUntilTimeRunsOutThenRemovesItself()
    {
        var shown = new GameObject("shown");
        shown.transform.position = new Vector3(1f, 2f, 3f);
        shown.AddComponent<MoveShow>().time = 0.1f;

        Steps(2);
        // While time runs, the object is raised by 10000 on y.
        Assert.Equal(10002f, shown.transform.position.y, 3);
        Steps(8);
        Assert.Equal(2f, shown.transform.position.y, 3);
        // Once the time runs out, y is back at 2 and the component has removed itself, but the
        // object remains.
        Assert.Null(shown.GetComponent<MoveShow>());
        Assert.False(shown == null);
    }

    [Fact]
    public void RandomTimeCopiesChildZeroAtRandomWaits()
    {
        var spawner = new GameObject("spawner").AddComponent<RandomTime>();
        var template = Child(spawner.gameObject, "template", false);
        template.transform.localPosition = new Vector3(0f, 3f, 0f);
        spawner.TimeRange = new Vector2(0.1f, 0.2f);
        spawner.LifeTime = 0.3f;

        Steps(1);
        // The first copy is made on the first frame as a second child, at index 1, with the
        // template's local position.
        Assert.Equal(2, spawner.transform.childCount);
        var first = spawner.transform.GetChild(1).gameObject;
        Assert.True(first.activeSelf);
        Assert.Equal(3f, first.transform.localPosition.y, 3);
        Assert.Same(template, spawner.transform.GetChild(0).gameObject);

        // Each copy is gone after LifeTime (0.3 s, 15 frames); each later wait is 0.1 to 0.2 s.
        var firstSeen = new List<int> { 1 };
        var known = new HashSet<GameObject> { first };
        for (int frame = 2; frame <= 100; frame++)
        {
            Engine.Step();
            // A LifeTime of 0.3 s is 15 frames, so the first copy still exists at frame 14 and is
            // gone by frame 17.
            if (frame == 14) { Assert.False(first == null); }
            if (frame == 17) { Assert.True(first == null); }
            foreach (var copy in Copies(template))
            {
                if (known.Add(copy)) { firstSeen.Add(frame); }
            }
        }
        Assert.InRange(firstSeen.Count, 9, 20);
        // Waits of 0.1 to 0.2 s are 5 to 10 frames, and the range allows one more frame.
        for (int i = 1; i < firstSeen.Count; i++) { Assert.InRange(firstSeen[i] - firstSeen[i - 1], 5, 11); }
    }

    [Fact]
    public void TimeScaleSetsScaledTimeAtStartAndSwitchesOff()
    {
        var scale = new GameObject("scale").AddComponent<TimeScale>();
        scale.TimeFloat = 0.5f;

        Steps(1);
        Assert.Equal(0.5f, Time.timeScale);
        // The scaled frame time is 0.02 * 0.5, which is 0.01.
        Assert.Equal(0.01f, Time.deltaTime, 5);
        Assert.False(scale.enabled);
    }
}
