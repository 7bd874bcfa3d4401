/*
 * Drives a side-view sword character from keyboard input. One integer, AnimLV, holds the current
 * action, and each step reads keys and clip progress to change it, then plays the matching legacy
 * Animation clip. FixedUpdate moves the body with Translate and Rigidbody2D velocity. Update
 * handles attacks, animation, ground rays, colliders, the weapon and death, and key-down presses
 * are latched between the two loops. Clip normalizedTime thresholds (0.35, 0.7, 0.8, 0.9) decide
 * when input is buffered, when an action can be cancelled and when it ends, and KidDash and
 * KidSlash read AnimLV, IsGround, AttackSpeed and the weapon object.
 */
using UnityEngine;

public class KidCtrl : MonoBehaviour
{
    private Rigidbody2D playerRigidbody;
    private Animation playerAnimation;

    private HpSystem HpSystem;

    /// <summary>
    /// When true, arrow, jump and attack input is ignored, while hit, fall and death handling still
    /// runs.
    /// </summary>
    [Header("禁止操作")] public bool StopPlayOn;

    /// <summary>
    /// Current action: 0 and 1 pick idle or run clips, 2 under, 3 dash, 4 attack or attack_jump, 5
    /// attack_under, 10 and 11 hit clips, 20 fall, 21 fall_idle and 100 die; KidAnim does the
    /// mapping.
    /// </summary>
    [Header("動作層級")] public int AnimLV;
    /// <summary>
    /// Buffered input set by AiCtrl: 10 for a queued attack, 20 for a queued jump, 0 for none.
    /// </summary>
    public int AiAnimLV;
    public GameObject ColliderUp;
    public GameObject ColliderDown;
    public GameObject KidWeapon;
    public GameObject FloorDust;
    private bool DustOn;

    /// <summary>
    /// Vertical velocity copied at the end of each Update; KidAnim reads it on the next frame to
    /// choose jump or down in the air.
    /// </summary>
    [Header("重力加速度")] public float speedY;
    public float horizontalDirection;
    private const string HORIZONTAL = "Horizontal";


    /// <summary>
    /// Distance moved along the facing axis per fixed step while walking; UnderAnim scales it up
    /// for a dash.
    /// </summary>
    [Header("移動速度")] [Range(0f, 1f)] public float xForce;
    /// <summary>
    /// Upward velocity set at the start of a jump.
    /// </summary>
    [Header("跳躍高度")] [Range(0f, 50f)] public float yForce;

    /// <summary>
    /// Playback speed of the three attack clips; Update reapplies AnimeSetting when this changes,
    /// and KidSlash scales its effect by this over 1.75.
    /// </summary>
    [Header("揮刀速度")] public float AttackSpeed = 1.75f;

    [Header("感應雷射長度")] public float distance;
    [Header("地面圖層")] public LayerMask groundLayer;
    private Vector2 GroundRay01, GroundRay02;
    /// <summary>
    /// Distance from each ray origin down to the ground it hit: x for the left ray, y for the
    /// right, Infinity when that ray misses.
    /// </summary>
    [Header("前後離地高度")] public Vector2 GroundHight;
    public bool IsGround;
    /// <summary>
    /// Raised on every airborne frame so the first grounded frames play down_idle or down_run;
    /// OnFloorAnim and crouching clear it.
    /// </summary>
    public bool Onfloor;
    /// <summary>
    /// Set while attack_jump plays and cleared by Ray2D on ground; while set, horizontal movement
    /// keeps the current facing.
    /// </summary>
    public bool AttackLockR;
    /// <summary>
    /// True once any attack clip passes 0.7, which opens the window where a new attack, jump or
    /// move can take over.
    /// </summary>
    public bool AttackAfter;
    /// <summary>
    /// Selects dash clip speed 3 instead of 1.5 and stops UnderAnim's forward push; MovementY
    /// clears it each time it starts a dash.
    /// </summary>
    public bool DashAttack;
    KeyCode Attack_Key, Jump_Key;
    /// <summary>
    /// Key-down flags consumed by FixedUpdate; FixedStepRan records that a fixed step ran since the
    /// last Update.
    /// </summary>
    bool AttackKeyDown, JumpKeyDown, FixedStepRan;
    GameData GameData;

