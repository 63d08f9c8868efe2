// Stands in for Unity's engine: camera, screen, sprites, sound and animation, as far as the game's
// scripts and the start in example/ use them. Nothing is drawn: the start prints what would be seen.
using System;
using System.Collections.Generic;

namespace UnityEngine {

public class Camera : Component {

    public Rect rect = new Rect(0f, 0f, 1f, 1f);
}

public static class Screen {

    public static int width { get; set; } = 960;
    public static int height { get; set; } = 510;
}

public class Sprite : Object {
}

public class SpriteRenderer : Component {

    public Sprite sprite;
    public bool enabled = true;
    public int sortingOrder;
}

public class AudioClip : Object {
}

public class AudioSource : Component {

    public AudioClip clip;

    /// <summary>
    /// Prints what would be heard: sound OBJECT CLIP.
    /// </summary>
    public void Play() {
        Console.WriteLine("sound " + gameObject.name + " " + clip.name);
    }
}

public class Animator : Component {

    private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

    public void SetBool(string name, bool value) {
        bools[name] = value;
    }

    public bool GetBool(string name) {
        return bools.TryGetValue(name, out bool value) && value;
    }
}
}
