// The start: does the host's part that Unity's player and scenes did. It builds the scenes from the game's own
// classes, with blank placeholder art, loads the title and runs the console player.
using System.Linq;
using UnityEngine;

// Each builder is registered under the name that LoadLevel and the level rules ask for: "title",
// "level 1" and "level 2".
Scenes.Register();
// The load stays pending here; the first RunFrame inside ConsolePlayer.Run carries it out before
// any command is read.
Application.LoadLevel("title");
// Reads commands a line at a time from standard input and prints the screen after each, until the
// input ends or the game quits.
ConsolePlayer.Run(System.Console.In, System.Console.Out);

/// <summary>
/// Builds every scene in code. Each builder creates the scene's objects, adds the game's components
/// and fills their public fields, using the small helpers at the bottom for inactive templates,
/// placed objects, colliders and blank 32×32 art.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("title", Title);
        // Both levels share one layout. The flag only chooses which rule the deaths feed, so level
        // 1 leads on to level 2 and level 2 ends the game.
        Engine.RegisterScene("level 1", () => Level(false));
        Engine.RegisterScene("level 2", () => Level(true));
    }

    /// <summary>
    /// The title screen lives on the camera object. The texture names are what the screen shows in
    /// brackets, as "[title]", "[help1]" and "[help2]".
    /// </summary>
    static void Title()
    {
        var camera = new GameObject("camera");
        camera.AddComponent<Camera>();
        var title = camera.AddComponent<TitleScreen>();
        title.titleGraphic = new Texture("title", 512, 256);
        title.helpImages = new[] { new Texture("help1", 640, 480), new Texture("help2", 640, 480) };
    }

    // two platforms, the upper one with a ledge to fall from, the end of the world below them,
    // the player, two dangerous electrons and a plain one
    static void Level(bool isLast)
    {
        // Each ground box is 13 wide and 1 tall. The first spans x from -8 to 5 with its top at y
        // 0, and the second spans x from 5 to 18 with its top at y -3, so walking right past x 5
        // drops the player three units.
        Box("ground", new Vector3(-1.5f, -0.5f, 0), new Vector3(13, 1, 2)).gameObject.AddComponent<IsGround>();
        Box("ground", new Vector3(11.5f, -3.5f, 0), new Vector3(13, 1, 2)).gameObject.AddComponent<IsGround>();
        // Spans y from -35 to -25 and x from -100 to 100, well below both platforms. As a trigger
        // it reports what falls into it instead of stopping it.
        var endOfWorld = Box("end of the world", new Vector3(0, -30, 0), new Vector3(200, 10, 10));
        endOfWorld.isTrigger = true;
        endOfWorld.gameObject.AddComponent<EndOfWorld>();

        var rules = new GameObject("rules");
        // Two deaths end the level, one for each dangerous electron built below. The plain
        // electron gets no die callback sender, so it does not count.
        if (isLast) rules.AddComponent<WinGameAfterDieCallbacks>().deathsToBeatGame = 2;
        else
        {
            var next = rules.AddComponent<LoadNextLevelAfterDieCallbacks>();
            next.nextLevelName = "level 2";
            next.deathsToLoadLevel = 2;
        }

        // One inactive, empty text template, shared by every TextSpawner in the level.
        var floatingText = Text("text", "");
        // The booster is what a dangerous electron leaves where it dies. Its trigger sphere is
        // three times as wide as an electron's.
        var booster = Template<PlayerBooster>("booster").gameObject;
        Sphere(booster, 1.5f);
        booster.AddComponent<SelfDestructor>();
        // Team 1 with a 3-second lifespan; the player's shots are team 0 and last 2 seconds. Both
        // dangerous electrons fire copies of this same template.
        var enemyShot = Shot(1, 3);
        Electron(new Vector3(-5, 3.5f, 0), new Vector3(-6, 4, 0), rules, booster, enemyShot, floatingText);
        Electron(new Vector3(6, 4.5f, 0), new Vector3(7, 5.5f, 0), rules, booster, enemyShot, floatingText);
        // Centred at y -2.5 with radius 0.5, it rests on the lower platform's top at y -3, in the
        // player's path after the ledge.
        var electron = Place("electron", new Vector3(14, -2.5f, 0), null);
        Sphere(electron, 0.5f);
        electron.AddComponent<Electron>();
        Spawner(electron, floatingText, 1);

        Player(floatingText);
    }

    /// <summary>
    /// The hitbox template's localOffset and the CharacterController's center are both one unit up,
    /// so the body and the hitbox line up.
    /// </summary>
    static void Player(GameObject floatingText)
    {
        var player = Place("player", Vector3.zero, null);
        var model = Model(player);
        var hitbox = Template<PlayerHitbox>("hitbox");
        hitbox.localOffset = new Vector3(0, 1, 0);
        Sphere(hitbox.gameObject, 0.5f);

        var controller = player.AddComponent<PlayerController>();
        controller.playerModel = model;
        controller.hitbox = hitbox.gameObject;
        controller.hitboxParentTransform = player.transform;
        // Floating texts appear 2.5 units above the player's origin, as the recovery test checks.
        Spawner(player, floatingText, 2.5f);
        player.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
        var animations = player.AddComponent<PlayerAnimations>();
        animations.playerModel = model;
        // These clip names are what the tests read back from the model's Animation.
        animations.runAnimName = "run";
        animations.idleAnimName = "idle";
        animations.jumpChargeAnimName = "charge";
        animations.jumpAnimName = "jump";
        var face = player.AddComponent<PlayerFaceTextures>();
        face.faceMaterial = new Material();
        // Each face is a texture named for it; the tests compare faceMaterial.mainTexture.name
        // with these names.
        face.defaultFace = Art("face");
        face.joyFace = Art("joy face");
        face.painFace = Art("pain face");
        face.deadFace = Art("dead face");
        // CharColors colours the model child, whose material the tests compare with the damage,
        // dead and default colours.
        player.AddComponent<CharColors>().charObjects = new[] { model };
        var weapon = player.AddComponent<PlayerWeapon>();
        // Place sets the world position first. With the player at the origin, that position is
        // also the offset from the player it follows.
        weapon.firingTransform = Place("firing point", new Vector3(0.5f, 1, 0), player.transform).transform;
        weapon.mainProjectile = Shot(0, 2);
        var dot = Template<Renderer>("dot").gameObject;
        dot.AddComponent<FadeMaterialAndDie>();
        dot.AddComponent<TransparencyDrawOrder>();
        player.AddComponent<DottedTrail>().trailDotObject = dot;

        var hud = player.AddComponent<PlayerHUD>();
        // The HUD's textures show on screen by name, as "[health]", "[full pip]" and "[empty
        // pip]".
        hud.healthLabelGraphic = Art("health");
        hud.fullHealthPipGraphic = Art("full pip");
        hud.emptyHealthPipGraphic = Art("empty pip");
        player.AddComponent<PlayerJumpDisplay>();
        player.AddComponent<PauseScreen>();
        var cursor = player.AddComponent<Cursor>();
        // Every public Texture field of Cursor gets a texture named after that field, so whichever
        // one the cursor draws shows on screen under the field's name.
        foreach (var field in typeof(Cursor).GetFields().Where(f => f.FieldType == typeof(Texture))) field.SetValue(cursor, Art(field.Name));
        var multiplier = player.AddComponent<PlayerMultiplierDisplay>();
        multiplier.multiplierObject = Text("multiplier", "");
        // The combo-broken text already carries its words; the multiplier text starts empty.
        multiplier.comboBrokenObject = Text("combo broken", "combo broken");
        // The pause menu's music toggle mutes this source.
        player.AddComponent<AudioSource>();

        // As a child of the player, 10 units back on z and one unit up, the camera follows the
        // player.
        Place("camera", new Vector3(0, 1, -10), player.transform).AddComponent<Camera>();
    }

    /// <summary>
    /// Dangerous electrons share the booster, shot and text templates and the rules object. Each
    /// one gets its own model, wander points and firing points.
    /// </summary>
    static void Electron(Vector3 at, Vector3 wanderTo, GameObject rules, GameObject booster, GameObject shot, GameObject floatingText)
    {
        var electron = Place("dangerous electron", at, null);
        Sphere(electron, 0.5f);
        var model = Model(electron);
        var dangerous = electron.AddComponent<DangerousElectron>();
        // The wander points are left unparented, so they stay fixed in the world while the
        // electron moves between its start and wanderTo.
        dangerous.wanderPoints = new[] { Place("wander point", at, null).transform, Place("wander point", wanderTo, null).transform };
        dangerous.deathSpawnObject = booster;
        Spawner(electron, floatingText, 1);
        electron.AddComponent<CharColors>().charObjects = new[] { model };
        var animations = electron.AddComponent<ElectronAnimations>();
        animations.electronModel = model;
        animations.idleAnimName = "idle";
        animations.fireAnimName = "fire";
        var weapon = electron.AddComponent<EnemyWeapon>();
        weapon.projectileObject = shot;
        // Three firing points: two to the right, above and below centre, and one to the left. Each
        // is placed at the start position plus its offset and then parented, so a volley holds
        // three shots.
        weapon.firingPoints = new[] { new Vector3(0.5f, 0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0, 0) }
            .Select(offset => Place("firing point", at + offset, electron.transform).transform).ToArray();
        // Each death is reported to the rules object, which counts it toward loading the next
        // level or winning.
        electron.AddComponent<DieCallbackSender>().dieCallbackObject = rules;
    }

    /// <summary>
    /// Returns an inactive template: a small spinning trigger sphere with a rigidbody, destroyed
    /// after its lifespan, whose hit effect fades in half a second.
    /// </summary>
    static GameObject Shot(int team, float lifespan)
    {
        var shot = Template<Projectile>("shot");
        shot.team = team;
        shot.hitEffects = Template<Renderer>("hit").gameObject;
        shot.hitEffects.AddComponent<FadeMaterialAndDie>().lifespanInSeconds = 0.5f;
        shot.gameObject.AddComponent<Rigidbody>();
        Sphere(shot.gameObject, 0.2f);
        shot.gameObject.AddComponent<Spinner>();
        shot.gameObject.AddComponent<SelfDestructor>().lifespanInSeconds = lifespan;
        return shot.gameObject;
    }

    static void Spawner(GameObject owner, GameObject floatingText, float yOffset)
    {
        var spawner = owner.AddComponent<TextSpawner>();
        spawner.textMeshObject = floatingText;
        spawner.yOffset = yOffset;
    }

    static GameObject Text(string name, string text)
    {
        var template = Template<TextMesh>(name);
        template.text = text;
        template.gameObject.AddComponent<Renderer>();
        template.gameObject.AddComponent<NeverRotate>();
        template.gameObject.AddComponent<FadeMaterialAndDie>();
        return template.gameObject;
    }

    /// <summary>
    /// The model is a child named after its owner, such as "player model" or "dangerous electron
    /// model", which is how the tests find it; its material starts blue.
    /// </summary>
    static GameObject Model(GameObject owner)
    {
        var model = Place(owner.name + " model", owner.transform.position, owner.transform);
        model.AddComponent<Renderer>().material.color = new Color(0, 0, 1);
        model.AddComponent<Animation>();
        return model;
    }

    /// <summary>
    /// The object is deactivated before the component is added, so the template stays out of play.
    /// The tests' Live list skips it too, since that list keeps only activeSelf objects.
    /// </summary>
    static T Template<T>(string name) where T : Component, new()
    {
        var template = new GameObject(name);
        template.SetActive(false);
        return template.AddComponent<T>();
    }

    /// <summary>
    /// Position is set before the parent, so the given position is in world coordinates.
    /// </summary>
    static GameObject Place(string name, Vector3 position, Transform parent)
    {
        var placed = new GameObject(name);
        placed.transform.position = position;
        placed.transform.parent = parent;
        return placed;
    }

    /// <summary>
    /// center is the box's world position, and size is its full extent on each axis.
    /// </summary>
    static BoxCollider Box(string name, Vector3 center, Vector3 size)
    {
        var box = Place(name, center, null).AddComponent<BoxCollider>();
        box.size = size;
        return box;
    }

    /// <summary>
    /// Always a trigger, so contacts are reported and nothing is blocked.
    /// </summary>
    static void Sphere(GameObject owner, float radius)
    {
        var sphere = owner.AddComponent<SphereCollider>();
        sphere.radius = radius;
        sphere.isTrigger = true;
    }

    /// <summary>
    /// A blank 32×32 texture that carries only its name, which is what the screen shows.
    /// </summary>
    static Texture Art(string name) => new Texture(name, 32, 32);
}
