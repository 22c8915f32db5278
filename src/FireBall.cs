/*
 * Moves a projectile along its forward axis at speed units per second and damages a registered
 * player whose collider, or any child collider, enters its trigger; a hit does not destroy it,
 * only its frame counter does.
 */
using UnityEngine;
using System.Collections.Generic;

public class FireBall : MonoBehaviour {

  public float speed = 20;
  public int damage = 10;
  private uint counter = 0;

  // Use this for initialization
  void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

    //Destroy itself after 500 frames.
    ++counter;
    this.transform.position += this.transform.forward * speed * Time.deltaTime;
    if (counter >= 500)
    {
      Object.Destroy(this.gameObject);
    }
	}

  void OnTriggerEnter(Collider other)
  {
    GameObject trigger = other.transform.root.gameObject;

    List<GameObject> players = Director.Players;

    foreach (GameObject player in players)
    {
      if (trigger == player)
      {
        player.GetComponent<HealthSystem>().TakeDamage(damage);
      }
    }
  }
}
