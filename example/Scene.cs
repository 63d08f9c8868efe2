/*
 * Builds the game's one scene on the stub engine: a camera, a level manager with its menu and two
 * end screens, two players, three doors, the score display, a paper spawner with two paper
 * templates, and a stall-row spawner with nine row templates. Templates are built in the scene
 * like anything else and then taken out of it by Engine.Prefab. Reflection fills the numbered
 * Prefab fields and every Sprite and AudioClip field, and dynamic sets the player fields. Load
 * starts with Engine.Reset, so calling it again rebuilds from nothing, and it ends with one frame,
 * so every script's Start has run before input arrives.
 */
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Builds the one scene the scripts expect, as Unity would load it. Art and sound are blank
/// placeholders that carry only a name.
/// </summary>
public static class Scene {

    /// <summary>
    /// The layer numbers are also bit positions in masks: 1 &lt;&lt; 8 | 1 &lt;&lt; 9 is 768, a
    /// mask of both players.
    /// </summary>
    private const int PlayerOneLayer = 8;
    private const int PlayerTwoLayer = 9;
    private const int ToiletLayer = 10;

    // The nine stall rows, left to right: C clean, D dirty, M old man.
    private static readonly string[] layouts = { "CDM", "DCM", "MDC", "CMD", "DMC", "MCD", "CCD", "DCC", "CMC" };

    /// <summary>
    /// Loads the scene for a window of the given size and runs its first frame.
    /// </summary>
    public static void Load(int width, int height) {
        // Clears everything from an earlier Load, so the tests can load again with another window
        // size.
        Engine.Reset();
        // Set before the frame at the end of Load, in which the scripts' Start methods run.
        Screen.width = width;
        Screen.height = height;

        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraAspect>();

        LevelManager levelManager = new GameObject("LevelManager").AddComponent<LevelManager>();
        // Order 20 puts the menu and end screens above the players at 10 and the stalls, doors and
        // items at 0.
        GameObject menu = Sprite("Menu", 0f, 0f, "menu", 20);
        menu.AddComponent<MenuController>();
        levelManager.menuCanvas = menu.GetComponent<SpriteRenderer>();
        levelManager.menuEndOne = Sprite("EndOne", 0f, 0f, "endOne", 20).GetComponent<SpriteRenderer>();
        levelManager.menuEndTwo = Sprite("EndTwo", 0f, 0f, "endTwo", 20).GetComponent<SpriteRenderer>();

        // Each player's script gets the other player's layer as its otherPlayerMask; they start at
        // x -8 and 8.
        Player<PlayerOne>("PlayerOne", -8f, PlayerOneLayer, PlayerTwoLayer);
        Player<PlayerTwo>("PlayerTwo", 8f, PlayerTwoLayer, PlayerOneLayer);

        for (int i = 1; i <= 3; i++) {
            // Doors stand at x = 5i - 10, so -5, 0 and 5, the same x values as the three toilets
            // that Stalls places at 5i - 5 for i from 0 to 2.
            DoorController door = Sprite("Door" + i, 5f * i - 10f, 1.5f, "doorClosed").AddComponent<DoorController>();
            door.doorMask = 1 << PlayerOneLayer | 1 << PlayerTwoLayer;
            door.doorRayLenght = 6f;
            Assets(door);
        }

        GUIController gui = new GameObject("GUIController").AddComponent<GUIController>();
        // Placeholders are named after the fields, so the sprite name that Show prints tells which
        // field the script put on a renderer.
        Assets(gui);
        gui.itemPaperOne = Sprite("PaperOne", -9f, 4.5f, "itemPaperOff");
        // The score renderers start with no sprite, which Show prints as sprite=none.
        gui.objPlayerOne = Sprite("ScoreOne", -7.5f, 4.5f, null);
        gui.itemPaperTwo = Sprite("PaperTwo", 9f, 4.5f, "itemPaperOff");
        gui.objPlayerTwo = Sprite("ScoreTwo", 7.5f, 4.5f, null);

        RandomItem randomItem = new GameObject("RandomItem").AddComponent<RandomItem>();
        randomItem.Prefab1 = Paper("Paper1");
        randomItem.Prefab2 = Paper("Paper2");

        RandomPrefab randomPrefab = new GameObject("RandomPrefab").AddComponent<RandomPrefab>();
        for (int i = 0; i < layouts.Length; i++) {
            // Needs public fields Prefab1 to Prefab9; for a missing one GetField returns null and
            // the SetValue call throws.
            typeof(RandomPrefab).GetField("Prefab" + (i + 1)).SetValue(randomPrefab, Stalls(layouts[i]));
        }

        Engine.Frame();
    }

