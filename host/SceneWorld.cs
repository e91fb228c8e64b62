/*
 * Builds a game scene's world entirely in code, with BuildWorld as the single entry point. It
 * creates the prefabs first through EngineHost.Asset, then the scene objects through Kit.Make,
 * filling each component's fields with fixed tuning values. SceneContext is the shared state: it
 * brings in the chosen planet and carries the rocket and main camera back out. BuildRocket must
 * run before BuildEffects, which reads ctx.Rocket and looks up its "Thrusters" child. Environment,
 * destination planet and audio each come from their own helper.
 */
using UnityEngine;

/// <summary>
/// The world of a game scene: managers, the rocket with its stage prefabs, effects, tower, camera,
/// environment and the destination planet, with the values an editor scene would hold. Creation
/// order is Awake order: GameManager (sets CurrentPlanet), RocketCustomization, Rocket, the rest.
/// </summary>
static partial class Scenes
{
    /// <summary>
    /// Layer index registered as "Mars" in BuildWorld and put on the destination surface in
    /// BuildPlanet; both read this constant, so the two stay matched when it changes.
    /// </summary>
    const int MarsLayer = 8;

    static void BuildWorld(SceneContext ctx)
    {
        // Registered before BuildPlanet runs, so the layer is named by the time the surface is put
        // on it.
        LayerMask.AddLayer(MarsLayer, "Mars");
        // Only Earth counts as Earth here; any other planet takes the Mars price table and the
        // Mars leaderboard.
        bool earth = ctx.Planet == Planet.Type.Earth;

        // Prefabs first: they get no messages, and Rocket.Awake instantiates them.
        var trail = TrailPrefab("BlownOutTrail");
        var perfect = Kit.Material("Perfect", Color.green);
        // One stage fewer than the price table: the menu reads the next piece's price even for a
        // full rocket (MainPage.CheckFinances), so the table holds one entry past the last stage.
        int stages = (earth ? Constants.PiecePricesEarth.Length : Constants.PiecePricesMars.Length) - 1;
        // The three sizes grow together: heights 1.5, 2 and 2.5 with widths 1, 1.2 and 1.4. All
        // share one perfect material and one trail prefab.
        var small = EnginePrefab("EngineSmall", 1.5f, 1f, perfect, trail);
        var middle = EnginePrefab("EngineMiddle", 2f, 1.2f, perfect, trail);
        var big = EnginePrefab("EngineFirstStage", 2.5f, 1.4f, perfect, trail);
        // Setup index i is the i-th stage from the top, so a tall rocket stands on the big ones.
        var setup = new Engine[stages];
        // Example with stages = 12: indices 0 to 4 get the small engine, 5 to 9 the middle one, 10
        // and 11 the big one. Each price table needs at least one entry, because a length of -1
        // makes the array allocation throw.
        for (int i = 0; i < stages; i++) setup[i] = (i < 5 ? small : i < 10 ? middle : big).GetComponent<Engine>();
        // The top gets the same blown-out trail prefab as the stages.
        var top = EngineTopPrefab(trail);

        var gm = Kit.Make<GameManager>("GameManager");
        // Same Earth test as the price table: any non-Earth planet posts to the Mars highscore.
        gm.m_leaderboardID = earth ? LeaderboardID.ID.HighscoreEarth : LeaderboardID.ID.HighscoreMars;

        // The returned component is not kept here. The object stays in the scene, and its Awake
        // runs before the rocket's because it is created first.
        BuildCustomization();
        // Stored in the context so that BuildEffects can reach the rocket's Thrusters child
        // afterwards.
        ctx.Rocket = BuildRocket(setup, top);

        Kit.Make<InputManager>("InputManager");
        Kit.Make<SwipeInput>("SwipeInput");
        Kit.Make<ResourceManager>("ResourceManager");
        Kit.Make<AchievementManager>("AchievementManager");
        Kit.Make<TimeManager>("TimeManager");
        Kit.Make<InitializerIngame>("InitializerIngame");

        ctx.MainCamera = Kit.Make<Camera>("Main Camera");
        ctx.MainCamera.tag = "MainCamera";
        ctx.MainCamera.transform.position = new Vector3(0, 6, -20);
        // Damping is higher on y and rotation (3) than on x and z (2).
        var follow = ctx.MainCamera.gameObject.AddComponent<CameraFollow>();
        follow.m_moveDampingX = 2f;
        follow.m_moveDampingY = 3f;
        follow.m_moveDampingZ = 2f;
        follow.m_rotateDamping = 3f;
        // Arguments are look y, move y, move z and z per stage. The flying settings raise the look
        // height from 2 to 4 and lower the move height from 3 to 2. In both states Mars sits 2
        // units further back than Earth.
        follow.m_earthAdjust = Adjust(2, 3, -14, 1.5f);
        follow.m_marsAdjust = Adjust(2, 3, -16, 1.5f);
        follow.m_earthFlyingAdjust = Adjust(4, 2, -16, 1.5f);
        follow.m_marsFlyingAdjust = Adjust(4, 2, -18, 1.5f);

        // Must follow BuildRocket, because BuildEffects dereferences ctx.Rocket.
        BuildEffects(ctx);
        BuildTower();
        BuildEnvironment();
        BuildPlanet(ctx.Planet);
        BuildAudio();

        var share = Kit.Make<SharePlatform>("SharePlatform");
        // Parented under SharePlatform, so it is created after that object exists.
        share.m_screenshotCamera = Kit.Make<Camera>("ScreenshotCamera", share.transform);

        // ExplosionFlash fades a UI Image, so it is a full-screen image of its own.
        var flash = Kit.Image("ExplosionFlash", null);
        // White at 80 % opacity, so the scene still shows through at full flash.
        flash.color = new Color(1, 1, 1, 0.8f);
        // Starts disabled so the full-screen image does not cover the scene from the first frame.
        flash.enabled = false;
        flash.gameObject.AddComponent<ExplosionFlash>().m_flashTime = 0.6f;
    }

