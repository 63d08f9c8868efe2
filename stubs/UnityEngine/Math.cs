// Stands in for Unity's engine: vectors, rotations, rectangles, colours, layer masks and random
// numbers, as far as the game's scripts and the start in example/ use them.
using System;

namespace UnityEngine {

/// <summary>
/// Vectors, rotations, rectangles, colours, layer masks and random numbers as plain structs with
/// public fields and a few operators. Euler and Lerp build and blend quaternions as Unity's do.
/// Random draws from one shared System.Random that nothing here lets a caller seed.
/// </summary>
public struct Vector2 {

    public float x;
    public float y;

    public static Vector2 up => new Vector2(0f, 1f);

    public Vector2(float x, float y) {
        this.x = x;
        this.y = y;
    }

    public static Vector2 operator -(Vector2 v) => new Vector2(-v.x, -v.y);
    public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);
    public static Vector2 operator /(Vector2 v, float d) => new Vector2(v.x / d, v.y / d);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
}

public struct Vector3 {

    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z) {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public Vector3(float x, float y) : this(x, y, 0f) {
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
}

public struct Quaternion {

    public float x;
    public float y;
    public float z;
    public float w;

    public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

    public Quaternion(float x, float y, float z, float w) {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    /// <summary>
    /// Rotates by z degrees about z, then x about x, then y about y.
    /// </summary>
    public static Quaternion Euler(float x, float y, float z) {
        double half = Math.PI / 360.0;
        double cx = Math.Cos(x * half), sx = Math.Sin(x * half);
        double cy = Math.Cos(y * half), sy = Math.Sin(y * half);
        double cz = Math.Cos(z * half), sz = Math.Sin(z * half);
        return new Quaternion((float)(cy * sx * cz + sy * cx * sz), (float)(sy * cx * cz - cy * sx * sz),
            (float)(cy * cx * sz - sy * sx * cz), (float)(cy * cx * cz + sy * sx * sz));
    }

    public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
        t = Math.Clamp(t, 0f, 1f);
        Quaternion q = new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
        float length = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
        return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
    }
}

public struct Rect {

    public float x;
    public float y;
    public float width;
    public float height;

    public Rect(float x, float y, float width, float height) {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }
}

public struct Color {

    public float r;
    public float g;
    public float b;
    public float a;

    public static Color red => new Color { r = 1f, a = 1f };
    public static Color blue => new Color { b = 1f, a = 1f };
}

public struct LayerMask {

    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
}

public static class Random {

    private static readonly System.Random random = new System.Random();

    /// <summary>
    /// A float from min to max, both included.
    /// </summary>
    public static float Range(float min, float max) {
        return min + (float)random.NextDouble() * (max - min);
    }

    /// <summary>
    /// An int from min up to, but not including, max.
    /// </summary>
    public static int Range(int min, int max) {
        return random.Next(min, max);
    }
}
}
