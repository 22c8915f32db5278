/*
 * Keeps game-wide static state that outlives scene loads: the joined control numbers, registered
 * players, throwables, the boss and the final scores. The menu supplies the controls, players and
 * the boss are added through AddPlayer and AddBoss, gameplay queries positions through the lookup
 * helpers, and Clear resets everything before a new game.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Director {

  private static List<GameObject> 
    throwables = new List<GameObject>();

  private static List<GameObject> 
    players = new List<GameObject>();

  private static int[] controls;

  public static int[] Controls { get { return controls; } }

  private static GameObject boss = null;

  public static GameObject Boss {get { return boss; }}

  public static List<GameObject> Throwables   { get { return throwables; } }
  public static List<GameObject> Players      { get { return players;     } }

  private static int[] scores;

  public static int[] Scores { get { return scores; }}

  /// <summary>
  /// The n-th player registered gets the n-th joined control, so controls must already be set and
  /// hold at least as many entries as there are players.
  /// </summary>
  public static void AddPlayer(GameObject player)
  {
    players.Add(player);
    player.GetComponent<PlayerController>().SetJoystickNumber(controls[players.Count - 1]);
  }

  public static void RemovePlayer(GameObject player)
  {
    players.Remove(player);
  }

  public static void AddThrowable(GameObject throwable)
  {
    throwables.Add(throwable);
  }

  public static void RemoveThrowable(GameObject throwable)
  {
    throwables.Remove(throwable);
  }

  /// <summary>
  /// Picks the throwable in range with the lowest distance weighted by its angle off dir, where the
  /// weight is 1 + angle/100. For example, one 4 away at 50° scores 6 and beats one 5 away at 90°,
  /// which scores 9.5. The given player itself is never returned.
  /// </summary>
  public static GameObject GetClosest(Vector3 pos, Vector3 dir, float range, GameObject player)
  {
    GameObject closest = null;

    float currDistance = 0;

    foreach (GameObject source in throwables)
    {
      if (range >= Vector3.Distance(pos, source.transform.position))
      {
        // The angle is between the facing direction and the direction from pos to the throwable.
        float multiplier = 1 + Vector3.Angle(dir, source.transform.position - pos) / 100;

        if (closest == null || Vector3.Distance(pos, source.transform.position) * multiplier < currDistance)
        { 
          if (source != player)
          {
            closest = source;
            currDistance = Vector3.Distance(pos, source.transform.position) * multiplier;
          }
        }
      }
    }

    return closest;
  }

  public static void AddBoss(GameObject bozz)
  {
    boss = bozz;
  }

  /// <summary>
  /// Returns the first other player within range in list order, which is not necessarily the
  /// nearest.
  /// </summary>
  public static GameObject GetOtherPlayer(GameObject player, int range)
  {
    if (Players.Count > 1)
    {
      foreach (GameObject target in players)
      {
        if (player != target)
        {
          if (range >= Vector3.Distance(player.transform.position, target.transform.position))
          {
            return target;
          }
        }
      }
    }

    return null;
  }

  public static void AddControls(List<int> contr)
  {
    controls = contr.ToArray();
  }

  /// <summary>
  /// The array is sized to the player count at the first call, and each score is stored at the
  /// player's list index, which is the order HighscoreScript shows.
  /// </summary>
  public static void SetScoreForPlayer(GameObject player, int score)
  {
    if (scores == null)
      scores = new int[players.Count];

    int num = players.IndexOf(player);
    scores[num] = score;
  }

  public static void Clear()
  {
    controls = null;
    scores = null;
    players.Clear();
    throwables.Clear();
    boss = null;
  }
}