    /// <summary>
    /// Maps four positional numbers onto the named fields, keeping the four camera settings in
    /// BuildWorld on one line each.
    /// </summary>
    static CameraFollow.PlanetAdjustments Adjust(float lookY, float moveY, float moveZ, float zPerStage)
    {
        return new CameraFollow.PlanetAdjustments { LookYOffset = lookY, MoveYOffset = moveY, MoveZOffset = moveZ, MoveZMultiplier = zPerStage };
    }

    static RocketCustomization BuildCustomization()
    {
        var custom = Kit.Make<RocketCustomization>("RocketCustomization");
        // Default is index 0 and the first of four entries. Only Monkey passes its own launch
        // clip; the other three pass null.
        custom.Items = new[]
        {
            Item(custom.transform, "Default", Color.white, new[] { Color.white, new Color(0.85f, 0.85f, 0.85f), Color.red }, "NEW RECORD!", "KABOOM!", null),
            Item(custom.transform, "Monkey", new Color(0.6f, 0.4f, 0.2f), new[] { Color.yellow, new Color(0.6f, 0.4f, 0.2f) }, "BANANA RECORD!", "MONKEY DOWN!", Kit.Sound("monkeyLaunch", 1f)),
            Item(custom.transform, "Shuttle", Color.black, new[] { Color.white, Color.black, new Color(1f, 0.5f, 0f) }, "ORBITAL RECORD!", "HOUSTON, WE HAD A PROBLEM", null),
            Item(custom.transform, "Retro", Color.red, new[] { Color.red, Color.white }, "RETRO RECORD!", "RETRO KABOOM!", null),
        };
        return custom;
    }

