/*
 * Gives a thrown object damage, score and a hit budget: it registers itself with Director while
 * enabled, damages the boss or any player other than its thrower on trigger entry, and loses one
 * health per counted hit until Update destroys it. Collisions spawn the particle prefab at the
 * averaged contact point, once per trip, since armed is cleared there and set again only by
 * OnTriggerExit.
 */
using UnityEngine;

public class Throwable : MonoBehaviour {

	public int damage = 15, points = 2, health = 1;
    public GameObject particle;

    GameObject thrower;

    public GameObject Thrower
    {
        get
        {
            return thrower;
        }

        set
        {
            thrower = value;
        }
       
    }

    /// <summary>
    /// Gates OnCollisionEnter so one impact spawns a single particle until OnTriggerExit re-arms
    /// it.
    /// </summary>
    bool armed = true;

    void OnEnable()
    {
        Director.AddThrowable(gameObject);
    }

    void OnDisable()
    {
        Director.RemoveThrowable(gameObject);
    }

    void Update()
    {
        if ( health < 1 ) {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        GameObject target = other.transform.root.gameObject;
        GameObject boss = Director.Boss;
        if (target == boss) {
            // The boss takes damage even with no thrower set, but the points and the health cost
            // need one.
            boss.GetComponent<HealthSystemBoss>().TakeDamage(damage);

            //prevent from damaging itself, make sure it has a thrower set
            if (thrower != null)
            {   
                thrower.GetComponent<PlayerController>().AddPoints(points);
                health--;
            }
        }
        else
        {
            foreach (GameObject player in Director.Players) {
                if (target == player && player != thrower) {
                    if (thrower != null) {
                        player.GetComponent<HealthSystem>().TakeDamage(damage);
                        health--;
                    }
                    
                }
            }
        }
    }

    void OnTriggerExit() {
        armed = true;
    }

    void OnCollisionEnter(Collision collision) {
        if (armed) {
            Vector3 pos = Vector3.zero;
            foreach (ContactPoint contact in collision.contacts) {
                pos = pos + contact.point;
            }
            if (collision.gameObject.GetComponent(typeof(Throwable))) {
                // Two throwables hitting each other cost health only when at least one of them has
                // a thrower.
                if (thrower != null || collision.gameObject.GetComponent<Throwable>().Thrower != null) {
                    health--;
                }
            }
            pos = pos / collision.contacts.Length;
            Instantiate(particle, pos, Quaternion.identity);
            armed = false;
        }
    }

}
