/*
 * Periodically launches a randomly chosen prefab from above this object toward a point in the
 * arena, but only while Director.Throwables holds fewer than MaxThrowables; each launch sets a new
 * wait of 5 to 15 seconds.
 */
using UnityEngine;

public class ThrowableThings : MonoBehaviour {

    public GameObject[] GameObjectArray;
    public float[] ChancesArray;
    private float lastTime;
    public float ArenaRadius = 10;
    public int MaxThrowables = 7;
    private float difTime = 5;

	void Start () {
        lastTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
        
        if (Time.time - lastTime >= difTime && Director.Throwables.Count < MaxThrowables)
        {
            difTime = Random.Range(5f, 15f);
            lastTime = Time.time;
            float sum = 0, rnd;
            int i;
            for (i = 0; i < ChancesArray.Length; i++)
            {
                sum += ChancesArray[i];
            }

            // Weighted pick: with chances {1,3} and rnd 2.5, index 0 leaves 1.5 and index 1
            // reaches -1.5, so the second prefab spawns.
            rnd = Random.Range(0.0f, sum);
            for (i = 0; i < ChancesArray.Length; i++)
            {
                rnd -= ChancesArray[i];
                if (rnd <= 0)
                {
                    GameObject go = (GameObject)Instantiate(GameObjectArray[i], transform.position + (transform.up * 1.2f), transform.rotation);
                    go.GetComponent<GravityEnhancer>().Reset();
                    float pow = go.GetComponent<GravityEnhancer>().mass ;
                    // Integer Range excludes its max, so a mass of 2 gives Range(8, 14), which
                    // yields 8 to 13.
                    int numF = Random.Range((int)(4 * pow), (int)(7 * pow));


                    Vector3 direction = Random.insideUnitSphere;
                    direction.y = 0;
                    direction *= Random.Range(1, ArenaRadius + ArenaRadius / 3);
                    // Subtracting the spawn position turns the random flat point, up to 4/3 of
                    // ArenaRadius from the world origin, into an aim direction from the spawned
                    // object.
                    direction -= go.transform.position;
                    direction.Normalize();
                    go.GetComponent<GravityEnhancer>().AddForce(direction + (Vector3.up * 0.2f), numF, 0.3f);
                    i = ChancesArray.Length;
                }

            }
        }
	}
}
