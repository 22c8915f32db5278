// Stand-in for the Unity engine: rigid bodies and sphere colliders; Engine's physics step moves the
// bodies and sends the contact messages.
using System;

namespace UnityEngine {

  public enum ForceMode { Force, Acceleration }

  [Flags]
  public enum RigidbodyConstraints { None = 0, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64 }

  public class Rigidbody : Component {
    public Vector3 velocity, angularVelocity;
    public float mass = 1;
    public bool useGravity = true;
    public RigidbodyConstraints constraints;
    internal Vector3 force, acceleration;

    /// <summary>Applied in the next physics step; Force is divided by the mass, Acceleration is not.</summary>
    public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) {
      if (mode == ForceMode.Acceleration) acceleration += new Vector3(x, y, z);
      else force += new Vector3(x, y, z);
    }
  }

  public class Collider : Component {
    public bool isTrigger;
  }

  /// <summary>A sphere around the object's position.</summary>
  public class SphereCollider : Collider {
    public float radius = 0.5f;
  }

  public struct ContactPoint {
    public Vector3 point;
  }

  public class Collision {
    public GameObject gameObject { get; }
    public ContactPoint[] contacts { get; }

    internal Collision(GameObject other, Vector3 point) {
      gameObject = other;
      contacts = new[] { new ContactPoint { point = point } };
    }
  }
}
