/*
 * Checks sound components that copy their sound templates once in each loop of an animator state
 * whose tag matches KeyWorld, state behaviours that reset animator parameters, and the
 * camera-target timeline clip. The constructor builds an actor with two 1 s states, "attack"
 * tagged Attack and "idle" tagged Idle, plus a holder for sound templates. Sounds makes inactive
 * templates under that holder, Run steps frames and records every copy seen, and
 * AssertSoundsOncePerLoop builds its timing checks on Run. Each sound test runs the plain group
 * and then the r group on one animator and one set of templates.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Xunit;

/// <summary>
/// Sounds timed by animator states, parameter resets on state changes, and the camera-target clip.
/// </summary>
public class AnimatorTests : EngineTest
{
    readonly Animator animator;
    readonly GameObject holder;

    public AnimatorTests()
    {
        // The second AddState argument is the tag that KeyWorld is matched against, and the third
        // is the state length, 1 s or 50 frames of 0.02 s.
        animator = new GameObject("actor").AddComponent<Animator>();
        animator.AddState("attack", "Attack", 1f);
        animator.AddState("idle", "Idle", 1f);
        holder = new GameObject("sounds");
        // With the holder at y 1 and each template at local y 2, a copy must sit at world y 3 for
        // Run's check to pass.
        holder.transform.position = new Vector3(4f, 1f, 0f);
    }

    /// <summary>
    /// Makes three inactive children named prefix plus 1 to 3, such as "sound01". Copies finds
    /// clones by these names, and because the templates are inactive, only the copies are counted
    /// as sounds.
    /// </summary>
    GameObject[] Sounds(string prefix)
    {
        var sounds = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            sounds[i] = Child(holder, prefix + (i + 1), false);
            sounds[i].transform.localPosition = new Vector3(0f, 2f, 0f);
        }
        return sounds;
    }

    /// <summary>
    /// Runs the frames and gives, for each sound copy made, the frames it was seen on. Each copy is
    /// made under its template's parent with the template's world pose.
    /// </summary>
    static Dictionary<GameObject, List<int>> Run(int frames, GameObject[] templates)
    {
        var seen = new Dictionary<GameObject, List<int>>();
        for (int frame = 1; frame <= frames; frame++)
        {
            Engine.Step();
            // Copies of all three templates are pooled, so the counts in the callers cover the
            // whole group, whichever template was copied.
            foreach (var copy in templates.SelectMany(Copies))
            {
                if (!seen.ContainsKey(copy))
                {
                    seen[copy] = new List<int>();
                    // Only the first template is compared, because Sounds gives all three the same
                    // parent and the same local position.
                    Assert.Same(templates[0].transform.parent, copy.transform.parent);
                    Assert.Equal(templates[0].transform.position.y, copy.transform.position.y, 4);
                }
                // A copy's list grows by one for each frame it exists, so the list's length is the
                // copy's lifetime in frames.
                seen[copy].Add(frame);
            }
        }
        return seen;
    }

    /// <summary>
    /// Two loops of a 1 s tagged state give one copy a loop, past TimeWhere, each living 0.5 s; an
    /// untagged state gives none, and coming back to the tag re-arms the entry.
    /// </summary>
    void AssertSoundsOncePerLoop(GameObject[] templates, float timeWhere)
    {
        animator.Play("attack");
        // 100 frames are two loops of the 1 s state.
        var copies = Run(100, templates);
        Assert.Equal(2, copies.Count);
        // 50 frames make one second. For TimeWhere 0.25, 12.5 is cut to 12, and adding 2 gives 14.
        // For 0.45 the first frame is 24. The second loop's copy appears 50 frames later.
        int firstFrame = (int)(timeWhere * 50) + 2;
        Assert.Equal(new[] { firstFrame, firstFrame + 50 }, copies.Values.Select(f => f[0]).OrderBy(f => f));
        // 25 frames are the 0.5 s that each copy lives.
        Assert.All(copies.Values, f => Assert.Equal(25, f.Count));

        animator.Play("idle");
        // The idle state is tagged Idle, so no group matches and no copy is made.
        Assert.Empty(Run(100, templates));
        animator.Play("attack");
        // Running exactly firstFrame frames after returning to attack must give one copy, which
        // shows the loop entry was armed again.
        Assert.Single(Run(firstFrame, templates));
    }

    [Fact]
    public void PASoundPlaysBothGroupsOncePerLoop()
    {
        var sound = animator.gameObject.AddComponent<PASound>();
        var plain = Sounds("sound0");
        var r = Sounds("r_sound0");
        (sound.sound01, sound.sound02, sound.sound03) = (plain[0], plain[1], plain[2]);
        (sound.r_sound01, sound.r_sound02, sound.r_sound03) = (r[0], r[1], r[2]);
        sound.PASoundGroup_Number = new[] { new PASound.PASoundGroup { KeyWorld = "Attack", TimeWhere = 0.25f } };
        // An empty R group means only the plain group can play in this pass.
        sound.PASoundGroup_R_Number = new PASound.PASoundGroup_R[0];
        AssertSoundsOncePerLoop(plain, 0.25f);

        sound.PASoundGroup_Number = new PASound.PASoundGroup[0];
        sound.PASoundGroup_R_Number = new[] { new PASound.PASoundGroup_R { KeyWorld = "Attack", TimeWhere = 0.45f } };
        AssertSoundsOncePerLoop(r, 0.45f);
        // Copies from the first pass have expired after the later 100-frame runs, so any plain
        // copy here would have come from the emptied plain group.
        Assert.Empty(plain.SelectMany(Copies));
    }

    [Fact]
    public void RubSoundPlaysOncePerLoop()
    {
        var sound = animator.gameObject.AddComponent<RubSound>();
        var plain = Sounds("sound0");
        (sound.sound01, sound.sound02, sound.sound03) = (plain[0], plain[1], plain[2]);
        sound.RubSoundNumber = new[] { new RubSound.RubSoundGroup { KeyWorld = "Attack", TimeWhere = 0.25f } };
        AssertSoundsOncePerLoop(plain, 0.25f);
    }

    [Fact]
    public void StateBehavioursResetParameters()
    {
        // These states have an empty tag and each carries one state behaviour.
        animator.AddState("changed", "", 1f, new AnyStateOff());
        animator.AddState("acted", "", 1f, new AnyStateOff_R());
        animator.AddState("next", "", 1f, new NextOff());
        animator.SetBool("changeOn", true);
        animator.SetInteger("actionLV", 3);
        animator.SetBool("toNext", true);

        animator.Play("changed");
        // Entering "changed" clears changeOn but leaves actionLV at 3.
        Assert.False(animator.GetBool("changeOn"));
        Assert.Equal(3, animator.GetInteger("actionLV"));
        animator.Play("acted");
        Assert.Equal(0, animator.GetInteger("actionLV"));
        animator.Play("next");
        // toNext is still set while "next" is playing; it is cleared only when the animator leaves
        // that state for idle.
        Assert.True(animator.GetBool("toNext"));
        animator.Play("idle");
        Assert.False(animator.GetBool("toNext"));
    }

    /// <summary>
    /// idValid is true only for names added to the dictionary. Any other name gives null with
    /// idValid false, so ExposedReference.Resolve falls back to its defaultValue.
    /// </summary>
    class Resolver : IExposedPropertyTable
    {
        public readonly Dictionary<string, Object> names = new Dictionary<string, Object>();

        public Object GetReferenceValue(string id, out bool idValid) => (idValid = names.ContainsKey(id)) ? names[id] : null;
    }

    [Theory]
    [InlineData(PC2DAddOrRemoveCameraTarget.Add, "Add Camera Target")]
    [InlineData(PC2DAddOrRemoveCameraTarget.Remove, "Remove Camera Target")]
    public void CameraTargetClipResolvesItsTargetAndNamesTheClip(PC2DAddOrRemoveCameraTarget action, string displayName)
    {
        var target = new GameObject("target");
        var asset = new PC2DAddOrRemoveCameraTargetClip();
        asset.cameraTarget.exposedName = "cameraTarget";
        asset.template.action = action;
        var clip = new TimelineClip { start = 2, asset = asset };
        asset.ClipReference = clip;
        var graph = PlayableGraph.Create();
        var resolver = new Resolver();
        resolver.names["cameraTarget"] = target.transform;
        // The resolver must be on the graph before CreatePlayable, because the target is looked up
        // while the playable is made.
        graph.SetResolver(resolver);

        var behaviour = ((ScriptPlayable<PC2DAddOrRemoveCameraTargetBehaviour>)asset.CreatePlayable(graph, holder)).GetBehaviour();
        // CreatePlayable gives each graph a field copy of the template, so the values that follow
        // are set on the copy alone and the template keeps null.
        Assert.NotSame(asset.template, behaviour);
        Assert.Same(target.transform, behaviour.cameraTarget);
        Assert.Same(clip, behaviour.ClipReference);
        Assert.Equal(action, behaviour.action);
        // ClipStartTime comes from the clip's start, the double 2, read as 2f.
        Assert.Equal(2f, behaviour.ClipStartTime);
        Assert.Null(asset.template.cameraTarget);
        Assert.Null(asset.template.ClipReference);

        // The clip's display name is set only when the graph plays, through the behaviour's
        // OnGraphStart, so it is still null here.
        Assert.Null(clip.displayName);
        graph.Play();
        Assert.Equal(displayName, clip.displayName);
    }
}
