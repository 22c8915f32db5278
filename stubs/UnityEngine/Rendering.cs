// Stand-in for the Unity engine: the camera, sprites and UI that the scripts touch. Nothing is drawn;
// Engine prints each active Text's or Slider's new value as a `name: value` line.
using System;
using System.Globalization;

namespace UnityEngine {

  [Flags]
  public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }

  public class Camera : Component {
    public DepthTextureMode depthTextureMode;
  }

  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public class RequireComponent : Attribute {
    public RequireComponent(Type type) { }
  }

  public struct Color {
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

    public static Color white { get { return new Color(1, 1, 1); } }
    public static Color red { get { return new Color(1, 0, 0); } }
    public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
  }

  public class SpriteRenderer : Component {
    public Color color = Color.white;
  }
}

namespace UnityEngine.UI {

  public class Image : MonoBehaviour { }

  /// <summary>The stand-in's own base of the UI parts whose value is printed.</summary>
  public abstract class Printed : MonoBehaviour {
    internal string drawn;
    internal abstract string Value { get; }
  }

  public class Text : Printed {
    public string text;
    internal override string Value { get { return text; } }
  }

  public class Slider : Printed {
    public float value;
    internal override string Value { get { return value.ToString(CultureInfo.InvariantCulture); } }
  }
}