    static CustomizationItem Item(Transform parent, string name, Color attach, Color[] colors, string record, string explode, AudioClip launch)
    {
        var item = Kit.Make<CustomizationItem>(name, parent);
        item.Name = name;
        // The capsule is a cone 1.5 tall raised by 0.75, half its height, so its base sits on the
        // model's origin.
        item.TopModel = EngineHost.Asset(() =>
        {
            var model = Kit.Obj("Capsule" + name);
            Kit.Mesh("Cone", model.transform, new Vector3(0, 0.75f, 0), new Vector3(0.9f, 1.5f, 0.9f));
            return model;
        });
        item.EngineColors = colors;
        item.AttachColor = attach;
        // Every item gets a white material of its own, named "Rocket" plus the item name.
        item.Material = Kit.Material("Rocket" + name, Color.white);
        item.Sprite = Kit.Sprite("Icon" + name);
        item.IconScaleFactor = 1f;
        item.CustomLaunchAudio = launch;
        item.NewHighscoreText = record;
        item.ExplodeText = explode;
        return item;
    }

    /// <summary>
    /// Called once in BuildWorld, and that single trail prefab is handed to every engine size and
    /// to the top.
    /// </summary>
    static GameObject TrailPrefab(string name)
    {
        return EngineHost.Asset(() =>
        {
            var root = Kit.Obj(name);
            root.AddComponent<TrailRenderer>();
            Kit.Particles("Smoke", root.transform, 2f, true);
            return root;
        });
    }

    /// <summary>A stage: its pivot at the bottom, a scaleable whose local z points up with its pivot
    /// at the top, so the stage burns away from the bottom; the body is height tall on y.</summary>
    static GameObject EnginePrefab(string name, float height, float width, Material perfect, GameObject trail)
    {
        // Trace for height 2: the scaleable sits at y = 2, and the body's centre at local z = -1
        // lands at root y = 1. The body therefore spans root y 0 to 2, and shrinking the scaleable
        // pulls it toward the top.
        return EngineHost.Asset(() =>
        {
            var root = Kit.Obj(name);
            var engine = root.AddComponent<Engine>();
            Kit.Anim(root, Kit.Clip("EngineIdle", 1f, WrapMode.Loop));
            var scaleable = Kit.Obj("Scaleable", root.transform).transform;
            scaleable.localPosition = new Vector3(0, height, 0);
            scaleable.localRotation = Quaternion.Euler(-90, 0, 0);
            engine.m_scaleable = scaleable;
            engine.m_scaleRenderer = Kit.Mesh("Body", scaleable, new Vector3(0, 0, -height / 2), new Vector3(width, height, width));
            // The attach ring sits 0.1 below the stage top at 90 % of the body width.
            engine.m_attachPiece = Kit.Mesh("Attach", root.transform, new Vector3(0, height - 0.1f, 0), new Vector3(width * 0.9f, 0.2f, width * 0.9f)).gameObject;
            // The fins are 1.6 times the body width and carry ExcludeFromMeshRenderers.
            Kit.Mesh("Fins", root.transform, new Vector3(0, 0.3f, 0), new Vector3(width * 1.6f, 0.6f, 0.1f)).gameObject.AddComponent<ExcludeFromMeshRenderers>();
            // An empty array rather than null, so code that loops over the panels gets zero
            // passes.
            engine.m_panelPieces = new GameObject[0];
            engine.m_perfectMaterial = perfect;
            engine.m_blownOutTrailPrefab = trail;
            engine.m_boost = 100f;
            return root;
        });
    }

    /// <summary>
    /// Returns the EngineTop component of the asset rather than its GameObject, because
    /// Rocket.EngineTopPrefab is typed as EngineTop.
    /// </summary>
    static EngineTop EngineTopPrefab(GameObject trail)
    {
        return EngineHost.Asset(() =>
        {
            var root = Kit.Obj("EngineTop");
            var top = root.AddComponent<EngineTop>();
            Kit.Anim(root, Kit.Clip("TopIdle", 1f, WrapMode.Loop));
            Kit.Mesh("Collar", root.transform, new Vector3(0, 0.15f, 0), new Vector3(1f, 0.3f, 1f));
            // The collar is 0.3 tall with its centre at 0.15, so the model parent at 0.3 sits
            // exactly on the collar's top face.
            top.m_topModelParent = Kit.Obj("TopModel", root.transform).transform;
            top.m_topModelParent.localPosition = new Vector3(0, 0.3f, 0);
            top.m_blownOutTrailPrefab = trail;
            return root;
        }).GetComponent<EngineTop>();
    }

