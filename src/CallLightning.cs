/*
 * Marks a strike that waits three seconds after it is spawned, then deals damage once to each
 * registered player within radius; on later frames it does nothing, because damaged stays set.
 */
using UnityEngine;

public class CallLightning : MonoBehaviour {

  private float time;
  private float delay = 3;

  public float radius = 6;
  public int damage = 30;

  private bool damaged = false;

	// Use this for initialization
	void Start () {
    time = Time.time;
  }
	
	// Update is called once per frame
	void Update () {

    if(Time.time >= time + delay && !damaged)
    {
      foreach(GameObject target in Director.Players)
      {
        if (Vector3.Distance(this.transform.position, target.transform.position) <= radius)
        {
          target.GetComponent<HealthSystem>().TakeDamage(damage);
        }
      }

      damaged = true;
    }
	}
}
