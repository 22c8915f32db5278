/*
 * Holds the beam timings shared by each Beam's default delays and by the Boss.
 */
using UnityEngine;

public class Definitions {
  public static float beamLoadUp = 2;
  public static float beamVanish = 0.8f;
}
