/*
 * Runs the join lobby: each joystick that presses its button 2, or the R or comma key, joins once,
 * for up to four players, and lights up that player's panel. The first join starts a ten-second
 * countdown; when it ends, the joined numbers go to Director in join order and the game scene
 * loads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MenuScript : MonoBehaviour {

  public Image player1;
  public Image player2;
  public Image player3;
  public Image player4;

  public Text countdownText;
  private Text countdownComponent;

  /// <summary>
  /// Static, so joins persist until the countdown hands them over and clears the list.
  /// </summary>
  private static List<int>    controls = new List<int>();
  private int maxNumberOfPlayers = 4;

  /// <summary>
  /// -1 means no countdown is running; it is set at the first join.
  /// </summary>
  private float time = -1;

	// Use this for initialization
	void Start () {
    countdownComponent = countdownText.GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {

    int number = GetButtonX();

    if (number != 0 && !controls.Contains(number) && controls.Count < maxNumberOfPlayers)
    {
      if (controls.Count == 0)
      {
        countdownText.gameObject.SetActive(true);
        time = Time.time;
      }

      controls.Add(number);

      switch (controls.Count)
      {
        case 1:
          player1.gameObject.SetActive(true);
          break;

        case 2:
          player2.gameObject.SetActive(true);
          break;

        case 3:
          player3.gameObject.SetActive(true);
          break;

        case 4:
          player4.gameObject.SetActive(true);
          break;
      }

      Debug.Log("Add joystick number " + number);
      Debug.Log("Total number of players: " + controls.Count);      
    }

    if (time != -1)
    {
      // Shows the remaining whole seconds rounded up: 0.3 s elapsed gives 9 + 1 = 10, and 9.9 s
      // gives 0 + 1 = 1.
      int timeLeft = (int)(10 - (Time.time - time)) + 1;
      countdownComponent.text = timeLeft.ToString();
      if (time + 10 <= Time.time)
      {
        // A new game starts from a cleared Director; the list is handed over as an array copy, in
        // join order, and then emptied for the next game.
        Director.Clear();
        Director.AddControls(controls);
        controls.Clear();
        Application.LoadLevel("GameScene");
      }
    }
	}

  /// <summary>
  /// Checks the keys in a fixed order and returns only the first one pressed this frame, so at most
  /// one player joins per frame; 0 means no key was pressed.
  /// </summary>
  private int GetButtonX()
  {
    if (Input.GetKeyDown(KeyCode.Joystick1Button2))
    {
      return 1;
    }
    else if (Input.GetKeyDown(KeyCode.Joystick2Button2))
    {
      return 2;
    }
    else if (Input.GetKeyDown(KeyCode.Joystick3Button2))
    {
      return 3;
    }
    else if (Input.GetKeyDown(KeyCode.Joystick4Button2))
    {
      return 4;
    }
    else if (Input.GetKeyDown(KeyCode.R))
    {
      return 5;
    }
    else if (Input.GetKeyDown(KeyCode.Comma))
    {
      return 6;
    }

    return 0;
  }

}
