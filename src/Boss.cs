/*
 * Drives the boss as a timed stage machine in which one step runs every difTime seconds. It fires
 * fireballs at randomly chosen living players, then summons a few waves of lightning across the
 * arena, then returns to fireballs. During the lightning stage it also drifts each frame in a
 * random flat direction, reversing when it leaves the central square. It registers itself with
 * Director in Awake and reads the player list once in Start.
 */
using UnityEngine;

public class Boss : MonoBehaviour {

  /// <summary>
  /// Chosen from 1 to 4 (the integer upper bound is exclusive) when a fireball volley ends; it sets
  /// both the number of lightning steps and how dense each one is.
  /// </summary>
  private int waveCount = 1;
  private Vector2 destination = Vector2.zero;
  private bool calcMove = true;
  private Vector3 dir = Vector3.zero;
  private bool inverted;

  public float difTime = 1.5f;
  private float newTime;


  public uint FireBallsToShoot = 7;
  private uint fireBallCount = 0;


  public GameObject Lightning;
  public GameObject Fireball;
  public float ArenaRadius = 15.0f;
  private uint stage = 0;
  private int counter = 0;
  public float Speed = 2.5f;

  void Awake()
  {
    Director.AddBoss(this.gameObject);

    Debug.Log("Boss is ready.");
  }
  // Use this for initialization
  void Start () {

    targets = Director.Players.ToArray();
	}

  public float lastTime;
  public GameObject[] targets;

  private int targetIndex;

  // Update is called once per frame
  void Update() {

    newTime = Time.time;
    bool Timer = true;
    float useless = 0;

    // lastTime moves on at every step, even when a fireball step is skipped because the chosen
    // target is dead.
    if (newTime - lastTime >= difTime)
    {
      switch (stage)
      {
        //FireBalls
        case 1:
          targetIndex = Random.Range(0, targets.Length);

          if (!targets[targetIndex].GetComponent<HealthSystem>().IsDead)
          {
            Vector3 targetPosition = targets[targetIndex].transform.position;
            targetPosition.y = 0.5f;
            this.transform.LookAt(targetPosition);

            ShootFireBall();

            fireBallCount++;

            if (fireBallCount >= FireBallsToShoot)
            {
              fireBallCount = 0;
              // Example: with difTime 1.5 and seven fireballs, a volley lasts about 10.5 s, and
              // then 1 to 4 lightning steps follow, one per interval.
              waveCount = Random.Range(1, 5);
              counter = waveCount;

              stage = 2;
              destination = Random.insideUnitCircle;
              calcMove = true;
            }
          }
          break;

        //Lightning
        case 2:
          this.CallLightning();
          counter--;

          if (counter < 1)
          {
            // Stage 5 has no case, so the next step falls to default and restarts the fireball
            // stage.
            stage = 5;
          }
          break;

        //Beam
        case 3:
          if (Timer)
          {
            targetIndex = Random.Range(0, targets.Length);
            this.transform.LookAt(targets[targetIndex].transform.position);

            this.Beam();

            Timer = false;
          }

          if(Time.time - useless >= Definitions.beamLoadUp + Definitions.beamVanish + 0.2f)
          {
            stage = 1;
            Timer = true;
          }

          break;

        case 4:

          break;

        default:
          stage = 1;
          break;
      }

      lastTime = newTime;
    }

    if (calcMove)
    {
      dir.x = destination.x;
      dir.y = 0;
      dir.z = destination.y;
      dir.Normalize();

      calcMove = false;
    }

    if (stage == 2)
    {
      // Outside the ±12 square the direction flips once and stays flipped until the boss is back
      // inside, which clears the flag.
      if (this.transform.position.x < 12 && this.transform.position.z < 12 && this.transform.position.x > -12 && this.transform.position.z > -12)
      {
        this.transform.position += dir * Speed * Time.deltaTime;
        inverted = false;
      }
      else
      {
        if (!inverted)
        {
          dir *= -1;
          inverted = true;
        }
        this.transform.position += dir * Speed * Time.deltaTime;
      }
    }
  }

  void ShootFireBall()
  {
    Vector3 pos = this.transform.position + this.transform.forward * 2;
    pos.y = 0.5f;

    Object.Instantiate(Fireball, pos, this.transform.rotation);
  }

  void CallLightning()
  {
    // Integer division makes waves sparser as their count rises: waveCount 3 gives Range(7, 10),
    // so 7 to 9 strikes, while waveCount 1 gives 21 to 29.
    int number = Random.Range(21 / waveCount, 30 / waveCount);

    for (uint i = 0; i < number; i++)
    {
      Vector3 pos = Vector3.zero;

      Vector2 randV = Random.insideUnitCircle;

      // Strikes land anywhere within ArenaRadius of the world origin, not of the boss.
      pos.x = randV.x * ArenaRadius;
      pos.y = 0.1f;
      pos.z = randV.y * ArenaRadius;

      Object.Instantiate(Lightning, pos, this.transform.rotation);
    }
  }

  void Beam()
  {
    // Loads the Beam prefab from Resources on each call and spawns it one unit ahead of the boss.
    Object b = Resources.Load("Beam");

    Quaternion q = Quaternion.Euler(90 + this.transform.rotation.x, 0 + this.transform.rotation.y, 0 + this.transform.rotation.z);
    Object.Instantiate(b, this.transform.position + this.transform.forward * 1, q);
  }
}
