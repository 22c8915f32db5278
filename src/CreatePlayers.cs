/*
 * At scene start, spawns one player prefab for each joined control. It then checks the shared
 * Director player list every frame and loads the highscore scene once every registered player is
 * dead.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreatePlayers : MonoBehaviour {

  public GameObject player1;
  public GameObject player2;
  public GameObject player3;
  public GameObject player4;
  private int numberOfPlayers;
  private List<GameObject> players;

  void Awake()
  {
    numberOfPlayers = Director.Controls.Length;

    // A count outside 1 to 4 spawns nothing.
    switch (numberOfPlayers)
    {
      case 1:
        Instantiate(player1);
        break;

      case 2:
        Instantiate(player1);
        Instantiate(player2);
        break;

      case 3:
        Instantiate(player1);
        Instantiate(player2);
        Instantiate(player3);
        break;

      case 4:
        Instantiate(player1);
        Instantiate(player2);
        Instantiate(player3);
        Instantiate(player4);
        break;
    }

    // This is the Director's own list, not a copy, so Update also sees players registered later.
    players = Director.Players;
  }

  void Update()
  {
    bool allDead = true;

    foreach(GameObject player in players)
    {
      if(!player.GetComponent<HealthSystem>().IsDead)
        allDead = false;
    }

    // An empty list also leaves allDead true.
    if(allDead)
      Application.LoadLevel("HighscoreScene");
  }
}
