// Stands in for Unity's engine: objects, components and behaviours, as far as the game's scripts
// and the start in example/ use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

public class Object {

    public string name { get; set; }

    internal Object Clone() {
        return (Object)MemberwiseClone();
    }

    /// <summary>
    /// Copies a prefab with its components, their field values and its children into the scene.
    /// </summary>
    public static GameObject Instantiate(GameObject original) {
        return Copy(original, null);
    }

    private static GameObject Copy(GameObject original, Transform parent) {
        GameObject copy = (GameObject)original.Clone();
        copy.components = original.components.Select(component => (Component)component.Clone()).ToList();
        copy.components.ForEach(component => component.gameObject = copy);
        copy.transform = copy.GetComponent<Transform>();
        copy.transform.parentTransform = parent;
        copy.transform.children = new List<Transform>();
        parent?.children.Add(copy.transform);
        Engine.scene.Add(copy);
        foreach (Transform child in original.transform.children) {
            Copy(child.gameObject, copy.transform);
        }
        return copy;
    }

    /// <summary>
    /// Removes a GameObject with its children at the end of the frame; null does nothing.
    /// </summary>
    public static void Destroy(Object obj) {
        if (obj is GameObject gameObject) {
            Engine.destroyed.Add(gameObject);
        }
    }

    public static T FindObjectOfType<T>() {
        return Engine.All<T>().FirstOrDefault();
    }
}

public class GameObject : Object {

    public string tag { get; set; } = "Untagged";
    public int layer;
    public Transform transform { get; internal set; }
    internal List<Component> components = new List<Component>();

    public GameObject(string name) {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.scene.Add(this);
    }

    public T AddComponent<T>() where T : Component, new() {
        T component = new T();
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() {
        return components.OfType<T>().FirstOrDefault();
    }

    public static GameObject FindGameObjectWithTag(string tag) {
        return Engine.scene.FirstOrDefault(gameObject => gameObject.tag == tag);
    }
}

public class Component : Object {

    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>() {
        return gameObject.GetComponent<T>();
    }
}

public class Transform : Component {

    internal Vector3 localPosition;
    internal Transform parentTransform;
    internal List<Transform> children = new List<Transform>();
    public Quaternion rotation = Quaternion.identity;

    public Vector3 position {
        get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
        set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
    }

    /// <summary>
    /// Setting the parent keeps the world position.
    /// </summary>
    public Transform parent {
        get { return parentTransform; }
        set {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            position = world;
        }
    }

    public void Translate(float x, float y, float z) {
        position += new Vector3(x, y, z);
    }
}

public class MonoBehaviour : Component {

    /// <summary>
    /// Runs the named IEnumerator method up to its first yield; the engine resumes it later.
    /// </summary>
    public void StartCoroutine(string methodName) {
        Engine.Resume(this, (IEnumerator)Engine.Call(this, methodName));
    }
}

public class WaitForSeconds {

    internal readonly float seconds;

    public WaitForSeconds(float seconds) {
        this.seconds = seconds;
    }
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent : Attribute {

    public RequireComponent(Type type) {
    }
}

public class HideInInspector : Attribute {
}
}
