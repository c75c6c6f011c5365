// The start. It does the engine player's part and the scene files' part: it registers the three
// scenes, each built from the game's classes and wired as its scene file would wire it (blank
// objects stand for the art), loads scene 0 and plays the player's actions from standard input,
// one a line, until the input ends.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Start();
        // ReadLine gives null only when standard input ends; a blank line still reaches Act and
        // prints as an unknown action.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Act(line);
        }
    }

    /// <summary>Registers the scenes by build index and loads scene 0.</summary>
    public static void Start()
    {
        // Builders go in build-index order: Title is scene 0, Dialogue 1, Game 2.
        Engine.Start(Title, Dialogue, Game);
    }

    static GameObject Make(string name, float x, float y, GameObject parent = null)
    {
        var made = new GameObject(name);
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3(x, y, 0);
        return made;
    }

    static T Make<T>(string name, float x, float y, GameObject parent = null) where T : Component, new()
    {
        return Make(name, x, y, parent).AddComponent<T>();
    }

    /// <summary>
    /// Deactivates the whole object, so Find, Act and Look skip it until it is shown again; it
    /// returns the component so it can wrap a Make call.
    /// </summary>
    static T Hidden<T>(T component) where T : Component
    {
        component.gameObject.SetActive(false);
        return component;
    }

    /// <summary>
    /// The box is centred on the holder; the stub's overlap test never applies the holder's scale
    /// to its size.
    /// </summary>
    static Collider2D Box(GameObject holder, float width, float height)
    {
        var box = holder.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    // Scene 0, the title.
    static void Title()
    {
        var global = Make<GlobalScript>("globalScript", 0, 0);
        global.startMusic = Make<AudioSource>("startMusic", 0, 0, global.gameObject);
        global.endMusic = Make<AudioSource>("endMusic", 0, 0, global.gameObject);
    }

    // Scene 1, the intro or the ending.
    static void Dialogue()
    {
        var dialog = Make<Dialog>("dialog", 0, 0);
        dialog.typingSpeed = 0.05f;
        dialog.dialogueTotal = Make("dialogueTotal", 0, -3);
        dialog.textDisplay = Make<TextMeshProUGUI>("textDisplay", 0, 0, dialog.dialogueTotal);
        dialog.nameDisplay = Make<TextMeshProUGUI>("nameDisplay", -5, 1, dialog.dialogueTotal);
        dialog.terraSprite = Make<SpriteRenderer>("terraSprite", -4, 1);
        dialog.dragonSprite = Make<SpriteRenderer>("dragonSprite", 4, 1);
        dialog.bigTerraSad = Hidden(Make<SpriteRenderer>("bigTerraSad", -3, 0));
        dialog.bigTerraHappy = Hidden(Make<SpriteRenderer>("bigTerraHappy", -3, 0));
        dialog.sunOrb = Hidden(Make<SpriteRenderer>("sunOrb", 3, 2));
        dialog.continueButton = Make<Button>("continueButton", 6, -4);
        dialog.continueB = dialog.continueButton.gameObject;
        // Act's press reaches NextSentence only through this listener, and only while the button
        // is active and interactable.
        dialog.continueButton.onClick.AddListener(dialog.NextSentence);
    }

    // Scene 2, the game: the gun on the left, the enemy where EventFlow puts it, walls at the
    // left, right and top edges of the screen.
    static void Game()
    {
        var camera = Make<Camera>("camera", 0, 0);
        // ScreenToWorldPoint adds this position, so pixel (800, 500) maps to world (0, 0, -10),
        // 100 pixels make a unit and the screen spans x -8 to 8, y -5 to 5; the gun's (-4, -2) is
        // pixel (400, 300).
        camera.transform.localPosition = new Vector3(0, 0, -10);
        var flow = Make<EventFlow>("eventFlow", 0, 0);
        var gun = Make<Gun>("gun", -4, -2);
        var enemy = Make<Enemy>("enemy", 2.1f, 2.95f);

        gun.selectedObject = gun.gameObject;
        gun.camera = camera;
        gun.eventFlow = flow;
        gun.enemy = enemy.gameObject;
        gun.speed = 20;
        // FreezeRotation leaves both position axes free, so the stub moves the gun by its velocity
        // each frame.
        gun.rigidBody = gun.gameObject.AddComponent<Rigidbody2D>();
        gun.rigidBody.constraints = RigidbodyConstraints2D.FreezeRotation;
        Box(gun.gameObject, 0.8f, 0.8f);
        // Both are children, so they move and turn with the gun; location lies 30 units along the
        // gun's x axis, past every wall.
        gun.arrow = Make("arrow", 0.7f, 0, gun.gameObject);
        gun.location = Make("location", 30, 0, gun.gameObject);
        // Side walls 1 wide at x ±8.5 have inner faces at ±8, the screen's edges; the top wall, 1
        // high at y 5.5, has its inner face at y 5.
        Box(Make("boundary", -8.5f, 0), 1, 12);
        Box(Make("boundary", 8.5f, 0), 1, 12);
        gun.boundary = Make("boundary", 0, 5.5f);
        Box(gun.boundary, 18, 1);
        gun.playButton = Make<Button>("playButton", 6, -4);
        gun.playButton.onClick.AddListener(gun.playClick);
        Make<Button>("scrollButton", 7, 4).onClick.AddListener(gun.scrollClick);
        gun.scroll = Make("scroll", 0, 0);
        // xButton is a child of scroll, so hiding scroll next hides it too.
        Make<Button>("xButton", 3, 3, gun.scroll).onClick.AddListener(gun.xClick);
        gun.scroll.SetActive(false);

        // This is the collider on the gun's arrow child, not on the enemy; against the enemy's 1.2
        // box, the stub fires a trigger once centres come within (0.3 + 1.2) / 2 = 0.75 on both
        // axes, and the message also reaches the gun through its rigidbody.
        enemy.arrow = Box(gun.arrow, 0.3f, 0.3f);
        Box(enemy.gameObject, 1.2f, 1.2f);
        enemy.healthDisplay = Make<TextMeshProUGUI>("healthDisplay", 6, 4.5f);
        enemy.healthDisplay.text = enemy.health.ToString();
        // Only the objects are kept; Act's type command finds them by these names.
        enemy.lengthDisplay = Make<TMP_InputField>("lengthDisplay", -7, -4.5f).gameObject;
        enemy.heightDisplay = Make<TMP_InputField>("heightDisplay", -5, -4.5f).gameObject;
        enemy.damageDisplay = Make<TMP_InputField>("damageDisplay", -3, -4.5f).gameObject;
        enemy.hypDisplay = Make<TextMeshProUGUI>("hypDisplay", -1, -4.5f);
        enemy.damageNumDisplay = Make<TextMeshProUGUI>("damageNumDisplay", 1, -4.5f);

        flow.dialogueBox = Make("dialogueBox", 0, -3.5f);
        flow.textDisplay = Make<TextMeshProUGUI>("textDisplay", 0, 0, flow.dialogueBox);
        flow.TerraHead = Make("TerraHead", -6, -3.5f);
        flow.pointArrow = Make("pointArrow", 0, 0);
        flow.failStamp = Hidden(Make<SpriteRenderer>("failStamp", 0, 0)).gameObject;
        flow.playButton = gun.playButton.gameObject;
        flow.firstWarning = Make<AudioSource>("firstWarning", 0, 0);
        flow.secondWarning = Make<AudioSource>("secondWarning", 0, 0);
        flow.thirdWarning = Make<AudioSource>("thirdWarning", 0, 0);
        flow.box = Make("box", 0, 0);
        flow.weapon = gun.gameObject;
        flow.gunChild = gun.arrow;
        flow.enemyScript = enemy;
    }

    static Vector3 Pixel(string x, string y)
    {
        return new Vector3(float.Parse(x, CultureInfo.InvariantCulture), float.Parse(y, CultureInfo.InvariantCulture), 0);
    }

    /// <summary>
    /// Rounds to whole 60 Hz frames: 0.5 s is 30 frames, 0.1 s six, and 1/120 s or less none, since
    /// Math.Round(0.5) is 0.
    /// </summary>
    static void Wait(double seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds * 60); frame++)
        {
            Engine.Frame();
        }
    }

    /// <summary>Plays one of the player's actions (see the README).</summary>
    public static void Act(string line)
    {
        var words = line.Trim().Split(' ');
        // Looked up first so type and press refuse a hidden or unknown name before any input
        // changes.
        var named = words.Length > 1 ? GameObject.Find(words[1]) : null;
        if ((words[0] == "type" || words[0] == "press") && named == null)
        {
            Console.WriteLine("no active object named " + (words.Length > 1 ? words[1] : "(none)"));
            return;
        }
        switch (words[0])
        {
            case "click":
                if (words.Length == 3)
                {
                    Input.mousePosition = Pixel(words[1], words[2]);
                }
                // Held one frame, released the next: only on that second frame does
                // GetMouseButtonUp return true.
                Input.mouseHeld = true;
                Engine.Frame();
                Input.mouseHeld = false;
                Engine.Frame();
                break;
            case "drag":
                // The press lands at the start point; the mouse then jumps to the end and stays
                // held 60 frames, giving anything that follows it a full second before the
                // release.
                Input.mousePosition = Pixel(words[1], words[2]);
                Input.mouseHeld = true;
                Engine.Frame();
                Input.mousePosition = Pixel(words[3], words[4]);
                Wait(1);
                Input.mouseHeld = false;
                Engine.Frame();
                break;
            case "key":
                var key = words[1] == "left" ? KeyCode.LeftArrow : KeyCode.RightArrow;
                Input.keysHeld.Add(key);
                // A count of frames: key left 180 holds the key three seconds; any word but left
                // means the right arrow.
                Wait(int.Parse(words[2]) / 60.0);
                Input.keysHeld.Remove(key);
                break;
            case "type":
                // Skips "type ", the name and a space; a bare "type lengthDisplay" leaves an empty
                // string and clears the field.
                named.GetComponent<TMP_InputField>().text = line.Trim().Substring(5 + words[1].Length).Trim();
                break;
            case "press":
                var button = named.GetComponent<Button>();
                // Pressing a button that is not interactable, or an object with no Button, does
                // nothing and prints nothing.
                if (button != null && button.interactable)
                {
                    button.onClick.Invoke();
                }
                break;
            case "wait":
                Wait(double.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "look":
                Look();
                break;
            default:
                Console.WriteLine("unknown action: " + line);
                break;
        }
    }

    static void Look()
    {
        // Active objects in creation order, kept ones included; position is world, angle is
        // normalised to 0–360, scale is shown only when not (1, 1, 1).
        foreach (var shown in Engine.objects.Where(o => o.activeInHierarchy))
        {
            var t = shown.transform;
            var parts = $"{shown.name} at ({t.position.x:F2}, {t.position.y:F2}) turned {t.eulerAngles.z:0.#}";
            if (t.localScale != new Vector3(1, 1, 1)) parts += $" scale ({t.localScale.x:0.##}, {t.localScale.y:0.##})";
            if (shown.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text) parts += $" text \"{text.text}\"";
            if (shown.GetComponent<TMP_InputField>() is TMP_InputField field) parts += $" field \"{field.text}\"";
            if (shown.GetComponent<SpriteRenderer>() is SpriteRenderer sprite) parts += $" colour {sprite.color}";
            if (shown.GetComponent<AudioSource>() is AudioSource audio) parts += audio.isPlaying ? " playing" : " not playing";
            if (shown.GetComponent<Button>() is Button button) parts += button.interactable ? " interactable" : " not interactable";
            Console.WriteLine(parts);
        }
    }
}
