// The game's three scenes as the host builds them, with the prefabs they use. Blank objects stand
// where the art would be.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder runs while the engine loads a scene. Components added here get Awake and OnEnable
/// only after the whole builder has run, and then only on active objects that are in the scene.
/// </summary>
public static class Scenes {

  /// <summary>
  /// Player n uses index n - 1, so PlayerPrefab(1) is at (0, 0, -8). An n outside 1 to 4 throws.
  /// </summary>
  public static readonly Vector3[] SpawnPoints = {
    new Vector3(0, 0, -8), new Vector3(8, 0, 0), new Vector3(0, 0, 8), new Vector3(-8, 0, 0)
  };

  public static void Register() {
    Engine.AddScene("MenuScene", Menu);
    Engine.AddScene("GameScene", Game);
    Engine.AddScene("HighscoreScene", Highscore);
  }

  /// <summary>
  /// The images and the countdown start inactive. Their components stay asleep and out of every
  /// frame until they are activated.
  /// </summary>
  static void Menu() {
    MenuScript menu = new GameObject("Menu").AddComponent<MenuScript>();
    menu.player1 = Inactive("Player 1").AddComponent<Image>();
    menu.player2 = Inactive("Player 2").AddComponent<Image>();
    menu.player3 = Inactive("Player 3").AddComponent<Image>();
    menu.player4 = Inactive("Player 4").AddComponent<Image>();
    menu.countdownText = Inactive("Countdown").AddComponent<Text>();
  }

  static void Game() {
    CreatePlayers players = new GameObject("Players").AddComponent<CreatePlayers>();
    players.player1 = PlayerPrefab(1);
    players.player2 = PlayerPrefab(2);
    players.player3 = PlayerPrefab(3);
    players.player4 = PlayerPrefab(4);

    AddBoss();

    // The arrays pair by index: Crate goes with 3 and Barrel with 1. Both spawners share the same
    // two array instances.
    GameObject[] throwables = { ThrowablePrefab("Crate", 1), ThrowablePrefab("Barrel", 2) };
    float[] chances = { 3, 1 };
    ThrowableThings things = At("Throwable things", new Vector3(0, 0, 14)).AddComponent<ThrowableThings>();
    things.GameObjectArray = throwables;
    things.ChancesArray = chances;
    ThrowingCrowed crowd = At("Crowd", new Vector3(-14, 0, 0)).AddComponent<ThrowingCrowed>();
    crowd.GameObjectArray = throwables;
    crowd.ChancesArray = chances;

    // One lies in front of each spawn point, towards the boss.
    foreach (Vector3 spawn in SpawnPoints)
      Object.Instantiate(throwables[0], spawn * 0.8f, Quaternion.identity);

    At("Animal", new Vector3(5, 0, 5)).AddComponent<Animal>();
    At("Animal", new Vector3(-5, 0, -5)).AddComponent<Animal>();

    GameObject camera = new GameObject("Camera");
    camera.AddComponent<Camera>();
    camera.AddComponent<EnableCameraDepthInForward>();

    // This runs on each load of the scene and replaces the entry already under that key.
    Resources.Add("Beam", BeamPrefab());
  }

  static void Highscore() {
    HighscoreScript highscore = new GameObject("Highscore").AddComponent<HighscoreScript>();
    highscore.player1 = ScorePanel(1);
    highscore.player2 = ScorePanel(2);
    highscore.player3 = ScorePanel(3);
    highscore.player4 = ScorePanel(4);
  }

  /// <summary>The nth player, at its spawn point and facing the centre.</summary>
  public static GameObject PlayerPrefab(int n) {
    // LookAt faces the origin. For player 1 the direction is (0, 0, 8), which gives identity and
    // forward (0, 0, 1).
    GameObject player = At("Player " + n, SpawnPoints[n - 1]);
    player.transform.LookAt(Vector3.zero);
    player.AddComponent<PlayerController>();
    player.AddComponent<HealthSystem>().healthSlider = Child(player, "Health " + n).AddComponent<Slider>();
    // As a trigger, its overlaps arrive as OnTriggerEnter and OnTriggerExit. Two spheres touch
    // when their centres are closer than the sum of their radii, which is 2 for a player and the
    // boss.
    AddCollider(player, 0.5f, true);
    AddSprite(player);
    // Prefab takes the object and its children out of the scene, so only clones of it get
    // messages.
    return Engine.Prefab(player);
  }

