/*
 * Acts as a thrower in the crowd: after a random 5 to 15 second wait, and only while
 * Director.Throwables holds fewer than MaxThrowables, it spawns one prefab chosen by ChancesArray
 * weight 1.2 units above itself and pushes it toward the arena.
 */
using UnityEngine;

public class ThrowingCrowed : MonoBehaviour {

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

            // rnd falls within the total weight, so subtracting each chance in turn stops at the
            // first entry whose running sum reaches it.
            rnd = Random.Range(0.0f, sum);
            for (i = 0; i < ChancesArray.Length; i++)
            {
                rnd -= ChancesArray[i];
                if (rnd <= 0)
                {
                    GameObject go = (GameObject)Instantiate(GameObjectArray[i], transform.position + (transform.up * 1.2f), transform.rotation);
                    go.GetComponent<GravityEnhancer>().Reset();
                    float pow = go.GetComponent<GravityEnhancer>().mass;
                    // The value passed to AddForce scales with mass; for a mass of 1.5 the casts
                    // give Range(6, 10), so 6 to 9.
                    int numF = Random.Range((int)(4 * pow), (int)(7 * pow));

                   
                    Vector3 direction = Random.insideUnitSphere;
                    direction.y = 0;
                    direction *= Random.Range(1, ArenaRadius + ArenaRadius / 3);
                    direction -= go.transform.position;
                    direction.Normalize();
                    go.GetComponent<GravityEnhancer>().AddForce(direction + (Vector3.up * 0.2f), numF, 0.3f);
                    // Setting i past the end ends the loop so only one object is thrown per
                    // launch.
                    i = ChancesArray.Length;
                }

            }
        }
	}
}