    void Awake()
    {
        // A GameData object must exist in the scene, and the key layout is read only here.
        GameData = FindObjectOfType<GameData>();

        // CtrlType 1 makes X attack and Z jump; any other value swaps them.
        if (GameData.CtrlType == 1)
        {
            Attack_Key = KeyCode.X;
            Jump_Key = KeyCode.Z;
        }
        else
        {
            Attack_Key = KeyCode.Z;
            Jump_Key = KeyCode.X;
        }
    }

    void Start()
    {
        playerAnimation = GetComponent<Animation>();
        playerRigidbody = GetComponent<Rigidbody2D>();
        HpSystem = GetComponent<HpSystem>();
        // Clip speeds and wrap modes must be set before KidAnim plays its first clip.
        AnimeSetting();
        KidAnim();
    }

    void Update()
    {
        // Key-down lasts one frame; when no fixed step ran in this frame, it is kept for the next.
        if (!FixedStepRan && Input.GetKeyDown(Attack_Key)) { AttackKeyDown = true; }
        if (!FixedStepRan && Input.GetKeyDown(Jump_Key)) { JumpKeyDown = true; }
        // Cleared so the next FixedUpdate can mark whether it ran before the following Update.
        FixedStepRan = false;
        // KidAttack runs before KidAnim so a new swing's clip starts in the same frame; Ray2D runs
        // after KidAnim, so the clip choice uses last frame's IsGround.
        KidAttack();
        KidAnim();
        AttackAnim();
        OnFloorAnim();
        WeaponCtrl();
        Ray2D();
        ColliderCtrl();
        BeAttacked();
        BeAttacked_fall();
        Die();
        OnFloorDust();
        speedY = playerRigidbody.velocity.y;

        // AttackSpeed is public and may change at runtime; comparing it with the attack clip's
        // speed detects that and reapplies all settings.
        if (playerAnimation["attack"].speed != AttackSpeed)
        {
            AnimeSetting();
        }
    }

    void FixedUpdate()
    {
        // After death no movement or buffering runs, and the key flags are not cleared here.
        if (AnimLV == 100) { return; }
        // Catches a key pressed in this frame, since the fixed step runs before Update within a
        // frame.
        if (Input.GetKeyDown(Attack_Key)) { AttackKeyDown = true; }
        if (Input.GetKeyDown(Jump_Key)) { JumpKeyDown = true; }
        // UnderAnim runs first so a dash that ends here returns AnimLV to 0 before MovementX reads
        // it.
        UnderAnim();
        MovementX();
        MovementY();
        AiCtrl();
        // Presses are consumed after one fixed step whether or not anything used them.
        AttackKeyDown = false;
        JumpKeyDown = false;
        FixedStepRan = true;
    }

