/*
 * Tracks the boss's health in the same way as the player version, with three differences: a
 * one-second damage window, a hurt effect shown on every hit even inside that window, and a death
 * that only sets IsDead and logs.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthSystemBoss : MonoBehaviour {

  public Slider healthSlider;
  private int maxHealth = 100;
  private int health = 100;
  private float delay = 1;
  private PlayerSprite sprite;
  private float time;

  public int regen;
  private float timeHealed = -1.0f;
  public float timeDifference = 0.2f;

  private bool isDead = false;

  void Awake()
  {
    foreach (Transform child in transform)
    {
      if (child.GetComponent<PlayerSprite>())
      {
        sprite = child.GetComponent<PlayerSprite>();
      }
    }
  }

  public bool IsDead { get { return isDead; } }

	// Use this for initialization
	void Start () {
    timeHealed = Time.time;

    if (healthSlider != null)
    {
      healthSlider.value = health;
    }
	}
	
	// Update is called once per frame
	void Update () {

    if (health < maxHealth && Time.time > timeHealed + timeDifference)
    {
      health += regen;
      timeHealed = Time.time;
      if (health > maxHealth)
      {
        health = maxHealth;
      }
    }
	}

  public void TakeDamage(int damage)
  {
    sprite.SetHurt(delay);
    // Example: a hit at 5.0 s applies damage, one at 5.6 s only flashes the sprite, and one at 6.0
    // s applies damage again.
    if (time + delay <= Time.time)
    {
      time = Time.time;
      health -= damage;

      if (healthSlider != null)
      {
        healthSlider.value = health;
      }

      if (health <= 0)
        Death();
    }
  }

  public void Death()
  {
    isDead = true;
    Debug.Log("Congratulations, you died! Now do the dishes!!!");
  }
}
