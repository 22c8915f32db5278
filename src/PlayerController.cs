using UnityEngine;
using System;

/// <summary>
/// Registers the player with the Director, which hands it its control. While alive it moves with its
/// control, picks up the closest throwable in front of it, throws it, and revives a dead teammate.
/// </summary>
public class PlayerController : MonoBehaviour {

  public float Speed = 5.0f;
  public float PickUpRange = 2.0f;
  public float ThrowForce = 5.0f;
  public int ReviveRange = 3;

  private int joystickNumber;
  private int score = 0;
  private GameObject held;
  private HealthSystem healthSystem;

  /// <summary>
  /// W A S D, act and revive for the keyboard players 5 and 6.
  /// </summary>
  private static KeyCode[][] keys = {
    new KeyCode[] { KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D, KeyCode.R, KeyCode.F },
    new KeyCode[] { KeyCode.I, KeyCode.J, KeyCode.K, KeyCode.L, KeyCode.Comma, KeyCode.Period }
  };

  public int Score { get { return score; } }

  void Awake()
  {
    healthSystem = GetComponent<HealthSystem>();
    Director.AddPlayer(gameObject);
  }

  public void SetJoystickNumber(int number)
  {
    joystickNumber = number;
  }

  public void AddPoints(int points)
  {
    score += points;
  }

  // Update is called once per frame
  void Update()
  {
    // A held object that was destroyed is let go.
    if (!held)
      held = null;

    if (healthSystem.IsDead)
      return;

    float horizontal, vertical;
    bool act, revive;

    // Pads 1 to 4 act with button 2, the one they joined with, and revive with button 0.
    if (joystickNumber <= 4)
    {
      horizontal = Input.GetAxis("Horizontal" + joystickNumber);
      vertical = Input.GetAxis("Vertical" + joystickNumber);
      act = Input.GetKeyDown(Button(2));
      revive = Input.GetKeyDown(Button(0));
    }
    else
    {
      KeyCode[] key = keys[joystickNumber - 5];
      vertical = Pressed(key[0]) - Pressed(key[2]);
      horizontal = Pressed(key[3]) - Pressed(key[1]);
      act = Input.GetKeyDown(key[4]);
      revive = Input.GetKeyDown(key[5]);
    }

    Vector3 direction = new Vector3(horizontal, 0, vertical);
    if (direction.x != 0 || direction.z != 0)
    {
      this.transform.position += direction * Speed * Time.deltaTime;
      this.transform.rotation = Quaternion.LookRotation(direction);
    }

    if (act && held != null)
    {
      // Thrown as the spawners throw, so the throw hurts the boss and other players and scores.
      held.GetComponent<Throwable>().Thrower = gameObject;
      held.GetComponent<GravityEnhancer>().AddForce(this.transform.forward + (Vector3.up * 0.2f), ThrowForce, 0.3f);
      held = null;
    }
    else if (act)
    {
      held = Director.GetClosest(this.transform.position, this.transform.forward, PickUpRange, gameObject);
    }

    // The held object rides above the head, kept still.
    if (held != null)
    {
      held.transform.position = this.transform.position + Vector3.up * 1.5f;
      held.GetComponent<GravityEnhancer>().Reset();
    }

    if (revive)
    {
      GameObject other = Director.GetOtherPlayer(gameObject, ReviveRange);

      if (other != null && other.GetComponent<HealthSystem>().IsDead)
        other.GetComponent<HealthSystem>().Reanimate();
    }
  }

  private KeyCode Button(int button)
  {
    return (KeyCode)Enum.Parse(typeof(KeyCode), "Joystick" + joystickNumber + "Button" + button);
  }

  private float Pressed(KeyCode key)
  {
    return Input.GetKey(key) ? 1 : 0;
  }
}
