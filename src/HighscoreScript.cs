/*
 * Shows the final scores in the highscore scene by turning on one panel per stored score and
 * writing each score into that panel's child Text. The scores come from Director in player
 * registration order, so panel n shows the player who registered n-th.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighscoreScript : MonoBehaviour {

  public Image player1;
  public Image player2;
  public Image player3;
  public Image player4;

  /// <summary>
  /// This is the same array Director holds, not a copy.
  /// </summary>
  private static int[] scores;

  void Awake()
  {
    scores = Director.Scores;

    // Only lengths of 1 to 4 show anything, and no scores show nothing; the panels are inactive to
    // begin with.
    switch(scores == null ? 0 : scores.Length)
    {
      case 1:
        player1.gameObject.SetActive(true);
        // GetComponentInChildren returns the first Text found in the panel's hierarchy, so the
        // score label must be the first Text under each panel.
        player1.GetComponentInChildren<Text>().text = scores[0].ToString();
        break;

      case 2:
        player1.gameObject.SetActive(true);
        player1.GetComponentInChildren<Text>().text = scores[0].ToString();
        player2.gameObject.SetActive(true);
        player2.GetComponentInChildren<Text>().text = scores[1].ToString();
        break;

      case 3:
        player1.gameObject.SetActive(true);
        player1.GetComponentInChildren<Text>().text = scores[0].ToString();
        player2.gameObject.SetActive(true);
        player2.GetComponentInChildren<Text>().text = scores[1].ToString();
        player3.gameObject.SetActive(true);
        player3.GetComponentInChildren<Text>().text = scores[2].ToString();
        break;

      case 4:
        player1.gameObject.SetActive(true);
        player1.GetComponentInChildren<Text>().text = scores[0].ToString();
        player2.gameObject.SetActive(true);
        player2.GetComponentInChildren<Text>().text = scores[1].ToString();
        player3.gameObject.SetActive(true);
        player3.GetComponentInChildren<Text>().text = scores[2].ToString();
        player4.gameObject.SetActive(true);
        player4.GetComponentInChildren<Text>().text = scores[3].ToString();
        break;
    }
  }
}
