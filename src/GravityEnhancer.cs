using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Custom gravity and timed pushes applied to a rigidbody that uses no built-in gravity.
/// </summary>
public class GravityEnhancer : MonoBehaviour
{

  ///<summary>A reference to the rigidbody of this participant. If there isn't one, it creates it.</summary>  
  public Rigidbody rb
  {
    // Each access reapplies mass, disables gravity and freezes rotation, so inspector changes to
    // these are overwritten.
    get
    {
      //If there's no rigidbody, create one
      if (!GetComponent<Rigidbody>())
      {
        _rigidbody = gameObject.AddComponent<Rigidbody>();
      }
      else //Else just get the referece
      {
        _rigidbody = gameObject.GetComponent<Rigidbody>();
      }

      _rigidbody.useGravity = false;
      _rigidbody.mass = mass;

      //Freeze the rotation on all axes
      _rigidbody.constraints =
        RigidbodyConstraints.FreezeRotationX |
        RigidbodyConstraints.FreezeRotationY |
        RigidbodyConstraints.FreezeRotationZ;

      return _rigidbody;
    }
  }

  ///<summary>Resets any force added through AddForce(), and stops its movement.</summary>
  public void Reset()
  {
    rb.velocity = Vector3.zero;
    rb.angularVelocity = Vector3.zero;

    // A new list is assigned rather than cleared.
    forces = new List<Push>();
  }

  #region Adding Forces
  public void AddForce(Vector3 direction, float force, float time)
  {
    Push push = new Push();
    push.direction = direction;
    push.force = force;
    // The stored time is an absolute expiry, for example now plus 0.5 seconds.
    push.time = Time.time + time;
    forces.Add(push);
  }

  private struct Push
  {
    public Vector3 direction;
    public float force;
    public float time;
  }
  #endregion

  private List<Push> forces = new List<Push>();
  private Vector3 direction = new Vector3(0, -1, 0);

  public float mass = 1f;

  

  private float _gravity = 9.81f;

  private Rigidbody _rigidbody;

  public bool gravity = false;

  private void FixedUpdate()
  {

    List<Push> toRemove = new List<Push>();

    //Apply any active forces first
    foreach (Push push in forces)
    {
      if (Time.time <= push.time)
      {
        // Push force is scaled by _gravity, so a force of 1 pushes with 9.81 newtons.
        rb.AddForce(
          push.direction.x * push.force * _gravity,
          push.direction.y * push.force * _gravity,
          push.direction.z * push.force * _gravity
        );
      }
      else //Else, it means the time has expired, so enqueue for removal
      {
        // Expired pushes are collected first, because removing from the list during foreach would
        // throw.
        toRemove.Add(push);
      }

    }

    //Remove any forces that expired
    foreach (Push push in toRemove)
    {
      forces.Remove(push);
    }

    if (gravity)
    {
      // Acceleration mode makes the fall rate independent of mass.
      rb.AddForce(_gravity * direction.x, _gravity * direction.y, _gravity * direction.z, ForceMode.Acceleration);
    }
  }

  private void OnTriggerEnter()
  {
    
  }

}
