/*
 * Runs the game as text: the Title and Stage builder methods are registered as scenes, Title is
 * requested, and each line of standard input becomes one or more engine frames with the named keys
 * held. After every frame a report line gives the frame count and the active scene. When those
 * components sit on active objects, it also gives the menu's selected level and the Kid's state,
 * and it always ends with the number of live objects. A scene load requested during a frame is
 * built by Engine.Step, which replaces every object. So Title wires menu buttons to a hidden
 * object naming Stage, and Stage builds a fresh ground, Kid and event each time it loads.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the engine's part: builds the scenes in code, reads the keys held in each frame from
/// standard input and runs the frames.
/// </summary>
public static class Program
{
    /// <summary>
    /// Layer index of the Ground object; Stage also shifts 1 by it to build KidCtrl's ground mask.
    /// </summary>
    public const int GroundLayer = 8;

    public static void Main()
    {
        Run(Console.In, Console.Out);
    }

    /// <summary>
    /// One input line a frame: the names of the keys held, after an optional count that repeats the
    /// line. One output line a frame. Stops at the end of input.
    /// </summary>
    public static void Run(TextReader input, TextWriter output)
    {
        SceneManager.AddScene("Title", Title);
        SceneManager.AddScene("Stage", Stage);
        // This only marks Title as pending; it is built at the start of the first Engine.Step, so
        // empty input builds nothing and prints nothing.
        SceneManager.LoadScene("Title");
        string line;
        while ((line = input.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int repeat = 1, first = 0;
            // A leading integer is the repeat count, so "3 Z" runs three frames with Z held. A
            // failed TryParse leaves repeat at 0, which the else puts back to 1. A count of 0 or
            // below runs no frame for that line.
            if (words.Length > 0 && int.TryParse(words[0], out repeat)) { first = 1; }
            else { repeat = 1; }
            // An empty line gives a zero-length array, so its frame runs with no key held.
            var held = new KeyCode[words.Length - first];
            for (int i = first; i < words.Length; i++)
            {
                // A failed parse is reported on standard error and leaves KeyCode.None in that
                // slot, so the line still runs.
                if (!Enum.TryParse(words[i], out held[i - first])) { Console.Error.WriteLine($"unknown key '{words[i]}'"); }
            }
            // Each repeat is a full frame with the same keys, so a key counts as newly pressed
            // only in the first of them.
            for (int i = 0; i < repeat; i++)
            {
                Engine.Step(held);
                output.WriteLine(Report());
            }
        }
    }

    /// <summary>
    /// The components are looked up afresh each frame because a scene load replaces every object.
    /// </summary>
    static string Report()
    {
        string report = $"{Engine.frameCount} {SceneManager.GetActiveScene().name}";
        var menu = UnityEngine.Object.FindObjectOfType<SelectScene>();
        if (menu != null) { report += $" SelectLevel={menu.SelectLevel}"; }
        var kid = UnityEngine.Object.FindObjectOfType<KidCtrl>();
        if (kid != null)
        {
            // Stage gives every Kid a KidWeapon and an HpSystem, which this line reads without a
            // null check.
            report += $" AnimLV={kid.AnimLV} position={kid.transform.position} IsGround={kid.IsGround}" +
                $" KidWeapon={(kid.KidWeapon.activeSelf ? "on" : "off")} HP={kid.GetComponent<HpSystem>().HP}";
        }
        return report + $" objects={Engine.Objects.Count}";
    }

    /// <summary>
    /// Passing active as false hides the object and, through activeInHierarchy, all its children.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var made = new GameObject(name);
        if (parent != null) { made.transform.parent = parent; }
        made.SetActive(active);
        return made;
    }

    /// <summary>
    /// The title menu: a main SelectScene, two buttons whose highlight (child 0) loads the stage
    /// on Z.
    /// </summary>
    public static void Title()
    {
        var main = Make("Menu").AddComponent<SelectScene>();
        main.IsMain = true;
        main.KeyDelay = 0.2f;
        var selectOn = main.gameObject.AddComponent<SelectButton>();
        selectOn.SelectOn = true;
        selectOn.selectScene = main;
        var moveSound = Make("MoveSound", main.transform, false);
        moveSound.AddComponent<AudioSource>();
        // It starts inactive and without a parent; the highlights hold it as their AimsObject.
        var toStage = Make("ToStage", null, false).AddComponent<sceneTo>();
        toStage.sceneTO = "Stage";
        toStage.TimeCountdown = 0.3f;

        // Each button's Up and Down keys name the neighbouring level, or 0 at either end:
        // Button100 gets Up 0 and Down 200, and Button200 gets Up 100 and Down 0.
        int[] levels = { 100, 200 };
        for (int i = 0; i < levels.Length; i++)
        {
            var button = Make("Button" + levels[i], main.transform).AddComponent<SelectScene>();
            button.selectScene = main;
            button.ThisLevel = levels[i];
            button.MoveSound = moveSound;
            button.KeyNumber = new[]
            {
                new SelectScene.SelectSceneKey { Key = KeyCode.UpArrow, Level = i == 0 ? 0 : levels[i - 1] },
                new SelectScene.SelectSceneKey { Key = KeyCode.DownArrow, Level = i == levels.Length - 1 ? 0 : levels[i + 1] },
            };
            // The highlight is the button's first child, made inactive.
            var highlight = Make("Highlight" + levels[i], button.transform, false).AddComponent<SelectButton>();
            highlight.select = KeyCode.Z;
            highlight.selectScene = main;
            highlight.AimsObject = toStage.gameObject;
        }
    }

    /// <summary>
    /// The stage: game data, the ground, the player Kid and the event that hands control over.
    /// </summary>
    public static void Stage()
    {
        Make("GameData").AddComponent<GameData>();
        var ground = Make("Ground");
        ground.layer = GroundLayer;
        // A 40 by 1 box centred 0.5 below the origin, so its top face lies at y = 0.
        ground.transform.position = new Vector3(0f, -0.5f, 0f);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(40f, 1f);

        var kid = Make("Kid");
        kid.transform.eulerAngles = new Vector3(0f, 90f, 0f);
        var animation = kid.AddComponent<Animation>();
        foreach (var clip in new[] { "idle", "run", "jump", "down", "down_idle", "down_run", "under", "dash", "attack", "attack_jump",
            "attack_under", "hit", "hit_jump", "hit_under", "fall", "fall_idle", "die" })
        {
            animation.AddClip(new AnimationClip(), clip);
        }
        kid.AddComponent<Rigidbody2D>();
        var hp = kid.AddComponent<HpSystem>();
        hp.HP = 3;
        var ctrl = kid.AddComponent<KidCtrl>();
        ctrl.ColliderUp = Make("ColliderUp", kid.transform);
        ctrl.ColliderDown = Make("ColliderDown", kid.transform, false);
        ctrl.KidWeapon = Make("KidWeapon", kid.transform, false);
        ctrl.FloorDust = Make("FloorDust", kid.transform, false);
        ctrl.xForce = 0.1f;
        ctrl.yForce = 8f;
        ctrl.distance = 1f;
        // 1 << 8 is 256, a mask with only the ground layer set.
        ctrl.groundLayer = 1 << GroundLayer;
        var dash = kid.AddComponent<KidDash>();
        dash.DashAttack = Make("DashAttack", kid.transform, false);
        var slash = kid.AddComponent<KidSlash>();
        // The slash and KidCtrl share one KidWeapon object, so both see the same active state,
        // which the report prints.
        slash.KidWeapon = ctrl.KidWeapon;
        slash.Slash = SlashTemplate("Slash", kid.transform);
        slash.Slash_jump = SlashTemplate("Slash_jump", kid.transform);
        slash.Slash_under = SlashTemplate("Slash_under", kid.transform);
        kid.AddComponent<KidSurrender>().HpSystem = hp;

        var kidEvent = Make("KidEvent").AddComponent<KidEvent>();
        kidEvent.player = kid;
        kidEvent.EventOff = true;
    }

    /// <summary>
    /// Builds an inactive slash at local (0, 0.5, 0.5) under the Kid. It holds an active Effect
    /// child whose renderer starts with its own new material, and none of it runs until the slash
    /// is activated.
    /// </summary>
    static GameObject SlashTemplate(string name, Transform parent)
    {
        var slash = Make(name, parent, false);
        slash.transform.localPosition = new Vector3(0f, 0.5f, 0.5f);
        Make("Effect", slash.transform).AddComponent<Renderer>().sharedMaterial = new Material();
        return slash;
    }
}