    static Rocket BuildRocket(Engine[] setup, EngineTop top)
    {
        var rocket = Kit.Make<Rocket>("Rocket");
        // Rocket thrusts along transform.forward: pitched so forward is world up.
        rocket.transform.rotation = Quaternion.Euler(-90, 0, 0);
        var rb = rocket.gameObject.AddComponent<Rigidbody>();
        rb.mass = 1f;
        // Drag of 0.5 on a mass of 1 gives some slowing between boosts, with no gravity during the
        // flight.
        rb.drag = 0.5f;
        // Gravity only after the last stage (Rocket.GameOver turns it on); nothing holds it up before.
        rb.useGravity = false;
        rocket.gameObject.AddComponent<UserInput>();

        rocket.EngineSetup = setup;
        rocket.EngineTopPrefab = top;
        // Ignition lifts the rocket gently; each tap adds its stage's boost (100 x BoostCurve) on top.
        rocket.IgnitionVariables = new IgnitionVariables { ThrustCurve = Kit.Curve(0, 0, 1, 1), ThrustMax = 300f, ThrustTime = 2f };
        // BoostPerPiece of 150 is separate from each engine's m_boost of 100.
        rocket.FlyingVariables = new FlyingVariables { BoostTime = 0.5f, BoostPerPiece = 150f };
        // A stage burns 2.5 s; Scale = 1 - ScaleCurve, below 0.1 from 80 % of the burn (the perfect window).
        rocket.ScaleTimeCurve = Kit.Curve(0, 2.5f, 1, 2.5f);
        rocket.ScaleCurve = Kit.Curve(0, 0, 0.8f, 0.9f, 1, 1);
        // Reading the curve pairs as time and value, a stage's 100 boost yields 20 at the curve
        // start and 100 at its end. The slow curve yields 10 to 60.
        rocket.BoostCurve = Kit.Curve(0, 0.2f, 1, 1);
        rocket.BoostCurveSlow = Kit.Curve(0, 0.1f, 1, 0.6f);

        var trigger = Kit.Obj("PeopleTrigger", rocket.transform);
        // Set after parenting, so this is a world position rather than one relative to the rocket.
        trigger.transform.position = new Vector3(0, 20, 0);
        var box = trigger.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(1.5f, 40f, 1.5f);
        trigger.AddComponent<DeletePeople>();

        // The name "Thrusters" is looked up by BuildEffects through transform.Find. Renaming it
        // here leaves m_thrusterParent null.
        Kit.Make<KeepRotation>("Thrusters", rocket.transform);
        return rocket;
    }

    static void BuildEffects(SceneContext ctx)
    {
        var fx = Kit.Make<RocketEffects>("RocketEffects");
        var t = fx.transform;

        // Every flame particle system and the dead-people particles hang under this one transform.
        var flame = Kit.Obj("Flame", t).transform;
        fx.FlameEffectVariables = new FlameEffectVariables
        {
            FlameParent = flame,
            ParticleBasicFlame = Kit.Particles("BasicFlame", flame, 1f, true),
            ParticleCountdownSmoke = Kit.Particles("CountdownSmoke", flame, 1f, true),
            ParticlePerfect1 = Kit.Particles("Perfect1", flame, 0.5f),
            ParticlePerfect2 = Kit.Particles("Perfect2", flame, 0.75f),
            ParticlePerfect3 = Kit.Particles("Perfect3", flame, 1f),
        };
        fx.m_peopleParticles = Kit.Particles("DeadPeople", flame, 2f);

        var trails = Kit.Obj("Trail", t).transform;
        fx.TrailEffectVariables = new TrailEffectVariables
        {
            TrailParent = trails,
            Trails = new[] { Kit.Make<TrailRenderer>("TrailLeft", trails), Kit.Make<TrailRenderer>("TrailRight", trails) },
            TrailGlow = Kit.Mesh("TrailGlow", trails, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f)).gameObject,
        };

