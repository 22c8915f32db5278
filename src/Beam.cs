/*
 * Runs a charge-up: after delay seconds it switches on the beam object and restarts its clock,
 * then after delayVanish more seconds it destroys itself, so the defaults give 2 s of charge and
 * 0.8 s of visible beam.
 */
using UnityEngine;

public class Beam : MonoBehaviour {

  private float time;
  public GameObject beam;
  public float delay = Definitions.beamLoadUp;
  public float delayVanish = Definitions.beamVanish;
  private bool isTriggered;

  // Use this for initialization
  void Start () {

    time = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
	
    if(Time.time >= time + delay)
    {
      beam.SetActive(true);
      isTriggered = true;
      time = Time.time;
    }
    if (Time.time >= time + delayVanish && isTriggered)
    {
      Object.Destroy(this.gameObject);
    }

	}
}
