// Stand-in for the Unity engine: objects, components and transforms, only as far as the game's
// scripts and its host use them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

  public class Object {
    internal bool destroyed;

    public virtual string name { get; set; }

    /// <summary>False for null and for destroyed objects, as the scripts' `if (GetComponent<X>())` expects.</summary>
    public static implicit operator bool(Object obj) { return obj != null && !obj.destroyed; }

    public static Object Instantiate(Object original) {
      // Only a GameObject can be cloned here: passing a component throws an InvalidCastException.
      // Unity instead clones the component's GameObject and returns the copied component.
      Transform transform = ((GameObject)original).transform;
      return Engine.Clone((GameObject)original, transform.position, transform.rotation);
    }

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
      return Engine.Clone((GameObject)original, position, rotation);
    }

    public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

    /// <summary>Destroys the object at the end of the frame.</summary>
    public static void Destroy(Object obj) { Engine.destroys.Add((GameObject)obj); }

    /// <summary>The active components of type T in the loaded scene.</summary>
    public static T[] FindObjectsOfType<T>() where T : Component { return Engine.Live<T>().ToArray(); }
  }

  public sealed class GameObject : Object {
    internal readonly List<Component> components = new List<Component>();
    internal bool active = true;

    public Transform transform { get; }

    public GameObject(string name) {
      this.name = name;
      transform = (Transform)Engine.Add(this, typeof(Transform));
      Engine.roots.Add(this);
    }

    public bool activeSelf { get { return active; } }
    public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

    public void SetActive(bool value) {
      if (active == value) return;
      if (!value) Engine.Disable(this);
      active = value;
      if (value) Engine.Enable(this);
    }

    public T AddComponent<T>() where T : Component { return (T)Engine.AddLive(this, typeof(T)); }
    public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }
    public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

    /// <summary>Depth first through this object and its children, active ones only.</summary>
    public T GetComponentInChildren<T>() where T : Component {
      if (!activeInHierarchy) return null;
      T found = GetComponent<T>();
      foreach (Transform child in transform)
        found = found ?? child.gameObject.GetComponentInChildren<T>();
      return found;
    }
  }

  public class Component : Object {
    internal bool awake, onEnabled, started;

    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }
    public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

    public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
    public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
  }

  public class MonoBehaviour : Component { }

  /// <summary>World position and rotation; children move with their parent.</summary>
  public class Transform : Component, IEnumerable {
    private Vector3 worldPosition;
    private Transform parentTransform;
    internal readonly List<Transform> children = new List<Transform>();

    /// <summary>
    /// This is a plain field, so turning a parent neither turns nor moves its children. In Unity,
    /// children rotate with their parent.
    /// </summary>
    public Quaternion rotation = Quaternion.identity;

    public Vector3 position {
      get { return worldPosition; }
      set {
        Vector3 move = value - worldPosition;
        worldPosition = value;
        foreach (Transform child in children) child.position += move;
      }
    }

    public Vector3 forward { get { return rotation * Vector3.forward; } }
    public Vector3 up { get { return rotation * Vector3.up; } }
    public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

    public Transform parent {
      get { return parentTransform; }
      set {
        if (parentTransform != null) parentTransform.children.Remove(this); else Engine.roots.Remove(gameObject);
        parentTransform = value;
        if (value != null) value.children.Add(this); else Engine.roots.Add(gameObject);
      }
    }

    public void LookAt(Vector3 point) { rotation = Quaternion.LookRotation(point - worldPosition); }

    public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
  }
}
