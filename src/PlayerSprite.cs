using UnityEngine;

/// <summary>
/// The look of a player or the boss: red for a while after a hit, gray while dead, white otherwise.
/// </summary>
public class PlayerSprite : MonoBehaviour {

  private SpriteRenderer spriteRenderer;
  private bool isDead = false;
  private bool isHurt = false;
  private float hurtUntil;

  void Awake()
  {
    spriteRenderer = GetComponent<SpriteRenderer>();
  }

  // Update is called once per frame
  void Update()
  {
    if (isHurt && Time.time >= hurtUntil)
    {
      isHurt = false;
      spriteRenderer.color = isDead ? Color.gray : Color.white;
    }
  }

  public void SetHurt(float seconds)
  {
    isHurt = true;
    hurtUntil = Time.time + seconds;
    spriteRenderer.color = Color.red;
  }

  public void SetDead()
  {
    isDead = true;
    spriteRenderer.color = Color.gray;
  }

  public void SetAlive()
  {
    isDead = false;
    spriteRenderer.color = Color.white;
  }
}
