/*
 * Tests drive a simulated level through the game's scenes in story order: the bin intro, rolling,
 * camera zones and barriers, the arm, bear and witch, the quarter's sides, the cliff, the ending,
 * the escape key, the effects and the zoom. The constructor builds a fresh Level, stores it in
 * both the test field and Program.level, and lets a tenth of a second pass. Each test then
 * advances time with the statically imported Frames and similar helpers. It sends the
 * animation-event messages itself and asserts on recorded animator triggers, played clip names,
 * the player's form, its parent and its Rigidbody2D.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Xunit;
using static Program;

// The engine's scene is shared state: one test at a time, each from a fresh level.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Points at the same Level as Program.level. A test that replaces Program.level must read
    /// through Program.level afterwards, because this field still refers to the old level.
    /// </summary>
    readonly Level level;

    /// <summary>
    /// xUnit builds a new instance per test, so every test starts from its own Level. Output lines
    /// are discarded by the empty lambda, and the first 0.1 seconds run before any test code.
    /// </summary>
    public GameTests()
    {
        Host.output = line => { };
        level = Program.level = new Level();
        Frames(0.1f);
    }

    /// <summary>
    /// Switches the player's form and steps one frame, then places the player with Land (on the
    /// given ground, or null). level.player is read only after that, so the object returned belongs
    /// to the new form.
    /// </summary>
    GameObject Spawn(PlayerForm form, Vector3 place, GameObject on = null)
    {
        level.players.changePlayerForm(form);
        Frames(Time.deltaTime);
        Land(place, on);
        return level.player;
    }

    /// <summary>
    /// Counts every occurrence of the clip, duplicates included, so comparing with 1 checks that a
    /// sound played exactly once.
    /// </summary>
    int Played(string clip) => level.speaker.played.Count(c => c == clip);
    /// <summary>
    /// Triggers come back in the order they were set, which is why exact-sequence asserts such as
    /// press1, press2, press3 can use Assert.Equal.
    /// </summary>
    string[] Triggers(Component owner) => owner.GetComponent<Animator>().triggers.ToArray();

    [Fact]
    public void IntroWaitsForThreePressesThenTheBinFallsAndTheFullMelonComesOut()
    {
        // Two presses after six seconds leave the bin under control with the melon not yet
        // replaced. The third press and four more seconds then give all three triggers, one fall
        // sound, the Full clone as player, and the first music.
        Frames(6f);
        PressHorizontal(2);
        Frames(3f);
        Assert.True(level.bin.GetComponent<TrashControl>().beingControlled);
        Assert.Equal("Melon", level.player.name);

        PressHorizontal(1);
        level.binParticles.SetActive(true);
        Frames(4f);
        Assert.Equal(new[] { "press1", "press2", "press3" }, Triggers(level.bin.transform));
        Assert.Equal(1, Played("muelleimerFall"));
        Assert.Equal("Full(Clone)", level.player.name);
        Assert.Equal(1, Played("musik1"));
    }

    [Fact]
    public void TheBinTakesInTrashOnly()
    {
        CheckWhatsInside inside = level.bin.GetComponent<CheckWhatsInside>();
        // The ground enters first and must be ignored; only the trash item ends up in
        // insideObjects. One frame passes before the checks, after which the trash has lost its
        // body and is parented to the bin.
        Enter(inside, level.ground);
        Enter(inside, level.trash[0]);
        Frames(Time.deltaTime);
        Assert.Equal(new[] { level.trash[0] }, inside.insideObjects);
        Assert.Null(level.trash[0].GetComponent<Rigidbody2D>());
        Assert.Same(level.bin.transform, level.trash[0].transform.parent);
    }

    [Fact]
    public void RightInputSpinsTheMelonClockwiseUpToItsTopSpeed()
    {
        Spawn(PlayerForm.full, new Vector3(2f, 0.5f, 0f));
        // Positive horizontal input must give negative angular velocity, which is clockwise in
        // Unity 2D. After 100 rolled frames the x speed must equal 4 to three decimals, so it has
        // reached its cap rather than still growing.
        Input.SetAxis("Horizontal", 1f);
        for (int frame = 0; frame < 100; frame++)
        {
            Roll();
        }
        Rigidbody2D body = level.player.GetComponent<Rigidbody2D>();
        Assert.True(body.angularVelocity < 0f);
        Assert.Equal(4f, body.velocity.x, 3);
    }

    [Fact]
    public void TheCameraFollowsZonesChangeItAndAScriptedMoveTakesIt()
    {
        Spawn(PlayerForm.full, new Vector3(2f, 0.5f, 0f));
        Enter(level.offsetZone, level.player);
        RollTo(13f);
        Frames(1f);
        // The camera x of 14 rather than 13 + 1.5 = 14.5 matches the x limit the barrier test
        // reaches with the player at 20. z stays at -10 throughout.
        Assert.Equal(new Vector3(14f, 2f, -10f), level.camera.transform.position);
        Assert.Equal(new Vector3(1.5f, 1f, 0f), level.follow.offset);
        Assert.Equal(4f, level.camera.orthographicSize, 2);

        // The scripted move must finish within 2.7 seconds at (40, 3, -10), with the size widened
        // from 4 to 6.
        Enter(level.moveZone, level.player);
        Frames(2.7f);
        Assert.Equal(new Vector3(40f, 3f, -10f), level.camera.transform.position);
        Assert.Equal(6f, level.camera.orthographicSize, 1);
    }

    [Fact]
    public void TheBarriersClampTheCamera()
    {
        Spawn(PlayerForm.full, new Vector3(20f, 0.5f, 0f));
        Enter(level.offsetZone, level.player);
        // Turning on Y following lets the vertical clamps show. The player is moved by setting its
        // transform directly: y 20 must hold the camera at 4, and y -20 must hold it at 1.
        level.follow.followYHeight = true;
        Frames(2f);
        Assert.Equal(14f, level.camera.transform.position.x);
        level.player.transform.position = new Vector3(10f, 20f, 0f);
        Frames(2f);
        Assert.Equal(4f, level.camera.transform.position.y);
        level.player.transform.position = new Vector3(10f, -20f, 0f);
        Frames(2f);
        Assert.Equal(1f, level.camera.transform.position.y);
    }

    [Fact]
    public void AMoveToZoneFiresOnEveryEntryTheOthersOnce()
    {
        Spawn(PlayerForm.full, new Vector3(2f, 0.5f, 0f));
        Enter(level.offsetZone, level.player);
        // The offset is zeroed and the zone entered again; it must stay zero, showing the offset
        // zone acts only once.
        level.follow.offset = Vector3.zero;
        Enter(level.offsetZone, level.player);
        Assert.Equal(Vector3.zero, level.follow.offset);

        Enter(level.moveZone, level.player);
        Frames(2.7f);
        // The camera is put back at the origin before the second entry, so arriving at (40, 3,
        // -10) again proves the move zone fires on every entry.
        level.camera.transform.position = new Vector3(0f, 0f, -10f);
        Enter(level.moveZone, level.player);
        Frames(2.7f);
        Assert.Equal(new Vector3(40f, 3f, -10f), level.camera.transform.position);
    }

    [Fact]
    public void TheArmRisesSlicesOnceIntoAThreeQuarterTurned90AndLowersWhenTheMelonLeaves()
    {
        GameObject full = Spawn(PlayerForm.full, new Vector3(14f, 0.5f, 0f));
        // The 30-degree start angle shows the slice sets the three-quarter piece to 90 degrees
        // rather than keeping the melon's turn.
        full.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 30f));
        Enter(level.arm, full);
        Assert.Equal(new[] { "ReadyToSlice=True" }, level.arm.GetComponent<Animator>().bools);
        // Two touches must still yield a single Slice trigger.
        Touch(level.arm.gameObject, full);
        Touch(level.arm.gameObject, full);
        Frames(0.3f);
        Assert.Single(Triggers(level.arm), "Slice");
        Assert.Equal(PlayerForm.threeQuarter, level.players.currentForm);
        Assert.Equal(90f, level.player.transform.rotation.eulerAngles.z, 2);
        Assert.Equal(RigidbodyType2D.Static, level.player.GetComponent<Rigidbody2D>().bodyType);
        Assert.False(level.arm.sprechblase.activeSelf);

        // After 3.7 more seconds the cut parts rest at y 0.5 and the body is dynamic again. A
        // right barrier of 1000 leaves the camera free to move on to the right.
        Frames(3.7f);
        Assert.All(level.arm.melonParts, part => Assert.Equal(0.5f, part.transform.position.y, 3));
        Assert.Equal(new[] { "Munddreh" }, Triggers(level.arm.mouth.transform));
        // Both counts are non-negative integers, so the product is 1 only when each clip played
        // exactly once; 2 × 0 or 2 × 1 fails.
        Assert.Equal(1, Played("mmmm") * Played("musik2"));
        Assert.Equal(RigidbodyType2D.Dynamic, level.player.GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(1000f, level.follow.rightBarrier);

        // setKnifeFree swaps the knife for its after-cut object. Leaving appends
        // ReadyToSlice=False, and the whole bool history is kept, so only the last entry is
        // checked.
        level.arm.gameObject.SendMessage("setKnifeFree");
        Assert.False(level.arm.messer.activeSelf);
        Assert.True(level.arm.messerAfterCut.activeSelf);
        Leave(level.arm, level.player);
        Assert.Equal("ReadyToSlice=False", level.arm.GetComponent<Animator>().bools.Last());
    }

    [Fact]
    public void TheBearIsHeardOnceGrabsRipsOutAndDropsTheHalf()
    {
        GameObject bear = level.bear.gameObject;
        Spawn(PlayerForm.full, new Vector3(23f, 0.5f, 0f));
        // Visibility is reported twice 0.9 seconds apart. The bear's sound is still unheard at 0.9
        // seconds and heard exactly once by 2.4 seconds, so it is delayed and the second report
        // adds nothing.
        bear.SendMessage("OnBecameVisible");
        Frames(0.9f);
        bear.SendMessage("OnBecameVisible");
        Assert.Equal(0, Played("bearFirst"));
        Frames(1.5f);
        Assert.Equal(1, Played("bearFirst"));

        Enter(level.bear, level.player);
        // Grab, RipOut and Drop are sent in that order, as the animation would send them. Each
        // later message expects the state the earlier one left: the player held by the right arm
        // with no body, then the half still held on a kinematic body.
        bear.SendMessage("GrabTrigger");
        Frames(0.5f);
        Assert.Equal(new[] { "Grab" }, Triggers(level.bear));
        Assert.Same(level.bear.bearRightArm, level.player.transform.parent);
        Assert.Null(level.player.GetComponent<Rigidbody2D>());

        bear.SendMessage("RipOutTrigger");
        Frames(0.1f);
        Assert.Equal(PlayerForm.half, level.players.currentForm);
        Assert.Same(level.bear.bearRightArm, level.player.transform.parent);
        Assert.True(level.player.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Contains("FlashBear", Triggers(level.damagePlane.transform));
        Assert.NotNull(GameObject.Find("MelonExplosion(Clone)"));

        // After the drop the half is free with a dynamic body, the third music has played once,
        // and the follow offset has changed to (-0.1, 0.3, 0).
        bear.SendMessage("DropTrigger");
        Frames(1f);
        Assert.Null(level.player.transform.parent);
        Assert.False(level.player.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal(1, Played("musik3"));
        Assert.Equal(new Vector3(-0.1f, 0.3f, 0f), level.follow.offset);
    }

    [Fact]
    public void TheWitchLiftsTheHalfTurnsItIntoAQuarterAndLetsItGo()
    {
        Spawn(PlayerForm.half, new Vector3(37f, 0.5f, 0f));
        GameObject fly = level.flyObject.gameObject;
        // Entering the witch's trigger must, within one second, play both sounds once, show the
        // magic effect, parent the half to the fly object and fire Lift.
        Enter(level.witch, level.player);
        Frames(1f);
        Assert.Equal(1, Played("musik4") * Played("hexenStuff"));
        Assert.True(level.witch.magicEffect.activeSelf);
        Assert.Same(fly.transform, level.player.transform.parent);
        Assert.Equal(new[] { "Lift" }, Triggers(fly.transform));

        // MagicEffectOff, Change and Release follow the order of the lift animation. Change makes
        // a quarter that is still held on a kinematic body; only Release frees it and sets it
        // moving.
        fly.SendMessage("MagicEffectOff");
        Frames(0.1f);
        Assert.False(level.witch.magicEffect.activeSelf);
        Assert.True(level.witch.kesselSmoke.activeSelf);

        fly.SendMessage("Change");
        Frames(0.1f);
        Assert.Equal(PlayerForm.quarter, level.players.currentForm);
        Assert.Same(fly.transform, level.player.transform.parent);
        Assert.True(level.player.GetComponent<Rigidbody2D>().isKinematic);

        fly.SendMessage("Release");
        Frames(0.1f);
        Assert.Equal(new[] { "Chanting", "Cheering" }, Triggers(level.witch));
        Assert.Null(level.player.transform.parent);
        Assert.False(level.player.GetComponent<Rigidbody2D>().isKinematic);
        Assert.True(level.player.GetComponent<SpecialPlayerMovement>().moving);
        Frames(2f);
        Assert.Equal(1, Played("musik5"));
    }

    [Fact]
    public void TheSideDownDecidesTheQuartersPushAndEachNewFaceSquishes()
    {
        GameObject quarter = Spawn(PlayerForm.quarter, new Vector3(40f, 0.5f, 0f));
        SpecialPlayerMovement movement = quarter.GetComponent<SpecialPlayerMovement>();
        Rigidbody2D body = quarter.GetComponent<Rigidbody2D>();
        Input.SetAxis("Horizontal", 1f);
        // Each entry pairs a z rotation with the side that should be down and its push per second.
        // For example, at 0 degrees the right side is down and one frame's speed must be 12 ×
        // deltaTime.
        var faces = new[] { (0f, SpecialPlayerMovement.WhichSideDown.rightSide, 12f), (-120f, SpecialPlayerMovement.WhichSideDown.leftSide, 11f), (120f, SpecialPlayerMovement.WhichSideDown.roundSide, 8f) };
        // The squish count is taken first, so clips played before the loop do not count toward the
        // three expected.
        int squishes = level.speaker.played.Count(c => c.StartsWith("matsch"));
        foreach ((float turn, SpecialPlayerMovement.WhichSideDown side, float push) in faces)
        {
            quarter.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, turn));
            // The frame after the turn lets the new side be detected. Position and velocities are
            // then reset, so the next frame measures exactly one frame of push from rest.
            Frames(Time.deltaTime);
            quarter.transform.position = new Vector3(40f, 0.5f, 0f);
            body.velocity = Vector2.zero;
            body.angularVelocity = 0f;
            Frames(Time.deltaTime);
            Assert.Equal(side, movement.currentSideDown);
            Assert.Equal(push * Time.deltaTime, body.velocity.magnitude, 3);
            Assert.True(body.angularVelocity < 0f);
        }
        Assert.Equal(squishes + 3, level.speaker.played.Count(c => c.StartsWith("matsch")));

        // At -60 degrees and y 0.25 no side counts as down, so the state falls back to noState.
        quarter.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, -60f));
        quarter.transform.position = new Vector3(40f, 0.25f, 0f);
        Frames(Time.deltaTime);
        Assert.Equal(SpecialPlayerMovement.WhichSideDown.noState, movement.currentSideDown);
    }

    [Fact]
    public void TheQuarterBurstsAtTheCliffFootAndTheSeedJumpsOn()
    {
        Spawn(PlayerForm.quarter, new Vector3(47.5f, 0.5f, 0f));
        Enter(level.cliff, level.player);
        Frames(0.1f);
        // The quarter must land on the lower ground after entering the cliff; that landing turns
        // it into the seed, with one explosion and one fall sound.
        Land(new Vector3(49f, -19.5f, 0f), level.lowerGround);
        Frames(0.1f);
        Assert.Equal(PlayerForm.seed, level.players.currentForm);
        Assert.NotNull(GameObject.Find("MelonenExplosion(Clone)"));
        Assert.Equal(1, Played("grosserFall"));

        Frames(0.6f);
        Assert.Equal(1, Played("nachFall"));
        // 0.6 seconds later the seed jumps on with exactly (3, 0.2). The camera then follows it
        // downward below y -10, and stops following Y three seconds later when the sun and hole
        // appear.
        Assert.Equal(new Vector2(3f, 0.2f), level.player.GetComponent<Rigidbody2D>().velocity);
        Frames(2f);
        Assert.True(level.follow.followYHeight);
        Assert.True(level.camera.transform.position.y < -10f);
        Frames(3f);
        Assert.False(level.follow.followYHeight);
        Assert.True(level.cliff.sun.activeSelf && level.cliff.hole.activeSelf);
    }

    [Fact]
    public void TheEndingShowsTheCreditsFadesToBlackAndAKeyQuits()
    {
        Spawn(PlayerForm.seed, new Vector3(130f, -19.5f, 0f), level.lowerGround);
        Enter(level.ending, level.player);
        Frames(2.1f);
        Assert.Equal(1, Played("musik6"));
        Assert.Equal(new[] { "GoodMorning" }, Triggers(level.ending.sun.transform));
        // At 20.1 seconds the first credit is fully visible; by 33.1 seconds it has faded out, the
        // camera sits at (131, -18.5, -10) and the damage plane is black. Only then is Space
        // pressed, which sets Host.quit.
        Frames(18f);
        TextMesh firstCredit = level.ending.credits.GetComponent<textAppear>().texts1[0];
        Assert.Equal(1f, firstCredit.color.a, 3);
        Frames(13f);
        Assert.Equal(0f, firstCredit.color.a, 3);
        Assert.Equal(new Vector3(131f, -18.5f, -10f), level.camera.transform.position);
        Assert.Equal(Color.black, level.damagePlane.GetComponent<SpriteRenderer>().color);
        Assert.False(Host.quit);
        Input.Hold(KeyCode.Space);
        Frames(0.1f);
        Assert.True(Host.quit);
    }

    [Fact]
    public void ATapOfEscapeOnlyShowsTheOverlayHoldingItQuits()
    {
        // A 0.3-second tap only fades the quit overlay in. After a 2.5-second hold the game has
        // still not quit while the key is down; quitting happens on release.
        Frames(3f);
        Input.Hold(KeyCode.Escape);
        Frames(0.3f);
        Input.LetGo(KeyCode.Escape);
        Frames(0.1f);
        Assert.False(Host.quit);
        Assert.True(level.quitScreen.GetComponent<SpriteRenderer>().color.a > 0f);
        Input.Hold(KeyCode.Escape);
        Frames(2.5f);
        Assert.False(Host.quit);
        Input.LetGo(KeyCode.Escape);
        Frames(0.1f);
        Assert.True(Host.quit);
    }

    [Fact]
    public void TheEffectsSpinCycleShakeFollowAndDestroyThemselves()
    {
        Spawn(PlayerForm.full, new Vector3(3f, 0.5f, 0f));
        Assert.Null(level.spinner.GetComponent<Rigidbody2D>());
        // The spinner has no body yet is turned, so its rotation comes from the transform, while
        // the physics spinner turns through a 250 angular velocity.
        Assert.NotEqual(0f, level.spinner.transform.rotation.z);
        Assert.Equal(250f, level.physicsSpinner.GetComponent<Rigidbody2D>().angularVelocity);
        Assert.NotEqual(0f, level.physicsSpinner.transform.rotation.z);
        Frames(0.3f);
        Assert.Equal(new Vector3(3f, 0.5f, 0f), level.follower.transform.position);
        Assert.NotNull(level.wobble.GetComponent<SpriteRenderer>().sprite);

        level.shaker.gameObject.SendMessage("OnBecameVisible");
        // Over 320 frames the largest absolute z of the rotation quaternion is kept; the shake
        // must exceed 0.01 and end back at 0.
        float swing = 0f;
        for (int frame = 0; frame < 320; frame++)
        {
            Frames(Time.deltaTime);
            swing = Mathf.Abs(level.shaker.transform.rotation.z) > swing ? Mathf.Abs(level.shaker.transform.rotation.z) : swing;
        }
        Assert.True(swing > 0.01f);
        Assert.Equal(0f, level.shaker.transform.rotation.z, 3);

        // The explosion clone must still exist at 0.9 seconds and be gone by 1.1 seconds.
        Explosions.instance.DoMelonExplosion(Vector3.zero);
        Frames(0.9f);
        Assert.NotNull(GameObject.Find("MelonExplosion(Clone)"));
        Frames(0.2f);
        Assert.Null(GameObject.Find("MelonExplosion(Clone)"));
    }

    [Fact]
    public void IsSameOrSubclassOfTellsAComponentsKind()
    {
        Assert.True(level.arm.IsSameOrSubclassOf<MonoBehaviour>());
        Assert.False(level.arm.IsSameOrSubclassOf<Camera>());
    }

    [Fact]
    public void CamZoomAndFollowPlayerWidenOnA16By10Screen()
    {
        // Only Program.level gets the new level, so this test reads through it and not the stale
        // field. The screen height is set before the first frames so the new camera starts with
        // it.
        Program.level = new Level();
        Screen.height = 1200;
        Frames(0.1f);
        Assert.Equal(5.5f, Program.level.camera.orthographicSize, 3);
        Program.level.camera.GetComponent<CamZoom>().ChangeZoom(4f, 1f);
        Frames(1.2f);
        // 4.4 is 4 × 1.1, the same factor that turns a size of 5 into the 5.5 seen first.
        Assert.Equal(4.4f, Program.level.camera.orthographicSize, 2);
    }
}
