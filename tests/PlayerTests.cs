/*
 * Checks the player on the example stage. The constructor builds the stage with Program.Stage and
 * keeps the KidCtrl player, its Animation and its Rigidbody2D, and each test then holds keys for a
 * number of frames. The assertions treat AnimLV as the player's state: 0 standing, 1 running, 2
 * crouching, 3 dashing, 4 attacking, 5 crouch attack, 10 hit, 20 and 21 falling, and 100 dead.
 * Most tests start with Steps(3) before giving any input.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The player on the example's stage, driven by held keys. CtrlType 0: Z attacks, X jumps.
/// </summary>
public class PlayerTests : EngineTest
{
    readonly KidCtrl kid;
    readonly Animation clips;
    readonly Rigidbody2D body;

    public PlayerTests()
    {
        Program.Stage();
        kid = Object.FindObjectOfType<KidCtrl>();
        clips = kid.GetComponent<Animation>();
        body = kid.GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// The condition is checked before each step, so a condition that already holds steps nothing.
    /// The final assertion fails the test if the limit runs out first.
    /// </summary>
    void StepUntil(System.Func<bool> done, int limit = 300, params KeyCode[] held)
    {
        for (int i = 0; i < limit && !done(); i++) { Engine.Step(held); }
        Assert.True(done());
    }

    [Fact]
    public void RunsTurnsAndCrouches()
    {
        Steps(3);
        Steps(1, KeyCode.RightArrow);
        Assert.Equal(1, kid.AnimLV);
        // One frame of RightArrow moves 0.1 and turns the player to face y 90.
        Assert.Equal(0.1f, kid.transform.position.x, 4);
        Assert.Equal(90f, kid.transform.eulerAngles.y);
        Steps(2, KeyCode.LeftArrow);
        // Two frames left take 0.1 - 0.2 to -0.1 and turn the player to 270.
        Assert.Equal(-0.1f, kid.transform.position.x, 4);
        Assert.Equal(270f, kid.transform.eulerAngles.y);

        Steps(1, KeyCode.DownArrow);
        Assert.Equal(2, kid.AnimLV);
        Assert.True(kid.ColliderDown.activeSelf);
        Assert.False(kid.ColliderUp.activeSelf);
        Steps(3, KeyCode.DownArrow, KeyCode.RightArrow);
        // While crouching, RightArrow turns the player to 90 but does not move it.
        Assert.Equal(-0.1f, kid.transform.position.x, 4);
        Assert.Equal(90f, kid.transform.eulerAngles.y);
    }

    [Fact]
    public void JumpsShortHopsAndLandsWithOneDust()
    {
        Steps(3);
        Steps(3, KeyCode.X);
        Assert.False(kid.IsGround);
        // Holding X for three frames rises faster than 5, and releasing it cuts the speed to at
        // most 2.5, which gives a short hop.
        Assert.True(body.velocity.y > 5f);
        Steps(1);
        Assert.True(body.velocity.y <= 2.5f);

        StepUntil(() => kid.IsGround);
        // Landing makes exactly one FloorDust copy. The copy is still there 10 frames later and
        // gone within 45 more.
        Assert.Single(Copies(kid.FloorDust));
        Steps(10);
        Assert.Single(Copies(kid.FloorDust));
        Steps(45);
        Assert.Empty(Copies(kid.FloorDust));
    }

    [Fact]
    public void JumpTappedBetweenFixedStepsStillJumps()
    {
        Steps(3);
        // At half speed a fixed step runs every other frame; this tap falls between two.
        Time.timeScale = 0.5f;
        Steps(1, KeyCode.X);
        Steps(4);
        Assert.False(kid.IsGround);
        Assert.True(kid.transform.position.y > 0f);
    }

    [Fact]
    public void FallingBelowZeroWithNoGroundUnderIsNotGround()
    {
        // At x 25 there is no ground under the player, so it keeps falling and the X press must
        // not start a jump.
        kid.transform.position = new Vector3(25f, 0f, 0f);
        Steps(10);
        Steps(1, KeyCode.X);
        Assert.False(kid.IsGround);
        Assert.True(body.velocity.y < 0f);
    }

    [Theory]
    [InlineData(false, 0)]
    [InlineData(true, 2)]
    public void DashPushesForwardWithOneDashAttackThenEnds(bool holdDown, int afterDash)
    {
        var dashAttack = kid.GetComponent<KidDash>().DashAttack;
        Steps(3);
        Steps(1, KeyCode.DownArrow);
        // Pressing X while DownArrow is held starts a dash.
        Steps(1, KeyCode.DownArrow, KeyCode.X);
        Assert.Equal(3, kid.AnimLV);
        var held = holdDown ? new[] { KeyCode.DownArrow } : new KeyCode[0];
        Steps(3, held);
        Assert.True(kid.transform.position.x > 0.4f);
        Assert.Single(Copies(dashAttack));

        // The DashAttack copy is gone one frame after the dash clip reaches 0.8 of its length.
        StepUntil(() => clips["dash"].normalizedTime >= 0.8f, 100, held);
        Steps(1, held);
        Assert.Empty(Copies(dashAttack));
        StepUntil(() => kid.AnimLV != 3, 20, held);
        // When the dash ends, the player goes to crouch (2) if DownArrow is still held and to
        // standing (0) otherwise.
        Assert.Equal(afterDash, kid.AnimLV);
    }

    [Fact]
    public void DashEndsOnLeavingTheGround()
    {
        Steps(3);
        Steps(1, KeyCode.DownArrow);
        Steps(1, KeyCode.DownArrow, KeyCode.X);
        Steps(2);
        // Forcing an upward velocity takes the player off the ground, which ends the dash.
        body.velocity = Vector2.up * 5f;
        Steps(2);
        Assert.Equal(0, kid.AnimLV);
    }

    [Fact]
    public void GroundAttackLightsWeaponAndSlashUntilClipEnds()
    {
        var slash = kid.GetComponent<KidSlash>().Slash;
        Steps(3);
        Steps(1, KeyCode.Z);
        Assert.Equal(4, kid.AnimLV);
        Assert.True(clips.IsPlaying("attack"));
        Steps(2);
        Assert.True(kid.KidWeapon.activeSelf);
        var copy = Assert.Single(Copies(slash));
        // Only the slash copy's material is read, because the template's material below stays at 0
        // and the copy animates a material of its own.
        var material = copy.transform.GetChild(0).GetComponent<Renderer>().material;
        float cutoff = material.GetFloat("_AlphaCutoff");
        Steps(2);
        Assert.True(material.GetFloat("_AlphaCutoff") > cutoff);
        // The texture offset x tracks the cutoff as cutoff * 3 - 0.75. A cutoff of 0.5, for
        // example, gives an offset of 0.75.
        Assert.Equal(material.GetFloat("_AlphaCutoff") * 3f - 0.75f, material.GetTextureOffset("_MainTex").x, 4);
        Assert.Equal(0f, slash.transform.GetChild(0).GetComponent<Renderer>().material.GetFloat("_AlphaCutoff"));

        StepUntil(() => !kid.KidWeapon.activeSelf, 40);
        Steps(1);
        Assert.Empty(Copies(slash));
        // When the weapon goes off, the slash copy is removed on the next frame and the player
        // returns to 0.
        Assert.Equal(0, kid.AnimLV);
    }

    [Fact]
    public void AirAttackLocksFacingUntilLandingEndsIt()
    {
        var slashJump = kid.GetComponent<KidSlash>().Slash_jump;
        Steps(3);
        Steps(1, KeyCode.RightArrow);
        // Holding X for 15 frames keeps the player in the air when Z is pressed.
        Steps(15, KeyCode.X);
        Steps(1, KeyCode.X, KeyCode.Z);
        Steps(1, KeyCode.X);
        Assert.Equal(4, kid.AnimLV);
        Assert.True(clips.IsPlaying("attack_jump"));
        Assert.Single(Copies(slashJump));

        float x = kid.transform.position.x;
        Steps(3, KeyCode.X, KeyCode.LeftArrow);
        // During the air attack the facing stays locked at 90 while LeftArrow still moves the
        // player left.
        Assert.Equal(90f, kid.transform.eulerAngles.y);
        Assert.True(kid.transform.position.x < x);

        StepUntil(() => kid.IsGround, 300, KeyCode.LeftArrow);
        Assert.NotEqual(4, kid.AnimLV);
        // Landing ends the attack and clears AttackLockR, so the next frame of LeftArrow turns the
        // player to 270.
        Assert.False(kid.AttackLockR);
        Steps(1, KeyCode.LeftArrow);
        Assert.Equal(270f, kid.transform.eulerAngles.y);
    }

    [Fact]
    public void CrouchAttackPlaysAttackUnderWithItsSlash()
    {
        var slashUnder = kid.GetComponent<KidSlash>().Slash_under;
        Steps(3);
        Steps(1, KeyCode.DownArrow, KeyCode.Z);
        Assert.Equal(5, kid.AnimLV);
        Assert.True(clips.IsPlaying("attack_under"));
        Steps(2, KeyCode.DownArrow);
        Assert.True(kid.KidWeapon.activeSelf);
        Assert.Single(Copies(slashUnder));
        // After the crouch attack, the player goes back to crouching because DownArrow is still
        // held.
        StepUntil(() => kid.AnimLV == 2, 40, KeyCode.DownArrow);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AttackPressedMidAttackIsBufferedUntilTheCancelWindow(bool pressAgain)
    {
        Steps(3);
        Steps(1, KeyCode.Z);
        StepUntil(() => clips["attack"].normalizedTime > 0.4f, 40);
        if (pressAgain) { Steps(1, KeyCode.Z); }
        // A Z pressed after 0.4 of the clip does not set AttackAfter at once; the press is held
        // back for the cancel window.
        Assert.False(kid.AttackAfter);

        StepUntil(() => clips["attack"].normalizedTime > 0.7f || kid.AnimLV != 4, 40);
        float peak = 0f;
        for (int i = 0; i < 15; i++)
        {
            Engine.Step();
            peak = System.Math.Max(peak, clips["attack"].normalizedTime);
        }
        Assert.Equal(pressAgain ? 4 : 0, kid.AnimLV);
        // The < comparison binds before ==. With a buffered press the attack restarts before the
        // clip reaches 0.9; without one it runs past 0.9 and the player returns to 0.
        Assert.True(peak < 0.9f == pressAgain);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AttackRecoveryCancelsIntoJumpOrDash(bool down)
    {
        Steps(3);
        Steps(1, KeyCode.Z);
        // AttackAfter marks the recovery part of the attack, during which X cancels the attack.
        StepUntil(() => kid.AttackAfter, 40);
        if (down) { Steps(1, KeyCode.DownArrow, KeyCode.X); }
        else { Steps(1, KeyCode.X); }
        Assert.Equal(down ? 3 : 0, kid.AnimLV);
        // X alone cancels into a jump with upward velocity, while DownArrow with X cancels into a
        // dash (3) with no upward velocity.
        Assert.Equal(down, body.velocity.y <= 0f);
    }

    [Fact]
    public void HitAndFallRecoverWhenTheirClipsEnd()
    {
        Steps(3);
        // AnimLV is set directly to put the player into the hit state.
        kid.AnimLV = 10;
        Steps(2, KeyCode.RightArrow);
        Assert.True(clips.IsPlaying("hit"));
        // RightArrow does not move the player while it is hit.
        Assert.Equal(0f, kid.transform.position.x);
        StepUntil(() => kid.AnimLV == 0, 40);
        Assert.True(clips["hit"].normalizedTime > 0.9f);

        kid.AnimLV = 20;
        Steps(2);
        Assert.True(clips.IsPlaying("fall"));
        StepUntil(() => kid.AnimLV == 21, 80);
        Steps(1);
        Assert.True(clips.IsPlaying("fall_idle"));
        Steps(100);
        // fall moves on to fall_idle at AnimLV 21 and stays there, however long the test waits.
        Assert.Equal(21, kid.AnimLV);
    }

    [Fact]
    public void SurrenderKillsThePlayer()
    {
        Steps(3);
        // P sets HP to 0, and two frames later the player is in the die state with gravity and
        // both colliders off.
        Steps(1, KeyCode.P);
        Assert.Equal(0, kid.GetComponent<HpSystem>().HP);
        Steps(2);
        Assert.Equal(100, kid.AnimLV);
        Assert.Equal(0f, body.gravityScale);
        Assert.False(kid.ColliderUp.activeSelf);
        Assert.False(kid.ColliderDown.activeSelf);
        Assert.True(clips.IsPlaying("die"));

        Vector3 at = kid.transform.position;
        Steps(10, KeyCode.RightArrow);
        Steps(10, KeyCode.X);
        // In the die state, both movement and jumping leave the player's position unchanged.
        Assert.Equal(at.x, kid.transform.position.x);
        Assert.Equal(at.y, kid.transform.position.y);
        Assert.Equal(100, kid.AnimLV);
    }

    [Fact]
    public void CtrlTypeOneSwapsAttackAndJump()
    {
        // With CtrlType 1, X attacks and Z jumps, the reverse of type 0.
        Object.FindObjectOfType<GameData>().CtrlType = 1;
        Steps(3);
        Steps(1, KeyCode.X);
        Assert.Equal(4, kid.AnimLV);
        StepUntil(() => kid.AnimLV == 0, 40);
        Steps(1, KeyCode.Z);
        Assert.True(body.velocity.y > 5f);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void KidEventLocksOrFreesInput(bool eventOff)
    {
        Object.FindObjectOfType<KidEvent>().EventOff = eventOff;
        Steps(3);
        // EventOff false leaves StopPlayOn set, which blocks all input.
        Assert.Equal(!eventOff, kid.StopPlayOn);
        Steps(5, KeyCode.RightArrow);
        Steps(1, KeyCode.Z);
        // When input is free, five frames of RightArrow at 0.1 per frame give x 0.5, and Z starts
        // an attack.
        Assert.Equal(eventOff ? 0.5f : 0f, kid.transform.position.x, 4);
        Assert.Equal(eventOff ? 4 : 0, kid.AnimLV);
    }
}
