/*
 * Moves a creature each frame: when the nearer of the first two registered players is within
 * Distance, it runs straight away from that player at Speed and turns to face its heading.
 * Otherwise it wanders at half speed in a random flat direction that is re-rolled every walkMax
 * frames. The player list is read once in Start from Director.Players, so at least one player must
 * be registered by then.
 */
using UnityEngine;

public class Animal : MonoBehaviour {

  public float Distance = 8.0f;
  public float Speed = 3.0f;
  private int playerNum;

  private GameObject[] players;

  private uint walkCount = 0;
  private uint walkMax = 150;

  private Vector3 CasualDir = Vector3.zero;

  // Use this for initialization
  void Start () {
    players = Director.Players.ToArray();
	}
	
	// Update is called once per frame
	void Update () {
    float min = 0.0f;

    float distance0 = Vector3.Distance(gameObject.transform.position, players[0].transform.position);
    // With only one player this stays at 1000, so player 0 always counts as the nearer one.
    float distance1 = 1000;
    
    if (players.Length > 1)
      distance1 = Vector3.Distance(gameObject.transform.position, players[1].transform.position);

    min = this.min(distance0, distance1);

    // On a tie, player 1 is chosen.
    playerNum = (distance0 < distance1 ? 0 : 1);

    if (min <= Distance)
    {
      // Subtracting the player's position from the animal's makes it move away from the player; y
      // is zeroed so it stays on the ground plane.
      Vector3 direction = this.transform.position - players[playerNum].transform.position;
      direction.y = 0;
      direction.Normalize();

      this.transform.position += direction * Speed * Time.deltaTime;

      Quaternion toRotation = Quaternion.LookRotation(direction);
      this.transform.rotation = Quaternion.Slerp(this.transform.rotation, toRotation, Time.deltaTime * 8.0f);
    }
    else
    {
      if (walkCount < 1)
      {
        // Random.insideUnitSphere gives a vector of length up to 1, and it is not normalized after
        // y is removed, so each wander leg's speed varies up to Speed / 2.
        CasualDir = UnityEngine.Random.insideUnitSphere;
        CasualDir.y = 0;
      }
      this.transform.position += CasualDir * (Speed / 2) * Time.deltaTime;

      Quaternion toRotation = Quaternion.LookRotation(CasualDir);
      this.transform.rotation = Quaternion.Slerp(this.transform.rotation, toRotation, Time.deltaTime * 8.0f);

      walkCount++;
      if(walkCount >= walkMax)
        walkCount = 0;
    }
	}

  private float min(float l, float r)
  {
    return l < r ? l : r;
  }
}