  /// <summary>The boss at the centre of the arena, with its fireball and lightning.</summary>
  public static Boss AddBoss() {
    GameObject boss = new GameObject("Boss");
    Boss script = boss.AddComponent<Boss>();
    script.Fireball = FireballPrefab();
    script.Lightning = LightningPrefab();
    boss.AddComponent<HealthSystemBoss>().healthSlider = Child(boss, "Boss health").AddComponent<Slider>();
    AddCollider(boss, 1.5f, true);
    AddSprite(boss);
    return script;
  }

  public static GameObject FireballPrefab() {
    GameObject fireball = AddCollider(new GameObject("Fireball"), 0.5f, true);
    fireball.AddComponent<FireBall>();
    return Engine.Prefab(fireball);
  }

  public static GameObject LightningPrefab() {
    GameObject lightning = new GameObject("Lightning");
    lightning.AddComponent<CallLightning>();
    return Engine.Prefab(lightning);
  }

  public static GameObject ThrowablePrefab(string name, float mass) {
    GameObject thing = new GameObject(name);
    thing.AddComponent<Throwable>().particle = Engine.Prefab(new GameObject("Impact"));
    GravityEnhancer gravity = thing.AddComponent<GravityEnhancer>();
    gravity.gravity = true;
    gravity.mass = mass;
    thing.AddComponent<Rigidbody>();
    // Not a trigger, so two throwables that meet each get OnCollisionEnter with the point halfway
    // through the overlap.
    AddCollider(thing, 0.5f, false);
    return Engine.Prefab(thing);
  }

  /// <summary>The prefab that Boss.Beam loads: a Beam with its inactive beam as a child.</summary>
  public static GameObject BeamPrefab() {
    GameObject beam = new GameObject("Beam");
    // A clone copies the ray's inactive flag. Clone points the copied Beam's public beam field at
    // the clone's own ray.
    GameObject ray = Child(beam, "Ray");
    ray.SetActive(false);
    beam.AddComponent<Beam>().beam = ray;
    return Engine.Prefab(beam);
  }

  static GameObject At(string name, Vector3 position) {
    GameObject obj = new GameObject(name);
    obj.transform.position = position;
    return obj;
  }

  /// <summary>
  /// Because it is deactivated first, components added later are skipped by Enable and Live until
  /// SetActive(true) wakes them outside a scene build.
  /// </summary>
  static GameObject Inactive(string name) {
    GameObject obj = new GameObject(name);
    obj.SetActive(false);
    return obj;
  }

  static GameObject Child(GameObject parent, string name) {
    GameObject child = At(name, parent.transform.position);
    child.transform.parent = parent.transform;
    return child;
  }

  static GameObject AddCollider(GameObject obj, float radius, bool isTrigger) {
    SphereCollider collider = obj.AddComponent<SphereCollider>();
    collider.radius = radius;
    collider.isTrigger = isTrigger;
    return obj;
  }

  /// <summary>
  /// SpriteRenderer is added before PlayerSprite, so the renderer is already there when
  /// PlayerSprite.Awake looks it up.
  /// </summary>
  static void AddSprite(GameObject parent) {
    GameObject sprite = Child(parent, "Sprite");
    sprite.AddComponent<SpriteRenderer>();
    sprite.AddComponent<PlayerSprite>();
  }

  /// <summary>
  /// The Score text sits under an inactive panel, so it counts as inactive until the panel is
  /// activated.
  /// </summary>
  static Image ScorePanel(int n) {
    Image panel = Inactive("Player " + n).AddComponent<Image>();
    Child(panel.gameObject, "Score " + n).AddComponent<Text>();
    return panel;
  }
}