        fx.m_iceParticleParent = Kit.Obj("Ice", t).transform;
        fx.m_iceParticles = Kit.Particles("IceParticles", fx.m_iceParticleParent, 1f, true);
        fx.m_constructParticleParent = Kit.Obj("Construct", t).transform;
        fx.m_constructParticle = Kit.Particles("ConstructParticle", fx.m_constructParticleParent, 1f);
        // Depends on BuildRocket having filled ctx.Rocket and named the child "Thrusters".
        fx.m_thrusterParent = ctx.Rocket.transform.Find("Thrusters");
        fx.m_peopleDeadClips = new[] { Kit.Sound("scream01", 1f), Kit.Sound("scream02", 1f) };

        // The rocket explosion runs 1.5 against 1 for the plain one. The same length goes to both
        // its particle system and its smoke.
        fx.m_explosionPrefab = ExplosionPrefab("Explosion", 1f);
        fx.m_rocketExplosionPrefab = ExplosionPrefab("RocketExplosion", 1.5f);
        fx.m_rocketPiecePrefab = EngineHost.Asset(() =>
        {
            var piece = Kit.Obj("RocketPiece");
            piece.AddComponent<Rigidbody>();
            Kit.Mesh("Piece", piece.transform, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f));
            // Each blown-off piece carries its own physics body and its own trail, whose transform
            // is handed to BlownOutRocketPiece.
            piece.AddComponent<BlownOutRocketPiece>().m_trailParent = Kit.Make<TrailRenderer>("Trail", piece.transform).transform;
            return piece;
        });
        fx.m_parachutePrefab = ParachutePrefab();
        fx.m_tutorialPrefab = EngineHost.Asset(() =>
        {
            var tut = Kit.Obj("TapTutorial");
            tut.AddComponent<LookAtMainCamera>();
            tut.AddComponent<TextMesh>().text = "TAP!";
            return tut;
        });
    }

    /// <summary>
    /// The root particle system is set to a single non-looping run of the given duration.
    /// DestroyParticleAfterFinish sits beside it on the same object.
    /// </summary>
    static GameObject ExplosionPrefab(string name, float duration)
    {
        return EngineHost.Asset(() =>
        {
            var root = Kit.Obj(name);
            root.AddComponent<ExplosionEffect>();
            var ps = root.AddComponent<ParticleSystem>();
            ps.duration = duration;
            ps.loop = false;
            root.AddComponent<DestroyParticleAfterFinish>();
            Kit.Particles("Smoke", root.transform, duration);
            return root;
        });
    }

    static GameObject ParachutePrefab()
    {
        // The shadow asset is built here, outside the parachute lambda, and passed in as
        // m_shadowPrefab.
        var shadow = EngineHost.Asset(() => Kit.Mesh("ParachuteShadow", null, Vector3.zero, new Vector3(2, 0.01f, 2)).gameObject);
        return EngineHost.Asset(() =>
        {
            var root = Kit.Obj("Parachute");
            var chute = root.AddComponent<Parachute>();
            var rb = root.AddComponent<Rigidbody>();
            // With m_floatForce 8.5 against g it sinks at about 5 units a second.
            rb.mass = 1f;
            rb.drag = 0.25f;
            root.AddComponent<AudioSource>().clip = Kit.Sound("parachuteWind", 2f);
            chute.m_animator = Kit.Anim(root, Kit.Clip("ParachuteLand", 1f));
            // The rotation curve goes from -1 at the start to 1 at the middle and back to -1 at
            // the end. It is scaled by 8 and stretched over 3.
            chute.m_rotateCurve = Kit.Curve(0, -1, 0.5f, 1, 1, -1);
            chute.m_rotateMultiplier = 8f;
            chute.m_rotateTime = 3f;
            Kit.Mesh("Canopy", root.transform, new Vector3(0, 3, 0), new Vector3(3, 1, 3));
            chute.m_enginePos = Kit.Obj("EnginePos", root.transform).transform;
            chute.m_floatForce = 8.5f;
            chute.m_shadowPrefab = shadow;
            chute.m_landParticle = Kit.Particles("LandDust", root.transform, 1f);
            // This distance is compared against in BuildPlanet, where the surface top is set 15
            // above the planet's centre.
            chute.m_distanceToPlanetForLanding = 66f;
            return root;
        });
    }

    static void BuildTower()
    {
        // One person asset is shared by both bridges. It is tagged "People", so that tag must
        // exist in the project.
        var person = EngineHost.Asset(() =>
        {
            var p = Kit.Obj("Person");
            p.tag = "People";
            p.AddComponent<PeoplePerson>();
            p.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.6f, 0.3f);
            Kit.Mesh("Body", p.transform, Vector3.zero, new Vector3(0.3f, 0.6f, 0.3f));
            return p;
        });
        var tower = Kit.Make<RocketTower>("RocketTower");
        // The tower stands 4 units to the left of the rocket's origin.
        tower.transform.position = new Vector3(-4, 0, 0);
        tower.m_animator = Kit.Anim(tower.gameObject, Kit.Clip("TowerOpen", 1.5f));
        Kit.Mesh("Mast", tower.transform, new Vector3(0, 3, 0), new Vector3(1, 6, 1));
        tower.m_earthScaleMultiplier = 0.2f;
        tower.m_marsScaleMultiplier = 0.2f;
        tower.m_bridges = new Bridge[2];
        for (int i = 0; i < 2; i++)
        {
            var bridge = Kit.Make<Bridge>("Bridge" + (i + 1), tower.transform);
            // Bridge 1 is at local y 1.5 and bridge 2 at 4.0, 2.5 apart on the 6-unit mast.
            bridge.transform.localPosition = new Vector3(0.5f, 1.5f + 2.5f * i, 0);
            bridge.m_animation = Kit.Anim(bridge.gameObject, Kit.Clip("BridgeRaise", 1f));
            // The deck is 2 wide and centred at x = 1, so it spans local x 0 to 2. The measure
            // point below sits on its far end.
            Kit.Mesh("Deck", bridge.transform, new Vector3(1, 0, 0), new Vector3(2, 0.1f, 1));
            // The bridge grows until this end point reaches the rocket (x = -0.15).
            bridge.m_measurePoint = Kit.Obj("MeasurePoint", bridge.transform).transform;
            bridge.m_measurePoint.localPosition = new Vector3(2, 0, 0);
            bridge.m_peopleSpawnerPos = Kit.Obj("PeopleSpawn", bridge.transform).transform;
            // People spawn near the tower end of the deck, 0.4 above it.
            bridge.m_peopleSpawnerPos.localPosition = new Vector3(0.2f, 0.4f, 0);
            bridge.m_peoplePrefab = person;
            tower.m_bridges[i] = bridge;
        }
    }

    static void BuildEnvironment()
    {
        var ground = Kit.Obj("Ground");
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.transform.localScale = new Vector3(1000, 1, 1000);
        // With the default unit collider scaled by 1000 x 1 x 1000 and centred at y = -0.5, the
        // ground's top face lies at y = 0.
        ground.AddComponent<BoxCollider>();

        var env = Kit.Make<EnvironmentManager>("EnvironmentManager");
        env.m_light = Kit.Obj("Sun", env.transform).transform;
        env.m_light.eulerAngles = new Vector3(50, -30, 0);
        env.m_environments = new GameObject[3];
        // The index order here is day, dusk, night, and each gets the same hills mesh 60 ahead.
        string[] names = { "EnvironmentDay", "EnvironmentDusk", "EnvironmentNight" };
        for (int i = 0; i < 3; i++)
        {
            env.m_environments[i] = Kit.Obj(names[i], env.transform);
            Kit.Mesh("Hills", env.m_environments[i].transform, new Vector3(0, 2, 60), new Vector3(200, 4, 20));
        }

        // The second argument is the position and the third is m_heightMultiplier: 0.25 for the
        // Moon and 0.4 for Saturn.
        ExtraPlanetAt("Moon", new Vector3(-60, 150, 200), 0.25f);
        ExtraPlanetAt("Saturn", new Vector3(80, 400, 300), 0.4f);

        var marker = Kit.Make<HighscoreMarker>("HighscoreMarker");
        // The marker starts 100 units to the left with a speed of 8.
        marker.transform.position = new Vector3(-100, 0, 10);
        marker.m_speed = 8f;
        marker.m_trail = Kit.Make<TrailRenderer>("Trail", marker.transform);
    }

    static void ExtraPlanetAt(string name, Vector3 position, float heightMultiplier)
    {
        var planet = Kit.Make<ExtraPlanet>(name);
        planet.transform.position = position;
        planet.m_heightMultiplier = heightMultiplier;
        Kit.Mesh("Globe", planet.transform, Vector3.zero, new Vector3(20, 20, 20));
    }

    /// <summary>The destination planet (Mars from Earth, Europa from Mars): a box surface on the
    /// "Mars" layer that colonists stand on, the node the capsule flies to and the camera's node.</summary>
    static void BuildPlanet(Planet.Type origin)
    {
        // The colonist's body is raised 0.3, half its 0.6 height, so it stands on its origin. The
        // speech bubble floats 1.5 above it and faces the main camera.
        var person = EngineHost.Asset(() =>
        {
            var p = Kit.Obj("Colonist");
            var colonist = p.AddComponent<PeopleOnPlanet>();
            Kit.Mesh("Body", p.transform, new Vector3(0, 0.3f, 0), new Vector3(0.3f, 0.6f, 0.3f));
            var bubble = Kit.Obj("SpeechBubble", p.transform, false);
            bubble.transform.localPosition = new Vector3(0, 1.5f, 0);
            bubble.AddComponent<LookAtMainCamera>();
            colonist.m_speechBubbleClip = Kit.Clip("SpeechBubble", 3f);
            colonist.m_speechBubble = Kit.Anim(bubble, colonist.m_speechBubbleClip);
            colonist.m_text = Kit.Make<TextMesh>("Text", bubble.transform);
            return p;
        });

        // Earth leads to Mars and Mars to Europa; any other origin falls back to "Earth".
        string name = origin == Planet.Type.Earth ? "Mars" : origin == Planet.Type.Mars ? "Europa" : "Earth";
        var planet = Kit.Make<IngamePlanet>("Planet" + name);
        planet.transform.position = new Vector3(600, 3000, 0);
        // The surface top is 15 above the centre, well under the landing distance (66), so the
        // landed capsule comes to rest on it and its colonists find the ground below them.
        var surface = Kit.Mesh("Surface", planet.transform, Vector3.zero, new Vector3(60, 30, 60));
        // The surface and the layer registered in BuildWorld share the MarsLayer constant.
        surface.gameObject.layer = MarsLayer;
        surface.gameObject.AddComponent<BoxCollider>();

        planet.LandNode = Kit.Obj("LandNode", planet.transform).transform;
        // The land node is 75 above the centre, 60 above the surface top at 15.
        planet.LandNode.localPosition = new Vector3(0, 75, 0);
        planet.CameraNode = Kit.Obj("CameraNode", planet.transform).transform;
        planet.CameraNode.localPosition = new Vector3(0, 60, -120);
        // Trace: from the node at (0, 60, -120), one step along (0, -30, 120) reaches (0, 30, 0),
        // 15 above the surface top.
        planet.CameraNode.localRotation = Quaternion.LookRotation(new Vector3(0, -30, 120));
        planet.m_centerNode = Kit.Obj("CenterNode", planet.transform).transform;
        // The centre node marks the surface top (15), not the box's centre.
        planet.m_centerNode.localPosition = new Vector3(0, 15, 0);
        planet.m_maxRadiusForSpeechBubble = 30f;

        var area = Kit.Obj("PeopleArea", planet.transform);
        // At y 18 and 4 tall, the people area spans 16 to 20, just above the surface top at 15.
        area.transform.localPosition = new Vector3(0, 18, 0);
        planet.m_peopleArea = area.AddComponent<BoxCollider>();
        // The 20 x 20 area sits well inside the 60 x 60 surface.
        planet.m_peopleArea.size = new Vector3(20, 4, 20);
        planet.m_personPrefab = person;
        planet.m_planetAssets = new[]
        {
            Kit.Mesh("ColonyDome", planet.transform, new Vector3(-8, 16, 4), new Vector3(4, 2, 4)).gameObject,
            Kit.Mesh("ColonyTower", planet.transform, new Vector3(8, 17, -4), new Vector3(1, 4, 1)).gameObject,
        };
    }

    static void BuildAudio()
    {
        var audio = Kit.Make<AudioManager>("AudioManager");
        var t = audio.transform;
        // A local function that captures t, so each source becomes a child of the AudioManager.
        AudioSource Source(string name, AudioClip clip, bool loop)
        {
            var s = Kit.Make<AudioSource>(name, t);
            s.clip = clip;
            s.loop = loop;
            return s;
        }
        // Two clips in this list are also reused for sources below: thrusterFirstStage and
        // perfectHit.
        var c = new AudioClipList
        {
            countDown01 = Kit.Sound("countDown01"), countDown02 = Kit.Sound("countDown02"), countDown03 = Kit.Sound("countDown03"),
            thrusterFirstStage = Kit.Sound("thrusterFirstStage", 3f), thrusterMiddleStages = Kit.Sound("thrusterMiddleStages", 3f),
            thrusterSmallPieces = Kit.Sound("thrusterSmallPieces", 3f), changeThruster = Kit.Sound("changeThruster"),
            rocketExplosion01 = Kit.Sound("rocketExplosion01", 1.5f), rocketExplosion02 = Kit.Sound("rocketExplosion02", 1.5f),
            endFlight = Kit.Sound("endFlight", 1f), endWaitTime = Kit.Sound("endWaitTime", 0.2f),
            preParachute = Kit.Sound("preParachute", 1f), parachuteOpen = Kit.Sound("parachuteOpen", 1f),
            newHighscore = Kit.Sound("newHighscore", 2f), normalScore = Kit.Sound("normalScore", 1.5f),
            goingThroughClouds = Kit.Sound("goingThroughClouds", 2f), smallExplosion = Kit.Sound("smallExplosion"),
            perfectHit = Kit.Sound("perfectHit"), perfect01 = Kit.Sound("perfect01"), perfect02 = Kit.Sound("perfect02"), perfect03 = Kit.Sound("perfect03"),
            buttonClick = Kit.Sound("buttonClick", 0.1f), buttonGachaActivate = Kit.Sound("buttonGachaActivate"),
            gachaScrollTick = Kit.Sound("gachaScrollTick", 0.05f), stopGacha = Kit.Sound("stopGacha"), gachaWin = Kit.Sound("gachaWin", 1.5f),
            rocketConstruct = Kit.Sound("rocketConstruct"), rocketExplosionBig = Kit.Sound("rocketExplosionBig", 2f),
            spawnFirstPeople = Kit.Sound("spawnFirstPeople"), spawnPeople = Kit.Sound("spawnPeople"),
            peopleGoRocket = Kit.Sound("peopleGoRocket"), peopleAppearOnMars = Kit.Sound("peopleAppearOnMars"),
            reachMars = new[] { Kit.Sound("reachMars01", 8f), Kit.Sound("reachMars02", 8f) },
        };
        audio.Clips = c;
        // Thrust starts with the first-stage clip and loops. SFX has no clip of its own.
        audio.m_thrustSource = Source("Thrust", c.thrusterFirstStage, true);
        audio.m_sfxSource = Source("SFX", null, false);
        // The capsule-fall clip loops and is kept outside the clip list; this source is its only
        // reference here.
        audio.m_capsuleFallSource = Source("CapsuleFall", Kit.Sound("capsuleFall", 2f), true);
        audio.m_perfectSource = Source("Perfect", c.perfectHit, false);
    }
}