    void BeAttacked()
    {
        // Leaves the hit states once any hit clip passes 0.9; KidAnim keeps hit and hit_jump at
        // the same time, so either one can end it.
        if (AnimLV != 10 && AnimLV != 11) { return; }

        if (playerAnimation["hit"].normalizedTime > 0.9f || playerAnimation["hit_jump"].normalizedTime > 0.9f || playerAnimation["hit_under"].normalizedTime > 0.9f)
        {
            AnimLV = 0;
        }
    }
    void BeAttacked_fall()
    {
        // Swaps the fall clip for the held fall_idle pose near its end.
        if (AnimLV != 20) { return; }

        if (playerAnimation["fall"].normalizedTime > 0.9f)
        {
            AnimLV = 21;
        }
    }
    void MovementX()
    {
        // No horizontal control in hit, fall or death states.
        if (AnimLV >= 10) { return; }

        // Holding down on the ground crouches (AnimLV 2) and allows turning but not walking;
        // facing is left alone once AnimLV is 3 or above.
        if (Input.GetKey(KeyCode.DownArrow) && IsGround && !StopPlayOn)
        {
            if (AnimLV < 2)
            {
                AnimLV = 2;
                Onfloor = false;
            }

            if (Input.GetKey(KeyCode.LeftArrow))
            {
                if (AnimLV < 3)
                {
                    // Facing is a y rotation: -90 faces left and reads back as 270, 90 faces
                    // right; all movement is Translate along local z, so positive z moves forward.
                    transform.eulerAngles = Vector3.down * 90;
                }
            }
            else if (Input.GetKey(KeyCode.RightArrow))
            {
                if (AnimLV < 3)
                {
                    transform.eulerAngles = Vector3.up * 90;
                }
            }
        }
        else if (Input.GetKey(KeyCode.LeftArrow) && !StopPlayOn)
        {
            // Leaving a landing pose, down_run starts at down_idle's time so the landing motion
            // carries on; the body does not move until the next step.
            if (AnimLV == 0 && Onfloor)
            {
                playerAnimation["down_run"].normalizedTime = playerAnimation["down_idle"].normalizedTime;
                AnimLV = 1;
            }
            else if (AnimLV < 3 || AttackAfter)
            {
                // AnimLV becomes 1 only while attack_jump is at its start, so an air attack that
                // is playing keeps its value while the body moves.
                if (playerAnimation["attack_jump"].normalizedTime <= 0)
                {
                    AnimLV = 1;
                }

                // With AttackLockR the body moves left in world space without turning. Example:
                // facing 90 with xForce 0.1, Translate(0, 0, -0.1) moves it 0.1 to the left while
                // it still faces right.
                if (AttackLockR)
                {
                    if (transform.eulerAngles.y == 270)
                    {
                        transform.Translate(0f, 0f, xForce);
                    }
                    else
                    {
                        transform.Translate(0f, 0f, -xForce);
                    }


                }
                else
                {
                    transform.eulerAngles = Vector3.down * 90;
                    transform.Translate(0f, 0f, xForce);


                }
            }
            else if (AnimLV == 4 && !IsGround)
            {

                // An attack not yet in its cancel window can still drift in the air, without
                // turning.
                if (transform.eulerAngles.y == 270)
                {
                    transform.Translate(0f, 0f, xForce);
                }
                else
                {
                    transform.Translate(0f, 0f, -xForce);
                }
            }
        }
        else if (Input.GetKey(KeyCode.RightArrow) && !StopPlayOn)
        {
            if (AnimLV == 0 && Onfloor)
            {
                playerAnimation["down_run"].normalizedTime = playerAnimation["down_idle"].normalizedTime;
                AnimLV = 1;
            }
            else if (AnimLV < 3 || AttackAfter)
            {
                if (playerAnimation["attack_jump"].normalizedTime <= 0)
                {
                    AnimLV = 1;
                }

                if (AttackLockR)
                {


                    // Mirror of the left branch: moving right in world space means -z when facing
                    // 270 and +z when facing 90.
                    if (transform.eulerAngles.y == 270)
                    {
                        transform.Translate(0f, 0f, -xForce);
                    }
                    else
                    {
                        transform.Translate(0f, 0f, xForce);
                    }
                }
                else
                {
                    transform.eulerAngles = Vector3.up * 90;
                    transform.Translate(0f, 0f, xForce);



                }
            }
            else if (AnimLV == 4 && !IsGround)
            {

                if (transform.eulerAngles.y == 270)
                {
                    transform.Translate(0f, 0f, -xForce);
                }
                else
                {
                    transform.Translate(0f, 0f, xForce);
                }
            }
        }
        else
        {
            // With no arrow held, walking returns to idle and a landing run hands its time to
            // down_idle; values 3 and above are left to end on their own.
            if (AnimLV == 1 && Onfloor)
            {
                playerAnimation["down_idle"].normalizedTime = playerAnimation["down_run"].normalizedTime;
                AnimLV = 0;
            }
            else if (AnimLV < 3)
            {
                AnimLV = 0;
            }
        }
    }

