// The start: builds the level and plays the game through as a player would, doing the host's
// part that Unity's physics, animation clips and renderer would do (falls, landings, contacts,
// triggers, animation events, keys), and printing what the scripts did.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Set once in Main and read by every helper and step, all of which act on the current player
    /// through level.player.
    /// </summary>
    public static Level level;

    /// <summary>
    /// The steps run in level order, and each one starts wherever the one before left the player
    /// and the camera. The return value is 0 if Host.quit is set by the end and 1 otherwise.
    /// </summary>
    public static int Main()
    {
        level = new Level();
        Intro();
        EscapeTap();
        Rolling();
        Arm();
        Bear();
        Witch();
        Quarter();
        Cliff();
        Ending();
        return Host.quit ? 0 : 1;
    }

    // ---- the host's helpers ----

    /// <summary>Runs frames for the given seconds, calling each before every frame; stops on quit.</summary>
    public static void Frames(float seconds, Action each = null)
    {
        // The frame count is Math.Round(seconds / Time.deltaTime). If Time.deltaTime were 0.02,
        // 3.2 s would give 160 frames. Anything under half a step rounds to 0 frames, and exact
        // halves round to the even number. The loop also stops as soon as Host.quit is set.
        for (int frames = (int)Math.Round(seconds / Time.deltaTime); frames > 0 && !Host.quit; frames--)
        {
            each?.Invoke();
            Host.Step();
        }
    }

    /// <summary>Rolls the player with right input until it reaches x; then it lets go and the ground stops it.</summary>
    public static void RollTo(float x)
    {
        Input.SetAxis("Horizontal", 1f);
        // Only reaching x or Host.quit ends this loop.
        while (level.player.transform.position.x < x && !Host.quit)
        {
            Roll();
        }
        Input.SetAxis("Horizontal", 0f);
        Rigidbody2D body = level.player.GetComponent<Rigidbody2D>();
        if (body)
        {
            // Logged before velocity and spin are zeroed, so the line shows the speed the roll
            // reached.
            Host.Log($"   rolled to {x}: velocity {body.velocity}, spin {body.angularVelocity:0}°/s; let go");
            body.velocity = Vector2.zero;
            body.angularVelocity = 0f;
        }
    }

    /// <summary>
    /// One frame of the ground's grip on a ball of radius 0.5: its speed follows its spin, and after
    /// the frame its spin follows the speed that the game capped, plus the torque the frame added.
    /// </summary>
    public static void Roll()
    {
        Rigidbody2D body = level.player.GetComponent<Rigidbody2D>();
        // A missing body, or one that is not Dynamic, is stepped without any grip.
        bool rolls = body && body.bodyType == RigidbodyType2D.Dynamic;
        float spin = rolls ? body.angularVelocity : 0f;
        if (rolls)
        {
            // Negative angular velocity turns clockwise. A spin of -360°/s gives x speed
            // 360·(π/180)·0.5 ≈ 3.14 to the right, with y zeroed.
            body.velocity = new Vector2(-spin * Mathf.Deg2Rad * 0.5f, 0f);
        }
        Host.Step();
        if (rolls && body)
        {
            // Adding the rolling spin for the post-step speed and subtracting the pre-step spin
            // leaves only what the step itself changed. For example, with vx capped at 4 the
            // rolling spin is -4/0.5·57.3 ≈ -458°/s, plus the step's torque.
            body.angularVelocity += -body.velocity.x / 0.5f * Mathf.Rad2Deg - spin;
        }
    }

    /// <summary>
    /// Calls OnTriggerEnter2D or OnTriggerExit2D on every script of the zone's object, passing the
    /// player's collider.
    /// </summary>
    public static void Enter(Component zone, GameObject who) => zone.gameObject.SendMessage("OnTriggerEnter2D", who.GetComponent<Collider2D>());
    public static void Leave(Component zone, GameObject who) => zone.gameObject.SendMessage("OnTriggerExit2D", who.GetComponent<Collider2D>());

    public static void Touch(GameObject a, GameObject b)
    {
        // Each side gets its own Collision2D, naming the other object.
        a.SendMessage("OnCollisionEnter2D", new Collision2D(b));
        b.SendMessage("OnCollisionEnter2D", new Collision2D(a));
    }

    /// <summary>A fall ends: the player stands at the place, still, touching the ground.</summary>
    public static void Land(Vector3 place, GameObject on = null)
    {
        GameObject player = level.player;
        player.transform.position = place;
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        if (body)
        {
            body.velocity = Vector2.zero;
        }
        // With no surface given, the player lands on the upper ground.
        Touch(player, on ?? level.ground);
    }

    public static void Say(string step)
    {
        GameObject player = level.player;
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        Host.Log($"== {step}: {level.players.currentForm} form {player.name} at {player.transform.position}, turned {player.transform.rotation.eulerAngles.z:0}°"
            + (body ? $", body {body.bodyType} velocity {body.velocity} spin {body.angularVelocity:0}°/s" : ", no body"));
        // Prints the FollowPlayer fields, so barrier and offset changes made by the zones show up
        // in the log.
        Host.Log($"   camera at {level.camera.transform.position}, offset {level.follow.offset}, barriers right {level.follow.rightBarrier} up {level.follow.upBarrier} down {level.follow.downBarrier}, zoom {level.camera.orthographicSize:0.00}");
    }

    // ---- the game, in level order ----

    public static void Intro()
    {
        Say("intro");
        Frames(3.2f);
        // The trash falls: two pieces into the bin, two beside it.
        for (int i = 0; i < level.trash.Length; i++)
        {
            // Pieces 0 and 1 go to x -0.1 and 0.1 at y 1.2, in the bin. Piece 2 goes to x -1.5 and
            // piece 3 to x 1.6, at y 0.15 beside it.
            level.trash[i].transform.position = i < 2 ? new Vector3(-0.1f + 0.2f * i, 1.2f, 0f) : new Vector3(i == 2 ? -1.5f : 1.6f, 0.15f, 0f);
            level.trash[i].GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            level.trash[i].GetComponent<Rigidbody2D>().angularVelocity = 0f;
            Host.Log($"   {level.trash[i].name} falls {(i < 2 ? "into the bin" : "beside it")}");
            if (i < 2)
            {
                // Only the two pieces inside the bin are reported to CheckWhatsInside.
                Enter(level.bin.GetComponent<CheckWhatsInside>(), level.trash[i]);
            }
        }
        Frames(2.5f);
        // The instruction's first-line alpha is sampled twice, one second apart, to show its fade.
        Host.Log($"   instruction alpha {level.progress.instruction.texts1[0].color.a:0.00}");
        Frames(1f);
        Host.Log($"   instruction alpha {level.progress.instruction.texts1[0].color.a:0.00}");
        PressHorizontal(3);
        // The bin's fall animation: it tips over and switches its particles on.
        level.bin.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
        level.binParticles.SetActive(true);
        Frames(3.5f);
        Host.Log($"   trash spilled to x {string.Join(", ", level.trash.Select(t => t.transform.position.x.ToString("0.00")))}");
        // y 0.5 is the upper ground's top (0) plus the ball's radius.
        Land(new Vector3(1.5f, 0.5f, 0f));
        Frames(1f);
        Say("the melon is out");
    }

    public static void PressHorizontal(int presses)
    {
        // Each press holds right for 0.1 s and then releases for 0.9 s, so 3 presses take 3 s.
        for (int i = 0; i < presses; i++)
        {
            Input.SetAxis("Horizontal", 1f);
            Frames(0.1f);
            Input.SetAxis("Horizontal", 0f);
            Frames(0.9f);
        }
    }

    public static void EscapeTap()
    {
        Input.Hold(KeyCode.Escape);
        Frames(0.3f);
        Input.LetGo(KeyCode.Escape);
        // Logged 0.04 s after release, and again 0.5 s later together with Host.quit, to show the
        // overlay's alpha and whether a short tap quits.
        Frames(0.04f);
        Host.Log($"== Escape tapped: quit overlay alpha {level.quitScreen.GetComponent<SpriteRenderer>().color.a:0.00}");
        Frames(0.5f);
        Host.Log($"   quit overlay alpha {level.quitScreen.GetComponent<SpriteRenderer>().color.a:0.00}, quit {Host.quit}");
    }

    public static void Rolling()
    {
        RollTo(4f);
        Say("rolling right");
        // Sent at x 4 by hand, not by the zone's own position.
        Enter(level.offsetZone, level.player);
        RollTo(9f);
        // A bump: the melon leaves the ground a moment and lands again.
        level.player.SendMessage("OnCollisionExit2D", new Collision2D(level.ground));
        Frames(0.3f);
        Land(level.player.transform.position);
        Frames(0.1f);
        RollTo(13f);
        Frames(1f);
        Say("at the camera's right barrier");
    }

    public static void Effects()
    {
        // Waits up to 300 frames for the shaker's rotation quaternion to get a nonzero z, then 0.1
        // s more.
        level.shaker.gameObject.SendMessage("OnBecameVisible");
        for (int frame = 0; frame < 300 && level.shaker.transform.rotation.z == 0f; frame++)
        {
            Frames(Time.deltaTime);
        }
        Frames(0.1f);
        Host.Log($"== effects: spinner turned {level.spinner.transform.rotation.eulerAngles.z:0}°, physics spinner {level.physicsSpinner.GetComponent<Rigidbody2D>().angularVelocity:0}°/s, "
            + $"wobble shows {level.wobble.GetComponent<SpriteRenderer>().sprite}, shaker turned {level.shaker.transform.rotation.eulerAngles.z:0}°, follower at {level.follower.transform.position}");
    }

    public static void Arm()
    {
        // The order matters: the trigger first, then the roll in, then the contact, then the stop
        // and the landing.
        RollTo(14.5f);
        Enter(level.arm, level.player);
        RollTo(15.2f);
        Touch(level.arm.gameObject, level.player);
        Input.SetAxis("Horizontal", 0f);
        Frames(0.3f);
        Land(level.player.transform.position);
        Say("sliced");
        Effects();
        Host.Log($"   melon parts at y {string.Join(", ", level.arm.melonParts.Select(p => p.transform.position.y.ToString("0.00")))}");
        // Sent by hand after the slice, then the arm gets a second to finish.
        level.arm.gameObject.SendMessage("setKnifeFree");
        Frames(1f);
        Say("the arm is done");
        RollTo(17f);
        Leave(level.arm, level.player);
    }

    public static void Bear()
    {
        RollTo(20f);
        // The bear is told it is visible while the player is still at x 20, before the trigger at
        // 23.
        level.bear.gameObject.SendMessage("OnBecameVisible");
        RollTo(23f);
        Input.SetAxis("Horizontal", 0f);
        Enter(level.bear, level.player);
        Frames(0.2f);
        // The grab, rip-out and drop events go in this order, with short waits between them.
        level.bear.gameObject.SendMessage("GrabTrigger");
        Frames(0.5f);
        Say("grabbed");
        level.bear.gameObject.SendMessage("RipOutTrigger");
        Frames(0.3f);
        Say("ripped out");
        level.bear.gameObject.SendMessage("DropTrigger");
        Frames(1f);
        // The player lands at x 24.5 after the drop.
        Land(new Vector3(24.5f, 0.5f, 0f));
        Frames(0.1f);
        Say("dropped");
    }

    public static void Witch()
    {
        RollTo(32f);
        Enter(level.moveZone, level.player);
        // 2.7 s is enough for the camera's move to the witch before the log.
        Frames(2.7f);
        Say("camera moved to the witch");
        RollTo(37f);
        Input.SetAxis("Horizontal", 0f);
        Enter(level.witch, level.player);
        Frames(1f);
        // The lift animation carries the fly object, and the player on it, up.
        level.witch.targetPoint.position = new Vector3(40f, 4f, 0f);
        Say("lifted");
        GameObject fly = level.flyObject.gameObject;
        // These four events go to the fly object in this order, 0.5 s apart.
        foreach (string animationEvent in new[] { "MagicEffectOff", "Change", "FlashScreen", "TurnMouth" })
        {
            fly.SendMessage(animationEvent);
            Frames(0.5f);
        }
        Say("changed");
        fly.SendMessage("Release");
        Frames(0.5f);
        Say("released");
    }

    /// <summary>The ground holds the quarter while right input tips it over face by face.</summary>
    public static void Quarter()
    {
        // The quarter is placed on the upper ground at x 40 and right input is held.
        Land(new Vector3(40f, 0.5f, 0f));
        Input.SetAxis("Horizontal", 1f);
        SpecialPlayerMovement quarter = level.player.GetComponent<SpecialPlayerMovement>();
        SpecialPlayerMovement.WhichSideDown side = quarter.currentSideDown;
        for (int frame = 0; frame < 150; frame++)
        {
            Frames(Time.deltaTime, () =>
            {
                // Before every step, y is held at 0.5 and velocity is zeroed, so only rotation
                // changes as the quarter tips. A line is logged each time currentSideDown changes.
                quarter.transform.position = new Vector3(quarter.transform.position.x, 0.5f, 0f);
                quarter.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            });
            if (quarter.currentSideDown != side)
            {
                side = quarter.currentSideDown;
                Host.Log($"   {side} down, turned {quarter.transform.rotation.eulerAngles.z:0}°");
            }
        }
        Input.SetAxis("Horizontal", 0f);
        Say("tipped along");
    }

    public static void Cliff()
    {
        level.player.transform.position = new Vector3(47.5f, 0.5f, 0f);
        Enter(level.cliff, level.player);
        Frames(0.1f);
        // The fall down the cliff ends on the lower ground.
        Land(new Vector3(49f, -19.5f, 0f), level.lowerGround);
        Frames(0.1f);
        Say("burst");
        Frames(1.5f);
        Say("jumped to the target");
        // Three samples one second apart, to show the camera following the seed's height.
        for (int i = 0; i < 3; i++)
        {
            Frames(1f);
            Say("the camera follows the seed's height");
        }
        Frames(0.5f);
    }

    public static void Ending()
    {
        Land(new Vector3(130f, -19.5f, 0f), level.lowerGround);
        Enter(level.ending, level.player);
        // Counted from the trigger, the credit alphas are read at 16.1 s, 23.1 s and 34.1 s, and
        // "faded to black" at 37.1 s.
        Frames(3.1f);
        Say("the ending");
        Frames(12f);
        Frames(1f);
        Host.Log($"   credits alpha {level.ending.credits.GetComponent<textAppear>().texts1[0].color.a:0.00}");
        Frames(7f);
        Host.Log($"   credits alpha {level.ending.credits.GetComponent<textAppear>().texts1[0].color.a:0.00}");
        Frames(11f);
        Host.Log($"   credits alpha {level.ending.credits.GetComponent<textAppear>().texts1[0].color.a:0.00}");
        Frames(3f);
        Say("faded to black");
        // Shows whatever colour the damage plane ended on.
        Host.Log($"   screen {level.damagePlane.GetComponent<SpriteRenderer>().color}");
        // Space is held and never released, and Main's exit code depends on Host.quit afterwards.
        Input.Hold(KeyCode.Space);
        Frames(0.1f);
    }
}
