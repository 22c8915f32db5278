// Stand-in for the Unity engine: the vector and rotation math that the game's scripts use.
using System;

namespace UnityEngine {

  public struct Vector3 {
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    public static Vector3 up { get { return new Vector3(0, 1, 0); } }
    public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

    public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

    public Vector3 normalized {
      get {
        Vector3 v = this;
        v.Normalize();
        return v;
      }
    }

    /// <summary>Makes the length 1; a vector too short for that becomes zero.</summary>
    public void Normalize() { this = magnitude > 1e-5f ? this / magnitude : zero; }

    public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
    public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
    public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

    /// <summary>The angle between two directions in degrees, 0 to 180.</summary>
    public static float Angle(Vector3 from, Vector3 to) {
      float lengths = from.magnitude * to.magnitude;
      if (lengths < 1e-10f) return 0;
      return (float)(Math.Acos(Math.Clamp(Dot(from, to) / lengths, -1f, 1f)) * 180 / Math.PI);
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
    public static Vector3 operator *(float f, Vector3 a) { return a * f; }
    public static Vector3 operator /(Vector3 a, float f) { return new Vector3(a.x / f, a.y / f, a.z / f); }
  }

  public struct Vector2 {
    public float x, y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }

    public static Vector2 zero { get { return new Vector2(0, 0); } }
  }

  public struct Quaternion {
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

    /// <summary>Degrees about z, then x, then y, as Unity turns them.</summary>
    public static Quaternion Euler(float x, float y, float z) {
      return Turn(new Vector3(0, 1, 0), y) * Turn(new Vector3(1, 0, 0), x) * Turn(new Vector3(0, 0, 1), z);
    }

    private static Quaternion Turn(Vector3 axis, float degrees) {
      double half = degrees * Math.PI / 360;
      Vector3 v = axis * (float)Math.Sin(half);
      return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(half));
    }

    /// <summary>Faces the given direction with y up; a zero direction gives identity.</summary>
    public static Quaternion LookRotation(Vector3 forward) {
      if (forward.magnitude < 1e-5f) return identity;
      forward.Normalize();
      return Euler((float)(-Math.Asin(forward.y) * 180 / Math.PI), (float)(Math.Atan2(forward.x, forward.z) * 180 / Math.PI), 0);
    }

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
      t = Math.Clamp(t, 0f, 1f);
      float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
      if (dot < 0) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); dot = -dot; }
      double fromA = 1 - t, fromB = t;
      if (dot < 0.9995f) {
        double angle = Math.Acos(dot);
        fromA = Math.Sin((1 - t) * angle) / Math.Sin(angle);
        fromB = Math.Sin(t * angle) / Math.Sin(angle);
      }
      Quaternion q = new Quaternion((float)(a.x * fromA + b.x * fromB), (float)(a.y * fromA + b.y * fromB),
        (float)(a.z * fromA + b.z * fromB), (float)(a.w * fromA + b.w * fromB));
      float length = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
      return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) {
      return new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public static Vector3 operator *(Quaternion q, Vector3 v) {
      Vector3 u = new Vector3(q.x, q.y, q.z);
      Vector3 t = 2 * Vector3.Cross(u, v);
      return v + q.w * t + Vector3.Cross(u, t);
    }
  }
}