    void MovementY()
    {
        // Jumping is blocked in hit, fall and death states and under StopPlayOn, which also skips
        // the early-release cap below.
        if (AnimLV >= 10) { return; }
        if (StopPlayOn) { return; }
        // A jump starts on a fresh press, or on a buffered jump (AiAnimLV 20) while jump or down
        // is still held, and only when grounded.
        if ((JumpKeyDown || (AiAnimLV == 20 && (Input.GetKey(Jump_Key) || Input.GetKey(KeyCode.DownArrow)))) && IsGround)
        {
            // Jumping while crouched or dashing starts a dash instead; a dash near its end is
            // rewound so it can run again.
            if (AnimLV == 2 || AnimLV == 3)
            {
                if (playerAnimation["dash"].normalizedTime > 0.9f)
                {
                    playerAnimation.Rewind("dash");
                }
                AnimLV = 3;
                DashAttack = false;
            }
            else if (AttackAfter)
            {
                // In the attack cancel window, down plus jump starts a dash; otherwise the attack
                // ends and a normal jump starts.
                if (Input.GetKey(KeyCode.DownArrow))
                {
                    AnimLV = 3;
                    DashAttack = false;
                }
                else
                {
                    AnimLV = 0;
                    // Assigning velocity replaces it whole, so horizontal velocity becomes 0;
                    // walking uses Translate and is not affected.
                    playerRigidbody.velocity = Vector2.up * yForce;
                }
            }
            else if (AnimLV != 4 && AnimLV != 5)
            {
                // Reached only when AnimLV is neither 4 nor 5, so an attack before its cancel
                // window cannot jump.
                playerRigidbody.velocity = Vector2.up * yForce;


            }

        }
        else if (!Input.GetKey(Jump_Key))
        {
            // Releasing jump while rising cuts upward speed to 2.5 for a short hop; with yForce
            // 15, letting go right after takeoff drops the rise speed from 15 to 2.5.
            if (playerRigidbody.velocity.y > 2.5f)
            {
                playerRigidbody.velocity = Vector2.up * 2.5f;
            }
        }
    }

    void KidAttack()
    {
        if (AnimLV >= 10) { return; }
        if (StopPlayOn) { return; }
        // The cancel window is recomputed each frame from all three attack clips.
        if (playerAnimation["attack"].normalizedTime > 0.7f || playerAnimation["attack_under"].normalizedTime > 0.7f || playerAnimation["attack_jump"].normalizedTime > 0.7f)
        {
            AttackAfter = true;
        }
        else
        {
            AttackAfter = false;
        }
        // KidAttack runs in Update, so it reads key-down directly; a buffered attack (AiAnimLV 10)
        // triggers it on each frame that value stays set.
        if (Input.GetKeyDown(Attack_Key) || AiAnimLV == 10)
        {
            // No attack can start during a dash.
            if (AnimLV == 3)
            {
                return;
            }
            if (Input.GetKey(KeyCode.DownArrow) && IsGround)
            {
                // A crouch attack starts unless one is already playing outside its cancel window;
                // a standing attack not yet in its window blocks it too.
                if (AnimLV != 5 || AttackAfter)
                {
                    if (AnimLV == 4 && !AttackAfter)
                    {
                        return;
                    }

                    if (Input.GetKey(KeyCode.LeftArrow))
                    {
                        transform.eulerAngles = Vector3.down * 90;
                    }
                    else if (Input.GetKey(KeyCode.RightArrow))
                    {
                        transform.eulerAngles = Vector3.up * 90;
                    }


                    // Rewinding all three attack clips restarts the chosen one and zeroes the
                    // others, so AttackAfter and WeaponCtrl see only the new swing.
                    AnimLV = 5;
                    playerAnimation.Rewind("attack");
                    playerAnimation.Rewind("attack_jump");
                    playerAnimation.Rewind("attack_under");
                }


            }
            else
            {

                // Standing or air attack, with the blocking rules between 4 and 5 mirrored.
                if (AnimLV != 4 || AttackAfter)
                {
                    if (AnimLV == 5 && !AttackAfter)
                    {
                        return;
                    }
                    AnimLV = 4;
                    playerAnimation.Rewind("attack");
                    playerAnimation.Rewind("attack_jump");
                    playerAnimation.Rewind("attack_under");
                }


            }
        }

    }

