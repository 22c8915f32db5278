using UnityEngine;

/// <summary>
/// Start and Update have empty bodies, so this component holds no state or behaviour.
/// </summary>
public class Shockwave : MonoBehaviour {
    void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        
    }

}
