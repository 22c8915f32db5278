/*
 * Tracks a player's health. Health regenerates over time, damage is taken at most once per delay
 * seconds and is shown on an optional slider, and reaching zero marks the player dead, switches
 * the sprite and stores the player's score in Director. Respawn and Reanimate bring a dead player
 * back to full health.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthSystem : MonoBehaviour {

  public Slider healthSlider;
  private int maxHealth = 100;
  public int health = 100;


  private float timeHealed = -1.0f;
  public float timeDifference = 0.2f;
  public int regen;

  private bool isDead = false;
  private float delay = 2;
  private PlayerSprite sprite;

  public uint reanimateCounter = 0;
  private float time;

  public bool IsDead { get { return isDead;} }

  // Use this for initialization
  void Start() {
    // The last direct child with a PlayerSprite is the one used; TakeDamage, Death and Respawn
    // need one to exist.
    foreach (Transform child in transform)
    {
      if (child.GetComponent<PlayerSprite>())
      {
        sprite = child.GetComponent<PlayerSprite>();
      }
    }

    timeHealed = Time.time;

    if (healthSlider != null)
    {
      healthSlider.value = health;
    }
  }

  // Update is called once per frame
  void Update() {

    // Example: regen 2 every 0.2 s restores about 10 health per second, clamped to maxHealth.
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
    // time starts at 0, so hits during the first two seconds of play are ignored too.
    if (time + delay <= Time.time)
    {
      time = Time.time;
      sprite.SetHurt(delay);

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

    sprite.SetDead();

    Director.SetScoreForPlayer(gameObject, gameObject.GetComponent<PlayerController>().Score);
  }

  public void Respawn()
  {
    if (isDead)
    {
      health = maxHealth;

      if (healthSlider != null)
      {
        healthSlider.value = health;
      }

      reanimateCounter = 0;
      isDead = false;
      sprite.SetAlive();
    }
  }

  public void Reanimate()
  {
    // After the increment the counter is at least 1, so each call reaches Respawn, which acts only
    // on a dead player.
    ++reanimateCounter;

    if (reanimateCounter >= 1)
      Respawn();

  }
}
