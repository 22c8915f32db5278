/*
 * Drives the game's scripts through whole scenes: each test loads a named scene or a build
 * delegate, presses keys, steps frames, and then checks positions, health, slider values, sprite
 * colours and the Director's shared lists. Time moves only through Engine.Frame, so Run and Press
 * turn seconds into a count of frames using Time.deltaTime. The build delegates give tests exact
 * control over which players, bosses and prefabs exist, and the Director's lists of controls,
 * players, throwables and scores carry state between the menu, the game and the highscore screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// What the game does, run through the stand-in's frames on objects joined as the host joins them;
/// then the rules they rest on. The engine, Director and the menu's join list are static, so every
/// test starts from a fresh engine and they run one at a time.
/// </summary>
public class GameTests {

  /// <summary>
  /// xUnit builds a new instance for each Fact, so this runs before every test and leaves no
  /// objects, controls or scores from the one before.
  /// </summary>
  public GameTests() {
    Engine.Reset();
    Director.Clear();
    // A fixed seed makes the spawners' weighted picks and the animals' wandering come out the same
    // on every run.
    Random.InitState(1);
    Scenes.Register();
  }

  /// <summary>
  /// Rounding, not truncating, keeps float error in the division from losing a frame; with a
  /// deltaTime of 0.02, 0.5 seconds gives 25 frames, and any span under half a frame gives none.
  /// </summary>
  static void Run(float seconds) {
    for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) Engine.Frame();
  }

  /// <summary>
  /// One frame is stepped after the request, so every test starts with the scene loaded and one
  /// frame already run, and its timings count from there.
  /// </summary>
  static void Load(string scene) {
    Application.LoadLevel(scene);
    Engine.Frame();
  }

  /// <summary>Builds a scene as the host does: Awake comes once everything is set.</summary>
  static void Load(Action build) {
    Engine.AddScene("Test", build);
    Load("Test");
  }

  /// <summary>
  /// Every test that calls this inside a build delegate first adds one Director control for each
  /// player it creates.
  /// </summary>
  static GameObject Player(int n) { return Object.Instantiate(Scenes.PlayerPrefab(n)); }

  /// <summary>
  /// The key is pressed again before each frame, so it counts as held for the whole span.
  /// </summary>
  static void Press(KeyCode key, float seconds = 0.02f) {
    for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) {
      Input.Press(key);
      Engine.Frame();
    }
  }

  /// <summary>Whether objects of type T appeared since the last call.</summary>
  static bool Appeared<T>(HashSet<T> seen) where T : Component {
    // A HashSet ignores objects it already holds, so the count grows only for new instances: with
    // 2 fireballs seen and 3 now found, it goes from 2 to 3 and returns true.
    int before = seen.Count;
    seen.UnionWith(Object.FindObjectsOfType<T>());
    return seen.Count > before;
  }

  // Also covers the repeated and the fifth join, and a new game from the menu loaded again.
  [Fact]
  public void MenuJoinsFourControlsCountsDownAndLoadsTheGame() {
    Load("MenuScene");
    MenuScript menu = Object.FindObjectsOfType<MenuScript>()[0];
    float joined = Time.time;
    List<string> shown = new List<string>();
    // The second R repeats a join, and the third joystick button is a fifth join; the Controls
    // check below shows that neither adds anything.
    foreach (KeyCode key in new[] { KeyCode.R, KeyCode.R, KeyCode.Comma, KeyCode.Joystick1Button2, KeyCode.Joystick2Button2, KeyCode.Joystick3Button2 }) {
      Press(key);
      shown.Add(menu.countdownText.text);
    }
    Assert.True(menu.player4.gameObject.activeSelf);

    // The countdown text is recorded every frame until the menu hands over; its distinct values
    // must run from 11 down to 1, and the switch must come 10 to 10.1 seconds after the first
    // join.
    while (Application.loadedLevelName == "MenuScene") {
      shown.Add(menu.countdownText.text);
      Engine.Frame();
    }
    Assert.Equal(new[] { 5, 6, 1, 2 }, Director.Controls);
    Assert.Equal(Enumerable.Range(1, 11).Reverse().Select(n => n.ToString()), shown.Distinct());
    Assert.InRange(Time.time - joined, 10f, 10.1f);
    Assert.Equal("GameScene", Application.loadedLevelName);

    // A second round with one Comma join must start a game with only control 6 and one player, so
    // the first round's joins are not kept.
    Load("MenuScene");
    Press(KeyCode.Comma);
    Run(10.1f);
    Assert.Equal("GameScene", Application.loadedLevelName);
    Assert.Equal(new[] { 6 }, Director.Controls);
    Assert.Single(Director.Players);
  }

  [Fact]
  public void GameStartGivesEachPlayerItsControlInJoinOrder() {
    // D moves the control-5 player right and J moves the control-6 player left, so the opposite x
    // shifts show that Players[0] got control 6 from the front of the list.
    Director.AddControls(new List<int> { 6, 5 });
    Load("GameScene");
    Vector3 first = Director.Players[0].transform.position, second = Director.Players[1].transform.position;
    Input.Press(KeyCode.D);
    Input.Press(KeyCode.J);
    Engine.Frame();
    Assert.Equal(2, Director.Players.Count);
    Assert.True(Director.Players[0].transform.position.x < first.x);
    Assert.True(Director.Players[1].transform.position.x > second.x);
  }

  [Fact]
  public void PlayerPicksUpThrowsAtTheBossScoresWalksAndRevivesATeammate() {
    Director.AddControls(new List<int> { 5, 6 });
    Load("GameScene");
    GameObject five = Director.Players[0], six = Director.Players[1];
    Run(2);
    // Two seconds after the start, exactly one throwable must lie within 2 units of the first
    // player; the first R lifts it to a height of about 1.5, and the second throws it.
    GameObject crate = Director.Throwables.Single(t => Vector3.Distance(t.transform.position, five.transform.position) < 2);
    Press(KeyCode.R);
    Assert.Equal(1.5f, crate.transform.position.y, 1);
    Press(KeyCode.R);
    Run(1);
    Assert.False(crate);
    Assert.Equal(85, Director.Boss.GetComponent<HealthSystemBoss>().healthSlider.value);
    Assert.Equal(2, five.GetComponent<PlayerController>().Score);

    Vector3 start = five.transform.position;
    // Holding D for 0.2 seconds must move the player exactly 1 unit along x and turn it to face
    // +x.
    Press(KeyCode.D, 0.2f);
    Assert.Equal(1, five.transform.position.x - start.x, 3);
    Assert.Equal(0, Vector3.Angle(five.transform.forward, new Vector3(1, 0, 0)), 1);

    // Once dead, the player no longer moves on D; a teammate placed 2 units away pressing Period
    // revives it.
    five.GetComponent<HealthSystem>().Death();
    Press(KeyCode.D);
    Assert.Equal(1, five.transform.position.x - start.x, 3);
    six.transform.position = five.transform.position + new Vector3(2, 0, 0);
    Press(KeyCode.Period);
    Assert.False(five.GetComponent<HealthSystem>().IsDead);
  }

  [Fact]
  public void PlayerHealthShowsHitsRegeneratesDiesWithItsScoreAndRevives() {
    HealthSystem health = null;
    Load(() => {
      Director.AddControls(new List<int> { 5 });
      health = Player(1).GetComponent<HealthSystem>();
    });
    SpriteRenderer sprite = health.GetComponentInChildren<SpriteRenderer>();
    Run(2);
    // The red flash lasts until about two seconds after the hit, which the 2.1-second wait
    // brackets.
    health.TakeDamage(30);
    Assert.Equal(70, health.healthSlider.value);
    Assert.Equal(Color.red, sprite.color);
    Run(2.1f);
    Assert.Equal(Color.white, sprite.color);
    health.regen = 5;
    Run(0.5f);
    Assert.InRange(health.health, 80, 85);

    health.regen = 0;
    // The 4 points earned before the fatal hit must show up in Director.Scores when the player
    // dies, and Reanimate restores full health and white.
    health.GetComponent<PlayerController>().AddPoints(4);
    health.TakeDamage(100);
    Run(2.1f);
    Assert.True(health.IsDead);
    Assert.Equal(Color.gray, sprite.color);
    Assert.Equal(new[] { 4 }, Director.Scores);
    health.Reanimate();
    Assert.False(health.IsDead);
    Assert.Equal(100, health.healthSlider.value);
    Assert.Equal(Color.white, sprite.color);
  }

  [Fact]
  public void GameOverShowsOneScorePerPlayerInJoinOrder() {
    Director.AddControls(new List<int> { 5, 6 });
    Load("GameScene");
    Engine.Frame();
    // The second player dies first but the panels follow join order, so player1 shows 4; one death
    // alone must not end the game.
    Director.Players[0].GetComponent<PlayerController>().AddPoints(4);
    Director.Players[1].GetComponent<PlayerController>().AddPoints(6);
    Director.Players[1].GetComponent<HealthSystem>().Death();
    Engine.Frame();
    Assert.Equal("GameScene", Application.loadedLevelName);
    Director.Players[0].GetComponent<HealthSystem>().Death();
    Engine.Frame();

    Assert.Equal("HighscoreScene", Application.loadedLevelName);
    HighscoreScript highscore = Object.FindObjectsOfType<HighscoreScript>()[0];
    Assert.Equal("4", highscore.player1.GetComponentInChildren<Text>().text);
    Assert.Equal("6", highscore.player2.GetComponentInChildren<Text>().text);
    Assert.False(highscore.player3.gameObject.activeSelf);

    // With no death recorded there is no score, and no panel shows.
    Director.Clear();
    Load("HighscoreScene");
    Assert.False(Object.FindObjectsOfType<HighscoreScript>()[0].player1.gameObject.activeSelf);
  }

  [Fact]
  public void BossFiresAVolleyThenCallsLightningWavesMovingOnlyThenAndFiresAgain() {
    Boss boss = null;
    Load(() => {
      Director.AddControls(new List<int> { 5, 6 });
      // A regen of 100 keeps both players alive through the fireballs, so the boss's attack cycle
      // is never cut short.
      Player(1).GetComponent<HealthSystem>().regen = 100;
      Player(2).GetComponent<HealthSystem>().regen = 100;
      boss = Scenes.AddBoss();
    });
    HashSet<FireBall> fireballs = new HashSet<FireBall>();
    HashSet<CallLightning> strikes = new HashSet<CallLightning>();
    string events = "";
    for (int frame = 0; frame < 1250; frame++) {
      Vector3 before = boss.transform.position;
      Engine.Frame();
      // Each frame adds F for a new fireball, L for a new lightning strike and m if the boss
      // moved; runs of m are merged before matching, so the pattern needs seven fireballs, then a
      // move, up to three more strike-and-move pairs, a last strike and fireballs again, with no
      // movement while firing.
      events += (Appeared(fireballs) ? "F" : "") + (Appeared(strikes) ? "L" : "") + (Vector3.Distance(before, boss.transform.position) > 0 ? "m" : "");
    }
    Assert.Matches("^F{7}m(Lm){0,3}LF+$", Regex.Replace(events, "m+", "m"));
  }

  [Fact]
  public void FireballFliesForwardHurtsThePlayerItTouchesAndIsGoneAfter500Frames() {
    HealthSystem health = null;
    GameObject prefab = null;
    Load(() => {
      Director.AddControls(new List<int> { 5 });
      health = Player(1).GetComponent<HealthSystem>();
      prefab = Scenes.FireballPrefab();
    });
    Run(2);
    // Launched from the origin facing -z, it must be 10 units along after half a second, having
    // hit the player once for 10.
    GameObject fireball = (GameObject)Object.Instantiate(prefab, new Vector3(0, 0.5f, 0), Quaternion.LookRotation(new Vector3(0, 0, -1)));
    Run(0.5f);
    Assert.Equal(90, health.health);
    Assert.Equal(-10, fireball.transform.position.z, 3);
    // 0.5, 9.46 and 0.04 seconds add up to 10, so the two checks bracket the end of its 500-frame
    // life.
    Run(9.46f);
    Assert.True(fireball);
    Run(0.04f);
    Assert.False(fireball);
  }

  [Fact]
  public void LightningHurtsOncePlayersWithinItsRadiusThreeSecondsAfterItLands() {
    HealthSystem near = null, far = null;
    GameObject prefab = null;
    Load(() => {
      Director.AddControls(new List<int> { 5, 6 });
      near = Player(1).GetComponent<HealthSystem>();
      far = Player(2).GetComponent<HealthSystem>();
      prefab = Scenes.LightningPrefab();
    });
    Run(2);
    // Placed 5 units from the first spawn point: the nearer player must lose 30 between 2.9 and
    // 3.1 seconds, the farther player nothing, and the last three seconds must bring no second
    // hit.
    Object.Instantiate(prefab, Scenes.SpawnPoints[0] + new Vector3(5, 0, 0), Quaternion.identity);
    Run(2.9f);
    Assert.Equal(100, near.health);
    Run(0.2f);
    Assert.Equal(70, near.health);
    Assert.Equal(100, far.health);
    Run(3);
    Assert.Equal(70, near.health);
  }

  [Fact]
  public void BeamShowsAfterItsLoadUpAndIsGoneBeamVanishLater() {
    // The beam prefab is made available through Resources so it can be loaded by name.
    Load(() => Resources.Add("Beam", Scenes.BeamPrefab()));
    GameObject beam = (GameObject)Object.Instantiate(Resources.Load("Beam"));
    GameObject ray = beam.GetComponent<Beam>().beam;
    // The ray must still be hidden at 1.9 seconds and shown by 2.1, and the beam object must be
    // destroyed between 2.7 and 2.9 seconds.
    Run(1.9f);
    Assert.False(ray.activeSelf);
    Run(0.2f);
    Assert.True(ray.activeSelf);
    Run(0.6f);
    Assert.True(beam);
    Run(0.2f);
    Assert.False(beam);
  }

  [Fact]
  public void BossHealthFlashesRegeneratesAndDies() {
    HealthSystemBoss health = null;
    Load(() => {
      Director.AddControls(new List<int> { 5 });
      Player(1);
      health = Scenes.AddBoss().GetComponent<HealthSystemBoss>();
    });
    SpriteRenderer sprite = health.GetComponentInChildren<SpriteRenderer>();
    Run(1);
    health.TakeDamage(15);
    Assert.Equal(85, health.healthSlider.value);
    Assert.Equal(Color.red, sprite.color);
    // A regen of 15 over 1.1 seconds brings the boss back up, so a second hit of 15 again leaves
    // 85.
    health.regen = 15;
    Run(1.1f);
    Assert.Equal(Color.white, sprite.color);
    health.TakeDamage(15);
    Assert.Equal(85, health.healthSlider.value);
    health.regen = 0;
    Run(1);
    health.TakeDamage(100);
    Assert.True(health.IsDead);
  }

  [Fact]
  public void SpawnerLaunchesAWeightedPickAfterFiveSeconds() {
    Load(() => {
      ThrowableThings things = new GameObject("Things").AddComponent<ThrowableThings>();
      things.GameObjectArray = new[] { Scenes.ThrowablePrefab("Crate", 1), Scenes.ThrowablePrefab("Barrel", 2) };
      // A chance of 0 for the crate and 1 for the barrel forces the barrel, which must appear
      // between 4.9 and 5.1 seconds and be more than 3 units from the origin one second later.
      things.ChancesArray = new float[] { 0, 1 };
    });
    Run(4.9f);
    Assert.Empty(Director.Throwables);
    Run(0.2f);
    GameObject barrel = Director.Throwables.Single();
    Assert.Equal("Barrel(Clone)", barrel.name);
    Run(1);
    Assert.True(Vector3.Distance(barrel.transform.position, Vector3.zero) > 3);
  }

  [Fact]
  public void ThrownThrowableHurtsTheBossScoresBreaksAndLeavesImpactsWhereItHits() {
    GameObject thrower = null, prefab = null;
    Boss boss = null;
    Load(() => {
      Director.AddControls(new List<int> { 5 });
      thrower = Player(1);
      boss = Scenes.AddBoss();
      prefab = Scenes.ThrowablePrefab("Crate", 1);
    });
    Run(2);
    GameObject thrown = Object.Instantiate(prefab, new Vector3(0, 0, 3), Quaternion.identity) as GameObject;
    // The lying crate sits 0.8 units from the thrown one, so they touch; both must break and leave
    // two impacts, the first at x 0.4, halfway between the two crates.
    GameObject lying = Object.Instantiate(prefab, new Vector3(0.8f, 0, 3), Quaternion.identity) as GameObject;
    Assert.Equal(new[] { thrown, lying }, Director.Throwables);
    thrown.GetComponent<Throwable>().Thrower = thrower;
    Run(0.04f);
    Assert.False(thrown);
    Assert.False(lying);
    Assert.Empty(Director.Throwables);
    Transform[] impacts = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Impact(Clone)").ToArray();
    Assert.Equal(2, impacts.Length);
    Assert.Equal(0.4f, impacts[0].position.x, 3);

    // Placed on the boss with a thrower set, the crate must take 15 from the boss and give the
    // thrower 2 points.
    GameObject hit = Object.Instantiate(prefab, boss.transform.position, Quaternion.identity) as GameObject;
    hit.GetComponent<Throwable>().Thrower = thrower;
    Run(0.04f);
    Assert.False(hit);
    Assert.Equal(85, boss.GetComponent<HealthSystemBoss>().healthSlider.value);
    Assert.Equal(2, thrower.GetComponent<PlayerController>().Score);
  }

  [Fact]
  public void GravityEnhancerPullsDownAndPushesForATimeByMass() {
    GameObject prefab = null;
    Load(() => prefab = Scenes.ThrowablePrefab("Barrel", 2));
    GameObject barrel = Object.Instantiate(prefab, new Vector3(0, 5, 0), Quaternion.identity) as GameObject;
    GravityEnhancer gravity = barrel.GetComponent<GravityEnhancer>();
    // Starting at a height of 5, the barrel must fall to between 3.5 and 4 in half a second.
    Run(0.5f);
    Assert.InRange(barrel.transform.position.y, 3.5f, 4);
    gravity.Reset();
    gravity.gravity = false;
    gravity.AddForce(Vector3.forward, 1, 0.3f);
    // The push must have ended within half a second, so the velocity stays the same over the next
    // half second, about 1.5 along z with no vertical part, since gravity is off.
    Run(0.5f);
    Vector3 pushed = gravity.rb.velocity;
    Run(0.5f);
    Assert.Equal(pushed, gravity.rb.velocity);
    Assert.InRange(pushed.z, 1.4f, 1.6f);
    Assert.Equal(0, pushed.y);
  }

  [Fact]
  public void AnimalFleesTheNearerPlayerAndWandersOtherwise() {
    Animal fleeing = null, wandering = null;
    Load(() => {
      Director.AddControls(new List<int> { 5, 6 });
      Player(1);
      Player(2);
      fleeing = new GameObject("Animal").AddComponent<Animal>();
      fleeing.transform.position = new Vector3(0, 0, -4);
      wandering = new GameObject("Animal").AddComponent<Animal>();
      wandering.transform.position = new Vector3(-20, 0, 20);
    });
    // The animal near the players must end up near z of -1 with x unchanged, while the distant one
    // wanders between 0.01 and 1.5 units from where it started.
    Run(1);
    Assert.Equal(-1, fleeing.transform.position.z, 1);
    Assert.Equal(0, fleeing.transform.position.x, 3);
    Assert.InRange(Vector3.Distance(wandering.transform.position, new Vector3(-20, 0, 20)), 0.01f, 1.5f);
  }

  // Also checks that a depth mode already set is kept.
  [Fact]
  public void CameraDepthTextureIsTurnedOnWhenNoneIsSet() {
    Camera plain = null, set = null;
    Load(() => {
      plain = new GameObject("Camera").AddComponent<Camera>();
      plain.gameObject.AddComponent<EnableCameraDepthInForward>();
      set = new GameObject("Camera").AddComponent<Camera>();
      set.depthTextureMode = DepthTextureMode.DepthNormals;
      set.gameObject.AddComponent<EnableCameraDepthInForward>();
    });
    // The camera with no mode must get Depth, and the one already set to DepthNormals must keep
    // it.
    Engine.Frame();
    Assert.Equal(DepthTextureMode.Depth, plain.depthTextureMode);
    Assert.Equal(DepthTextureMode.DepthNormals, set.depthTextureMode);
  }

  [Fact]
  public void PlayerHitsWithinTwoSecondsAreIgnoredWhileTheBossFlashesOnEveryHit() {
    HealthSystem player = null;
    HealthSystemBoss boss = null;
    Load(() => {
      Director.AddControls(new List<int> { 5 });
      player = Player(1).GetComponent<HealthSystem>();
      boss = Scenes.AddBoss().GetComponent<HealthSystemBoss>();
    });
    Run(2);
    player.TakeDamage(10);
    boss.TakeDamage(10);
    Run(0.9f);
    // The player's second hit, 0.9 seconds after the first, must be ignored while the boss takes
    // both; after the two-second window a third hit lands again.
    player.TakeDamage(10);
    boss.TakeDamage(10);
    Run(0.3f);
    Assert.Equal(90, player.health);
    Assert.Equal(90, boss.healthSlider.value);
    Assert.Equal(Color.red, boss.GetComponentInChildren<SpriteRenderer>().color);
    Run(0.9f);
    Assert.Equal(Color.white, player.GetComponentInChildren<SpriteRenderer>().color);
    player.TakeDamage(10);
    Assert.Equal(80, player.health);
  }

  [Fact]
  public void GetClosestRanksByDistanceAndFacingAndGetOtherPlayerKeepsToItsRange() {
    GameObject prefab = null, one = null, two = null;
    Load(() => {
      Director.AddControls(new List<int> { 5, 6 });
      one = Player(1);
      two = Player(2);
      prefab = Scenes.ThrowablePrefab("Crate", 1);
    });
    GameObject ahead = Object.Instantiate(prefab, new Vector3(8, 0, 20), Quaternion.identity) as GameObject;
    GameObject behind = Object.Instantiate(prefab, new Vector3(11.5f, 0, 20), Quaternion.identity) as GameObject;
    Vector3 facingOrigin = new Vector3(-1, 0, 0);
    // From x 10 facing -x, the crate 2 units ahead ranks before the one 1.5 units behind, even
    // though that one is nearer; the one behind is returned only when the first is excluded, and a
    // range of 1 finds neither.
    Assert.Equal(ahead, Director.GetClosest(new Vector3(10, 0, 20), facingOrigin, 3, null));
    Assert.Equal(behind, Director.GetClosest(new Vector3(10, 0, 20), facingOrigin, 3, ahead));
    Assert.Null(Director.GetClosest(new Vector3(10, 0, 20), facingOrigin, 1, null));

    // The two players stand between 11 and 12 units apart, so a range of 11 finds no one and 12
    // finds the second player.
    Assert.Null(Director.GetOtherPlayer(one, 11));
    Assert.Equal(two, Director.GetOtherPlayer(one, 12));
  }

  [Fact]
  public void OnlyAThrownThrowableHurtsPlayersAndNeverItsThrower() {
    HealthSystem thrower = null, other = null;
    GameObject prefab = null;
    Load(() => {
      Director.AddControls(new List<int> { 5, 6 });
      thrower = Player(1).GetComponent<HealthSystem>();
      other = Player(2).GetComponent<HealthSystem>();
      prefab = Scenes.ThrowablePrefab("Crate", 1);
    });
    Run(2);
    // An unthrown crate on the other player and a thrown crate on its own thrower must both do no
    // damage.
    GameObject crate = Object.Instantiate(prefab, other.transform.position, Quaternion.identity) as GameObject;
    GameObject own = Object.Instantiate(prefab, thrower.transform.position, Quaternion.identity) as GameObject;
    own.GetComponent<Throwable>().Thrower = thrower.gameObject;
    Run(0.1f);
    Assert.Equal(100, other.health);
    Assert.Equal(100, thrower.health);

    // Once a thrower is set, the crate dropped from 3 units above the other player must take 15
    // from it.
    crate.GetComponent<Throwable>().Thrower = thrower.gameObject;
    crate.transform.position += new Vector3(0, 3, 0);
    Run(1);
    Assert.Equal(85, other.health);
  }

  [Fact]
  public void BothSpawnersStopAtTheirCap() {
    ThrowingCrowed crowd = null;
    Load(() => {
      crowd = new GameObject("Crowd").AddComponent<ThrowingCrowed>();
      crowd.GameObjectArray = new[] { Scenes.ThrowablePrefab("Crate", 1) };
      crowd.ChancesArray = new float[] { 1 };
      crowd.MaxThrowables = 1;
    });
    // Forty seconds must give the crowd spawner only its one allowed throwable, and the second
    // spawner, capped at 1, must not add another.
    Run(40);
    Assert.Single(Director.Throwables);

    ThrowableThings things = new GameObject("Things").AddComponent<ThrowableThings>();
    things.GameObjectArray = crowd.GameObjectArray;
    things.ChancesArray = crowd.ChancesArray;
    things.MaxThrowables = 1;
    Run(40);
    Assert.Single(Director.Throwables);
  }

  [Fact]
  public void BossFiresOnlyAtLivingPlayers() {
    GameObject living = null, dead = null;
    Load(() => {
      Director.AddControls(new List<int> { 5, 6 });
      living = Player(1);
      dead = Player(2);
      Scenes.AddBoss();
    });
    Engine.Frame();
    dead.GetComponent<HealthSystem>().Death();
    Run(10);
    FireBall[] fireballs = Object.FindObjectsOfType<FireBall>();
    Assert.NotEmpty(fireballs);
    // Each fireball's heading is compared with the living player's position taken as a direction
    // from the origin, and must be within 5 degrees of it.
    Assert.All(fireballs, fireball => Assert.InRange(Vector3.Angle(fireball.transform.forward, living.transform.position), 0, 5));
  }
}