    void KidAnim()
    {
        // Maps AnimLV to a clip every frame; CrossFade with StopAll fades out all other clips.
        if (AnimLV == 0)
        {
            if (IsGround)
            {
                if (Onfloor)
                {
                    playerAnimation.CrossFade("down_idle", 0.05f, PlayMode.StopAll);
                }
                else
                {
                    playerAnimation.CrossFade("idle", 0.05f, PlayMode.StopAll);
                }

            }
            else if (speedY > 0)
            {
                playerAnimation.CrossFade("jump", 0f, PlayMode.StopAll);
            }
            else if (speedY < 0)
            {
                playerAnimation.CrossFade("down", 0.2f, PlayMode.StopAll);
            }
        }
        else if (AnimLV == 1)
        {
            if (IsGround)
            {
                if (Onfloor)
                {
                    playerAnimation.CrossFade("down_run", 0.05f, PlayMode.StopAll);
                }
                else
                {
                    playerAnimation.CrossFade("run", 0.05f, PlayMode.StopAll);
                }
            }
            else if (speedY > 0)
            {
                playerAnimation.CrossFade("jump", 0f, PlayMode.StopAll);
            }
            else if (speedY < 0)
            {
                playerAnimation.CrossFade("down", 0.2f, PlayMode.StopAll);
            }
        }
        else if (AnimLV == 2)
        {
            playerAnimation.CrossFade("under", 0.05f, PlayMode.StopAll);
        }
        else if (AnimLV == 3)
        {
            playerAnimation.CrossFade("dash", 0.05f, PlayMode.StopAll);
        }
        else if (AnimLV == 4)
        {
            if (IsGround)
            {
                playerAnimation.CrossFade("attack", 0f, PlayMode.StopAll);
            }
            else
            {
                playerAnimation.CrossFade("attack_jump", 0f, PlayMode.StopAll);
                // Marks an air attack so movement keeps facing until Ray2D finds ground.
                AttackLockR = true;
            }

        }
        else if (AnimLV == 5)
        {
            playerAnimation.CrossFade("attack_under", 0f, PlayMode.StopAll);
        }
        else if (AnimLV == 10)
        {
            if (IsGround)
            {
                playerAnimation.CrossFade("hit", 0f, PlayMode.StopAll);
                // Keeps both hit clips at the same time so switching between ground and air
                // continues the motion and BeAttacked sees the same progress.
                playerAnimation["hit_jump"].normalizedTime = playerAnimation["hit"].normalizedTime;
            }
            else
            {
                playerAnimation.CrossFade("hit_jump", 0f, PlayMode.StopAll);
                playerAnimation["hit"].normalizedTime = playerAnimation["hit_jump"].normalizedTime;
            }
        }
        else if (AnimLV == 11)
        {
            playerAnimation.CrossFade("hit_under", 0f, PlayMode.StopAll);
        }
        else if (AnimLV == 20)
        {

            playerAnimation.CrossFade("fall", 0f, PlayMode.StopAll);
        }
        else if (AnimLV == 21)
        {
            playerAnimation.CrossFade("fall_idle", 0f, PlayMode.StopAll);
        }
        else if (AnimLV == 100)
        {
            playerAnimation.CrossFade("die", 0f, PlayMode.StopAll);
        }
    }

    void OnFloorAnim()
    {
        // The landing pose ends when its clip nearly finishes, when the body rises, or when AnimLV
        // goes above 1.
        if (!Onfloor) { return; }

        if (playerAnimation["down_run"].normalizedTime > 0.9f || playerAnimation["down_idle"].normalizedTime > 0.9f)
        {
            Onfloor = false;
        }

        if (playerRigidbody.velocity.y > 0)
        {
            Onfloor = false;
        }

        if (AnimLV > 1)
        {
            Onfloor = false;
        }
    }

    void OnFloorDust()
    {
        // DustOn arms while airborne and fires once on the first grounded frame, so each landing
        // leaves one dust copy, removed after 1 second.
        if (!IsGround && !DustOn) { DustOn = true; }


        if (IsGround && DustOn)
        {
            DustOn = false;
            GameObject DustGo;
            DustGo = Instantiate(FloorDust);
            DustGo.transform.position = transform.position;
            DustGo.SetActive(true);
            Destroy(DustGo, 1f);
        }
    }

