// What a Unity scene would hold: every object of the level that the scripts look up or are
// handed, with the game's real scripts on them and their public fields set. It is built under one
// inactive root, so that every field is set before Awake, as Unity loads a scene.
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Level
{
    /// <summary>
    /// GroundLayer is the layer of both ground objects and, as the mask 1 &lt;&lt; 8 = 256, the
    /// layer that the rolling forms and the quarter test against. PlayerLayer goes on every form
    /// body.
    /// </summary>
    public const int GroundLayer = 8;
    public const int PlayerLayer = 9;

    /// <summary>
    /// Stays inactive while the constructor fills in fields. The last step of the constructor
    /// activates it, so a field assigned after that line would be set only after the scripts under
    /// root have woken.
    /// </summary>
    readonly GameObject root;
    public readonly SoundManager sound;
    public readonly AudioSource speaker;
    public readonly GameObject quitScreen;
    public readonly Camera camera;
    public readonly FollowPlayer follow;
    public readonly PlayerManager players;
    public readonly ProgressManager progress;
    /// <summary>
    /// This same array instance is handed to ProgressManager.trashObjects. Program also uses it to
    /// move the pieces in the intro.
    /// </summary>
    public readonly GameObject[] trash = new GameObject[4];
    public readonly GameObject bin;
    public readonly GameObject binParticles;
    public readonly GameObject ground;
    public readonly GameObject lowerGround;
    public readonly SetCameraOffset offsetZone;
    public readonly SetCameraOffset moveZone;
    public readonly TriggerArm arm;
    public readonly GameObject damagePlane;
    public readonly TriggerBearAnimation bear;
    public readonly TriggerWitchSequence witch;
    public readonly NotifyScript flyObject;
    public readonly CliffAnimation cliff;
    public readonly TriggerFinalScene ending;
    public readonly RotateTest spinner;
    public readonly RotateTest physicsSpinner;
    public readonly FollowPlayerEffect follower;
    public readonly wabbel wobble;
    public readonly wackelwackel shaker;

    /// <summary>Starts a fresh scene and builds the level in it; its scripts wake at once and start on the first frame.</summary>
    public Level()
    {
        Host.NewScene();
        root = new GameObject("Level");
        // Deactivated before the first child is made, so no component added below wakes early.
        root.SetActive(false);

        GameObject soundManager = Make("SoundManager", 0f, 0f);
        speaker = soundManager.AddComponent<AudioSource>();
        sound = soundManager.AddComponent<SoundManager>();
        foreach (FieldInfo field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            field.SetValue(sound, new AudioClip(field.Name, field.Name == "musik4" ? 3f : 2f));
        }
        sound.matsch = new[] { new AudioClip("matsch1", 0.3f), new AudioClip("matsch2", 0.3f), new AudioClip("matsch3", 0.3f) };
        // Parented to the sound manager's object rather than to root, and handed to SoundManager
        // as its SpriteRenderer.
        quitScreen = Make("QuitScreen", 0f, 0f, soundManager);
        sound.quitScreen = quitScreen.AddComponent<SpriteRenderer>();

        GameObject mainCamera = Make("Main Camera", 0f, 2f, tag: "MainCamera");
        // Make always puts z at 0, so the camera's z is set again here to -10. This keeps it in
        // front of everything else, which sits at z 0.
        mainCamera.transform.position = new Vector3(0f, 2f, -10f);
        camera = mainCamera.AddComponent<Camera>();
        follow = mainCamera.AddComponent<FollowPlayer>();
        follow.offset = new Vector3(1f, 1f, 0f);
        mainCamera.AddComponent<CamZoom>();

        damagePlane = Make("DamagePlane", 0f, 0f);
        // Red with alpha 0, so the plane is invisible until something raises its alpha. Program
        // logs this colour at the very end.
        damagePlane.AddComponent<SpriteRenderer>().color = new Color(1f, 0f, 0f, 0f);
        damagePlane.AddComponent<Animator>();

        GameObject gameManager = Make("GameManager", 0f, 0f, tag: "GameManager");
        players = gameManager.AddComponent<PlayerManager>();
        progress = gameManager.AddComponent<ProgressManager>();
        progress.particles = Make("TrashParticles", 0f, 3f);
        // The particles start switched off.
        progress.particles.SetActive(false);
        // Two TextMesh children, at y 3.5 and 3.0 below the holder at y 4. Program reads the alpha
        // of the first one.
        progress.instruction = Texts(Make("Instruction", 0f, 4f), 2);

        // While this flag is set, Make leaves objects that have no explicit parent at the top of
        // the scene instead of under root. Children given a parent, such as each form's ground
        // checks, still go under that parent.
        Host.makingPrefabs = true;
        players.playerPrefab1 = Form("Full", PlayerForm.full);
        players.playerPrefab2 = Form("ThreeQuarter", PlayerForm.threeQuarter);
        players.playerPrefab3 = Form("Half", PlayerForm.half);
        // Both force locations hang only on the half form, half a unit to each side of its centre.
        Make("LeftForceLocation", -0.5f, 0f, players.playerPrefab3);
        Make("RightForceLocation", 0.5f, 0f, players.playerPrefab3);
        players.playerPrefab4 = Quarter();
        players.playerPrefab5 = Form("Seed", PlayerForm.seed);
        GameObject melonExplosion = Make("MelonExplosion", 0f, 0f);
        melonExplosion.AddComponent<ParticleSystem>();
        melonExplosion.AddComponent<DestroyMe>().timer = 1f;
        Host.makingPrefabs = false;

        // The starting player: tagged Player but with no components.
        // PlayerManager.changePlayerForm finds it by tag on its first call.
        Make("Melon", 0f, 1f, tag: "Player");
        for (int i = 0; i < trash.Length; i++)
        {
            // The pieces are spread along x = -0.9 + 0.6·i, so at -0.9, -0.3, 0.3 and 0.9, all at
            // y 6.
            trash[i] = Make("Trash" + (i + 1), -0.9f + 0.6f * i, 6f, tag: "Trash");
            // Kinematic bodies ignore gravity, so the pieces stay where they are put until a
            // script or Program moves them.
            trash[i].AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            trash[i].AddComponent<RandomStart>().randomizeStart = true;
            trash[i].AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        }
        progress.trashObjects = trash;
        bin = Make("TrashCan", 0f, 1f, tag: "TrashCan");
        bin.AddComponent<Animator>();
        bin.AddComponent<TrashControl>();
        bin.AddComponent<CheckWhatsInside>();
        binParticles = Make("BinParticles", 0f, 1.5f, bin);
        binParticles.AddComponent<ParticleSystem>();

        // The box is 220 wide and 10 high, centred at (90, -5), so it spans x -20..200 with its
        // top at y 0. That is why a ball of radius 0.5 lands at y 0.5.
        ground = Ground("Ground", 90f, -5f);
        // Spans x 10..230 with its top at y -20. Program lands the seed at y -19.5 on it.
        lowerGround = Ground("LowerGround", 120f, -25f);

        offsetZone = Make("CameraZone", 6f, 1f).AddComponent<SetCameraOffset>();
        offsetZone.newOffset = new Vector3(1.5f, 1f, 0f);
        // One chained assignment switches on the right, up and down barriers and the zoom change
        // together.
        offsetZone.setRightBarrier = offsetZone.setUpBarrier = offsetZone.setDownBarrier = offsetZone.changeCameraZoom = true;
        // Program rolls to x 13 and then logs the camera "at the camera's right barrier".
        // FollowPlayer clamps its x to rightBarrier.
        offsetZone.rightBarrier = 14f;
        offsetZone.upBarrier = 4f;
        offsetZone.downBarrier = 1f;
        offsetZone.targetZoom = 4f;
        moveZone = Make("CameraMoveZone", 32f, 1f).AddComponent<SetCameraOffset>();
        // This zone moves the camera to a location and leaves the offset alone.
        moveZone.moveCameraToLocation = moveZone.dontSetOffset = true;
        moveZone.targetPosition = Make("WitchView", 40f, 3f, moveZone.gameObject).transform;
        // Reset to z -10 after Make, so that the camera view it marks sits at the camera's depth.
        moveZone.targetPosition.position = new Vector3(40f, 3f, -10f);
        moveZone.camMoveTime = 2f;
        moveZone.targetZoom = 6f;

        GameObject armObject = Make("Arm", 16f, 1f);
        armObject.AddComponent<Animator>();
        armObject.AddComponent<BoxCollider2D>();
        // The arm object gets two separate BoxCollider2D components.
        armObject.AddComponent<BoxCollider2D>();
        arm = armObject.AddComponent<TriggerArm>();
        arm.flashRedScreen = damagePlane;
        arm.slicedOffPart = Make("SlicedOffPart", 16f, 2f, armObject);
        arm.bowl = Make("Bowl", 17f, 0.5f, armObject);
        arm.bowl.AddComponent<Animator>();
        GameObject parts = Make("MelonParts", 16f, 2f, armObject);
        // Three parts at x 15.9, 16.2 and 16.5 (15.6 + 0.3·i for i = 1..3), grouped under
        // MelonParts.
        arm.melonParts = Enumerable.Range(1, 3).Select(i => Make("MelonPart" + i, 15.6f + 0.3f * i, 2f, parts).AddComponent<melonpartFalldown>()).ToArray();
        foreach (melonpartFalldown part in arm.melonParts)
        {
            // Each part is given y = -1.5. Program logs the parts' heights after the slice.
            part.y = -1.5f;
        }
        arm.sprechblase = Make("Sprechblase", 16f, 3f, armObject);
        arm.messer = Make("Messer", 16f, 2.5f, armObject);
        arm.messerAfterCut = Make("MesserAfterCut", 16f, 2.5f, armObject);
        // Inactive until something switches it on.
        arm.messerAfterCut.SetActive(false);
        arm.mouth = Make("Mouth", 16.5f, 2.5f, armObject);
        arm.mouth.AddComponent<Animator>();

        Make("Explosions", 0f, 0f).AddComponent<Explosions>().MelonExplosion = melonExplosion;

        GameObject bearObject = Make("Bear", 24f, 1.5f);
        bearObject.AddComponent<Animator>();
        bearObject.AddComponent<BoxCollider2D>();
        bear = bearObject.AddComponent<TriggerBearAnimation>();
        bear.jumpTarget = Make("JumpTarget", 23.5f, 2.5f, bearObject).transform;
        bear.bearRightArm = Make("RightArm", 24f, 2.5f, bearObject).transform;

        GameObject witchObject = Make("Witch", 38f, 1f);
        witchObject.AddComponent<Animator>();
        witchObject.AddComponent<BoxCollider2D>();
        witch = witchObject.AddComponent<TriggerWitchSequence>();
        GameObject fly = Make("FlyObject", 40f, 3f, witchObject);
        fly.AddComponent<Animator>();
        flyObject = fly.AddComponent<NotifyScript>();
        flyObject.mouth = Make("WitchMouth", 38f, 2f, witchObject);
        flyObject.mouth.AddComponent<Animator>();
        // The witch's target point is the fly object's own transform. Program lifts it by moving
        // that transform.
        witch.targetPoint = fly.transform;
        witch.magicEffect = Make("MagicEffect", 39f, 2f, witchObject);
        witch.magicEffect.SetActive(false);
        witch.kesselSmoke = Make("KesselSmoke", 37f, 1f, witchObject);
        witch.kesselSmoke.SetActive(false);

        // The cliff object carries the tag Steppe.
        cliff = Make("Cliff", 48f, 0f, tag: "Steppe").AddComponent<CliffAnimation>();
        cliff.targetPoint = Make("SeedTarget", 50f, -19f, cliff.gameObject).transform;
        cliff.sun = Make("Sun", 60f, -10f, cliff.gameObject);
        cliff.sun.SetActive(false);
        cliff.hole = Make("Hole", 62f, -20f, cliff.gameObject);
        cliff.hole.SetActive(false);

        ending = Make("FinalScene", 131f, -20f).AddComponent<TriggerFinalScene>();
        // Four plants at x 130, 131, 132 and 133 (129 + i), all at y -20, under the final scene.
        GameObject[] plants = Enumerable.Range(1, 4).Select(i => Make("Plant" + i, 129f + i, -20f, ending.gameObject)).ToArray();
        foreach (GameObject plant in plants)
        {
            plant.AddComponent<SpriteRenderer>();
        }
        (ending.plant1, ending.plant2, ending.plant3, ending.plant4) = (plants[0], plants[1], plants[2], plants[3]);
        ending.sun = Make("MorningSun", 135f, -12f, ending.gameObject);
        ending.sun.AddComponent<Animator>();
        ending.seed = Make("GrowingSeed", 131f, -20f, ending.gameObject);
        ending.seed.AddComponent<Animator>();
        ending.credits = Make("Credits", 131f, -17f, ending.gameObject);
        // Three credit lines, with the credits flag set on their textAppear. Program reads the
        // first line's alpha.
        Texts(ending.credits, 3).credits = true;
        // The credits object is inactive until something switches it on.
        ending.credits.SetActive(false);

        spinner = Make("Spinner", 10f, 3f).AddComponent<RotateTest>();
        spinner.gameObject.AddComponent<Rigidbody2D>();
        physicsSpinner = Make("PhysicsSpinner", 12f, 3f).AddComponent<RotateTest>();
        physicsSpinner.gameObject.AddComponent<Rigidbody2D>();
        // The two spinners differ only in this flag. Program logs the plain one's angle and the
        // physics one's angular velocity.
        physicsSpinner.physics = true;
        follower = Make("Follower", 0f, 0f).AddComponent<FollowPlayerEffect>();
        wobble = Make("Wobble", 20f, 3f).AddComponent<wabbel>();
        wobble.gameObject.AddComponent<SpriteRenderer>();
        // Three sprites named wobble1..wobble3, with no image data.
        wobble.sprites = Enumerable.Range(1, 3).Select(i => new Sprite { name = "wobble" + i }).ToArray();
        wobble.time = 0.3f;
        shaker = Make("Shaker", 22f, 3f).AddComponent<wackelwackel>();

        // Activating root last wakes every script under it with all fields already filled in.
        root.SetActive(true);
    }

    /// <summary>The form whose scene object is tagged Player now.</summary>
    public GameObject player => GameObject.FindGameObjectWithTag("Player");

    /// <summary>
    /// Picks the parent in this order: the explicit one, else none while prefabs are being made,
    /// else root. The position is set after parenting, as a world position. For example, Bowl lands
    /// at (17, 0.5) in the world, not at that offset from the arm at (16, 1).
    /// </summary>
    GameObject Make(string name, float x, float y, GameObject parent = null, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.SetParent(parent != null ? parent.transform : Host.makingPrefabs ? null : root.transform);
        made.transform.position = new Vector3(x, y, 0f);
        return made;
    }

    GameObject Ground(string name, float x, float y)
    {
        GameObject made = Make(name, x, y);
        made.layer = GroundLayer;
        made.AddComponent<BoxCollider2D>().size = new Vector2(220f, 10f);
        return made;
    }

    /// <summary>
    /// Puts text i of count at the holder's x and 0.5·i below it. Every text becomes a child of the
    /// holder.
    /// </summary>
    textAppear Texts(GameObject holder, int count)
    {
        textAppear texts = holder.AddComponent<textAppear>();
        texts.texts1 = Enumerable.Range(1, count).Select(i => Make(holder.name + "Text" + i, holder.transform.position.x, holder.transform.position.y - 0.5f * i, holder).AddComponent<TextMesh>()).ToArray();
        return texts;
    }

    /// <summary>A rolling form: body, PlayerMovement, four ground checks all round and a juice child.</summary>
    GameObject Form(string name, PlayerForm form)
    {
        // The body sits at the origin, so each check's world position here equals its offset from
        // the form.
        GameObject made = Body(name);
        PlayerMovement movement = made.AddComponent<PlayerMovement>();
        movement.currentForm = form;
        movement.forceModifier = 5f;
        movement.maxSpeedX = 4f;
        // 1 << 8 = 256: only the ground layer counts as ground for this form.
        movement.checkIfFlatLayers = 1 << GroundLayer;
        foreach (Vector2 reach in new[] { new Vector2(0f, -0.8f), new Vector2(0.8f, 0f), new Vector2(0f, 0.8f), new Vector2(-0.8f, 0f) })
        {
            Make("GroundCheck", reach.x, reach.y, made, "GroundCheck");
        }
        Make("Juice", 0f, 0f, made).AddComponent<ParticleSystem>();
        return made;
    }

    /// <summary>The quarter: three faces, right down at rest, then left, then round as it tips clockwise.</summary>
    GameObject Quarter()
    {
        // Quarter is called while the prefab flag is set, so the body and the explosion it makes
        // have no parent. The checks and centres are children of the body.
        GameObject made = Body("Quarter");
        made.AddComponent<SpriteRenderer>();
        SpecialPlayerMovement movement = made.AddComponent<SpecialPlayerMovement>();
        // The same ground-layer mask, 256.
        movement.notThePlayer = 1 << GroundLayer;
        Make("RightSideCheck", 0f, -0.6f, made);
        Make("LeftSideCheck", 0.52f, 0.3f, made);
        Make("RoundSideCheck", -0.52f, 0.3f, made);
        Make("RightRotateCenter", 0.5f, -0.5f, made);
        Make("LeftRotateCenter", -0.5f, -0.5f, made);
        Make("TipRotateCenter", 0f, 0.6f, made);
        Make("Collider", 0f, 0f, made).AddComponent<CheckCollider>();
        Make("Juice", 0f, 0f, made).AddComponent<ParticleSystem>();
        movement.melonenExplosion = Make("MelonenExplosion", 0f, 0f);
        movement.melonenExplosion.AddComponent<NotifyAnimationScript>();
        movement.melonenExplosion.AddComponent<DestroyMe>().timer = 2f;
        return made;
    }

    GameObject Body(string name)
    {
        // Every form body, and the quarter, is tagged Player.
        GameObject made = Make(name, 0f, 0f, tag: "Player");
        made.layer = PlayerLayer;
        made.AddComponent<Rigidbody2D>();
        made.AddComponent<BoxCollider2D>();
        return made;
    }
}