    /// <summary>
    /// What would be on screen: each object with a SpriteRenderer, then the camera's rect.
    /// </summary>
    public static string Show() {
        StringBuilder text = new StringBuilder();
        foreach (GameObject gameObject in Engine.scene) {
            SpriteRenderer renderer = gameObject.GetComponent<SpriteRenderer>();
            if (renderer == null) {
                continue;
            }
            Vector3 position = gameObject.transform.position;
            Quaternion rotation = gameObject.transform.rotation;
            // Only a turn about z is read: the angle is 2·atan2(z, w) in degrees, so Euler(0, 0,
            // 90), with z and w both about 0.707, prints tilt=90.
            double tilt = 2.0 * System.Math.Atan2(rotation.z, rotation.w) * 180.0 / System.Math.PI;
            // A disabled renderer prints hidden, an enabled one with no sprite prints none.
            string sprite = renderer.enabled ? renderer.sprite?.name ?? "none" : "hidden";
            // Adding 0.0 turns a negative zero into a positive one, which F0 would otherwise print
            // as -0.
            text.Append(System.FormattableString.Invariant($"{gameObject.name} x={position.x:F2} y={position.y:F2} tilt={tilt + 0.0:F0} sprite={sprite} order={renderer.sortingOrder}"));
            Animator animator = gameObject.GetComponent<Animator>();
            if (animator != null) {
                text.Append(animator.GetBool("Speed") ? " Speed=true" : " Speed=false");
            }
            text.AppendLine();
        }
        // The first Camera in scene order, the Main Camera built in Load.
        Rect rect = Object.FindObjectOfType<Camera>().rect;
        text.AppendLine(System.FormattableString.Invariant($"camera rect={rect.x:F2},{rect.y:F2},{rect.width:F2},{rect.height:F2}"));
        return text.ToString();
    }

    private static GameObject Sprite(string name, float x, float y, string sprite, int order = 0) {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(x, y);
        SpriteRenderer renderer = gameObject.AddComponent<SpriteRenderer>();
        // A null name leaves the renderer with no sprite at all.
        renderer.sprite = sprite == null ? null : new UnityEngine.Sprite { name = sprite };
        renderer.sortingOrder = order;
        return gameObject;
    }

    // Fills every public Sprite and AudioClip field of a script with a placeholder named after it.
    private static void Assets(MonoBehaviour script) {
        // GetFields() with no flags gives only public fields; fields of any other type are left as
        // they are.
        foreach (FieldInfo field in script.GetType().GetFields()) {
            if (field.FieldType == typeof(AudioClip)) {
                field.SetValue(script, new AudioClip { name = field.Name });
            } else if (field.FieldType == typeof(UnityEngine.Sprite)) {
                field.SetValue(script, new UnityEngine.Sprite { name = field.Name });
            }
        }
    }

    private static void Player<T>(string name, float x, int layer, int otherLayer) where T : MonoBehaviour, new() {
        // Players stand at y -4 with a sprite named after them and sorting order 10.
        GameObject player = Sprite(name, x, -4f, name, 10);
        player.tag = name;
        player.layer = layer;
        player.AddComponent<BoxCollider2D>().size = new Vector2(1f, 2.4f);
        // With y frozen, Rigidbody2D.Step moves the player only along x.
        player.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionY;
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        // PlayerOne and PlayerTwo have the same fields but no common type.
        dynamic script = player.AddComponent<T>();
        // Mask value 1 << 10 is 1024, the toilet layer.
        script.toiletMask = (LayerMask)(1 << ToiletLayer);
        script.otherPlayerMask = (LayerMask)(1 << otherLayer);
        script.triggerRayLenght = 4f;
        script.shakeRayLenght = 1f;
        script.shakingMax = 10;
        Assets(script);
    }

    private static GameObject Paper(string name) {
        // At y -4.4 the paper overlaps a player's box (centre -4, half height 1.2); in x they
        // touch once the centres are under (1 + 0.5) / 2 = 0.75 apart, and the trigger box then
        // gets OnTriggerEnter2D.
        GameObject paper = Sprite(name, 0f, -4.4f, name);
        paper.tag = "ItemPaper";
        BoxCollider2D box = paper.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.5f, 0.5f);
        box.isTrigger = true;
        paper.AddComponent<RandomItemDestroy>();
        // Removed from the scene, it serves only as a template.
        return Engine.Prefab(paper);
    }

    private static GameObject Stalls(string layout) {
        GameObject row = new GameObject("Stalls" + layout);
        row.tag = "Cabin";
        for (int i = 0; i < 3; i++) {
            // Any letter other than C or D gives an old man's stall.
            string kind = layout[i] == 'C' ? "CleanToilet" : layout[i] == 'D' ? "DirtyToilet" : "ManToilet";
            GameObject toilet = Sprite(kind, 5f * i - 5f, 0f, kind);
            toilet.tag = kind;
            toilet.layer = ToiletLayer;
            // Set after the position: the parent setter keeps world position, and with the row at
            // the origin the local x stays 5i - 5.
            toilet.transform.parent = row.transform;
            toilet.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 2f);
            Toilet script = toilet.AddComponent<Toilet>();
            script.playerMask = 1 << PlayerOneLayer | 1 << PlayerTwoLayer;
            script.rayLenght = 2f;
        }
        // Takes the row and its three toilets out of the scene together.
        return Engine.Prefab(row);
    }
}
