// Stands in for Unity's engine: 2D boxes, bodies and rays, as far as the game's scripts and the
// start in example/ use them. Boxes are axis-aligned and centred on their object.
using System;

namespace UnityEngine {

public class Collider2D : Component {

    public bool isTrigger;
}

public class BoxCollider2D : Collider2D {

    public Vector2 size = new Vector2(1f, 1f);

    internal bool Overlaps(BoxCollider2D other) {
        Vector3 a = transform.position, b = other.transform.position;
        return Math.Abs(a.x - b.x) < (size.x + other.size.x) / 2f && Math.Abs(a.y - b.y) < (size.y + other.size.y) / 2f;
    }
}

[Flags]
public enum RigidbodyConstraints2D {
    FreezePositionX = 1,
    FreezePositionY = 2
}

public class Rigidbody2D : Component {

    public Vector2 velocity;
    public RigidbodyConstraints2D constraints;

    /// <summary>
    /// Moves the body by its velocity over one physics step, except along a frozen axis.
    /// </summary>
    internal void Step(float seconds) {
        Vector3 position = transform.position;
        if ((constraints & RigidbodyConstraints2D.FreezePositionX) == 0) {
            position.x += velocity.x * seconds;
        }
        if ((constraints & RigidbodyConstraints2D.FreezePositionY) == 0) {
            position.y += velocity.y * seconds;
        }
        transform.position = position;
    }
}

public struct RaycastHit2D {

    public Collider2D collider;

    public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
}

public static class Physics2D {

    /// <summary>
    /// The nearest box on a layer in the mask that the ray meets within distance; a ray that starts
    /// inside a box hits it at once.
    /// </summary>
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
        RaycastHit2D hit = new RaycastHit2D();
        float nearest = distance;
        foreach (BoxCollider2D box in Engine.All<BoxCollider2D>()) {
            if ((layerMask & (1 << box.gameObject.layer)) == 0) {
                continue;
            }
            Vector3 centre = box.transform.position;
            float enter = 0f, exit = nearest;
            if (Slab(origin.x, direction.x, centre.x, box.size.x / 2f, ref enter, ref exit)
                && Slab(origin.y, direction.y, centre.y, box.size.y / 2f, ref enter, ref exit)) {
                nearest = enter;
                hit.collider = box;
            }
        }
        return hit;
    }

    // Narrows the ray's stretch [enter, exit] to where it lies within centre +- half on one axis.
    private static bool Slab(float origin, float direction, float centre, float half, ref float enter, ref float exit) {
        if (direction == 0f) {
            return Math.Abs(origin - centre) <= half;
        }
        float a = (centre - half - origin) / direction, b = (centre + half - origin) / direction;
        enter = Math.Max(enter, Math.Min(a, b));
        exit = Math.Min(exit, Math.Max(a, b));
        return enter <= exit;
    }
}
}