    void AttackAnim()
    {
        // Near the end of a standing or air attack, the action becomes run if an arrow is held,
        // else idle; a crouch attack returns to crouch unless a dash has started.
        if (playerAnimation["attack"].normalizedTime > 0.9f || playerAnimation["attack_jump"].normalizedTime > 0.9f)
        {
            if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow))
            {
                AnimLV = 1;
            }
            else
            {
                AnimLV = 0;
            }
        }
        if (playerAnimation["attack_under"].normalizedTime > 0.9f)
        {
            if (AnimLV != 3)
                AnimLV = 2;
        }
    }

    void UnderAnim()
    {
        if (AnimLV != 3) { return; }

        // A dash ends at 0.9 of its clip or as soon as the ground is lost.
        if (playerAnimation["dash"].normalizedTime > 0.9f) { AnimLV = 0; }
        if (!IsGround) { AnimLV = 0; }

        // The forward push shrinks as the dash plays: with xForce 0.2 the step is 0.5 at time 0
        // and about 0.33 at time 0.5; it stops at 0.8 and while DashAttack is set.
        if (playerAnimation["dash"].normalizedTime > 0 && !DashAttack && playerAnimation["dash"].normalizedTime < 0.8f)
        {
            transform.Translate(0f, 0f, xForce * 2.5f / (playerAnimation["dash"].normalizedTime + 1)); //速度修飾
        }

        if (DashAttack && playerAnimation["dash"].speed != 3)
        {
            playerAnimation["dash"].speed = 3f;
        }
        else if (!DashAttack && playerAnimation["dash"].speed != 1.5f)
        {
            playerAnimation["dash"].speed = 1.5f;
        }

    }

    void Ray2D()
    {
        // Two rays, 0.25 to each side of the centre, start at the object's own height and look
        // down by distance.
        GroundRay01.x = transform.position.x - 0.25f;
        GroundRay01.y = transform.position.y;
        GroundRay02.x = transform.position.x + 0.25f;
        GroundRay02.y = transform.position.y;




        RaycastHit2D hitR1 = Physics2D.Raycast(GroundRay01, Vector2.down, distance, groundLayer);  //射線
        RaycastHit2D hitR2 = Physics2D.Raycast(GroundRay02, Vector2.down, distance, groundLayer);  //射線

        // A ray that hits nothing leaves that foot out of reach of the ground.
        GroundHight.x = hitR1 ? GroundRay01.y - hitR1.point.y : Mathf.Infinity;
        GroundHight.y = hitR2 ? GroundRay02.y - hitR2.point.y : Mathf.Infinity;

        // Grounded when either ray finds ground closer than 0.025, so standing with one foot over
        // an edge still counts.
        if (GroundHight.x < 0.025 || GroundHight.y < 0.025) //離地高度
        {
            // Landing during an air attack ends it, so the air swing does not switch to the ground
            // attack clip.
            if (!IsGround && AnimLV == 4)
            {
                AnimLV = 0;
            }

            IsGround = true;
            AttackLockR = false;
        }
        else
        {
            IsGround = false;
            // Raised on every airborne frame so the next landing plays the landing clips.
            Onfloor = true;
        }

    }

    void ColliderCtrl()
    {
        // Die has already turned both colliders off, and returning here keeps them off.
        if (AnimLV == 100) { return; }
        // AnimLV 0, 1, 4 and 10 use ColliderUp; all other values use ColliderDown, with one of the
        // two active at a time.
        if (AnimLV == 0 || AnimLV == 1 || AnimLV == 4 || AnimLV == 10)
        {
            ColliderUp.SetActive(true);
            ColliderDown.SetActive(false);
        }
        else
        {
            ColliderDown.SetActive(true);
            ColliderUp.SetActive(false);
        }
    }


    void WeaponCtrl()
    {
        // The weapon is active only while the current attack clip is between 0 and 0.9 of its
        // length; KidSlash spawns and removes its effect from this.
        if (AnimLV == 4 && playerAnimation["attack"].normalizedTime > 0 && playerAnimation["attack"].normalizedTime < 0.9)
        {

            KidWeapon.SetActive(true);
        }
        else if (AnimLV == 4 && playerAnimation["attack_jump"].normalizedTime > 0 && playerAnimation["attack_jump"].normalizedTime < 0.9)
        {

            KidWeapon.SetActive(true);
        }
        else if (AnimLV == 5 && playerAnimation["attack_under"].normalizedTime > 0 && playerAnimation["attack_under"].normalizedTime < 0.9)
        {
            KidWeapon.SetActive(true);
        }
        else
        {
            KidWeapon.SetActive(false);
        }
    }

    /// <summary>
    /// Clips not listed keep their imported speed and wrap mode.
    /// </summary>
    void AnimeSetting() //設定Animation
    {
        playerAnimation["idle"].speed = 0.75f;
        playerAnimation["under"].speed = 0.75f;
        playerAnimation["run"].speed = 0.8f;
        playerAnimation["down_idle"].speed = 1.25f;
        playerAnimation["down_run"].speed = 1.25f;
        playerAnimation["attack"].speed = AttackSpeed;
        playerAnimation["attack_jump"].speed = AttackSpeed;
        playerAnimation["attack_under"].speed = AttackSpeed;
        playerAnimation["hit"].speed = 1.5f;
        playerAnimation["hit_under"].speed = 1.5f;
        playerAnimation["hit_jump"].speed = 1.5f;
        playerAnimation["die"].speed = 0.4f;
        playerAnimation["fall"].speed = 0.75f;


        // ClampForever holds the last frame instead of looping, so these clips stay at their end
        // pose while the normalizedTime checks elsewhere detect that they finished.
        playerAnimation["dash"].wrapMode = WrapMode.ClampForever;
        playerAnimation["down_run"].wrapMode = WrapMode.ClampForever;
        playerAnimation["down_idle"].wrapMode = WrapMode.ClampForever;
        playerAnimation["attack"].wrapMode = WrapMode.ClampForever;
        playerAnimation["attack_jump"].wrapMode = WrapMode.ClampForever;
        playerAnimation["attack_under"].wrapMode = WrapMode.ClampForever;
        playerAnimation["hit"].wrapMode = WrapMode.ClampForever;
        playerAnimation["hit_jump"].wrapMode = WrapMode.ClampForever;
        playerAnimation["hit_under"].wrapMode = WrapMode.ClampForever;
        playerAnimation["die"].wrapMode = WrapMode.ClampForever;

        playerAnimation["fall"].wrapMode = WrapMode.ClampForever;
    }

    void Die()
    {
        // Checked every frame; zero gravity and velocity with both colliders off leave the body in
        // place for the die clip, and AnimLV 100 stops FixedUpdate.
        if (HpSystem.HP <= 0)
        {
            playerRigidbody.gravityScale = 0f;
            playerRigidbody.velocity = Vector2.zero;
            ColliderUp.SetActive(false);
            ColliderDown.SetActive(false);
            AnimLV = 100;

        }
    }
    void AiCtrl()
    {
        // Buffers presses made in the later part of an action: past 0.35 of an attack or dash
        // clip, but before an attack's cancel window opens.
        if (!AttackAfter)
        {
            if (playerAnimation["attack"].normalizedTime > 0.35f || playerAnimation["attack_under"].normalizedTime > 0.35f || playerAnimation["attack_jump"].normalizedTime > 0.35f ||
               playerAnimation["dash"].normalizedTime > 0.35f)
            {
                // Uses the latched flags because this runs in FixedUpdate.
                if (AttackKeyDown)
                {
                    AiAnimLV = 10;
                }
                else if (JumpKeyDown)
                {
                    AiAnimLV = 20;
                }

                // A buffered attack is dropped if an arrow is held, and a buffered jump stays only
                // while jump or down is held.
                if (AiAnimLV == 10)
                {
                    if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow))
                    {
                        AiAnimLV = 0;
                    }
                }

                if (AiAnimLV == 20)
                {
                    if (!Input.GetKey(Jump_Key) && !Input.GetKey(KeyCode.DownArrow))
                    {
                        AiAnimLV = 0;
                    }
                }
            }
            else
            {
                // Example: pressing attack at 0.5 of a swing sets AiAnimLV to 10; at 0.7
                // AttackAfter turns true and KidAttack starts a new swing from it; the rewound
                // clips fall below 0.35, and the next fixed step clears the buffer here.
                AiAnimLV = 0;
            }

        }

    }

}
