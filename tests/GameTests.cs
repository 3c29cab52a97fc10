/*
 * Drives the game through Commands text commands. Each test first clears PlayerPrefs and the
 * Social log, calls Commands.Start, clicks Play and then Continue on the tutorial, and keeps the
 * Player and Rope components that result. Frames advance through wait commands, so each assertion
 * sees the state after a fixed number of frames. The tests move the ragdoll, send taps or
 * collision messages, or call player and rope methods directly, and then check labels, positions,
 * stored prefs and sent social reports.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    readonly PlayerScript player;
    readonly RopeHandlerScript rope;

    // From the start, as a new user would: Play, then Continue on the tutorial.
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Social.sent.Clear();
        Commands.Start();
        Commands.Run("click StartMenu PlayClicked");
        Commands.Run("click MenuTutorial ContinueClicked");
        player = GameObject.Find("Player").GetComponent<PlayerScript>();
        rope = GameObject.Find("Rope").GetComponent<RopeHandlerScript>();
    }

    /// <summary>
    /// Looked up under the player on every use rather than stored, so after a retry it returns the
    /// new ragdoll; index 0 needs at least one to exist.
    /// </summary>
    Ragdoll Ragdoll
    {
        get { return player.GetComponentsInChildren<Ragdoll>()[0]; }
    }

    static void Wait(int frames)
    {
        Commands.Run("wait " + frames);
    }

    /// <summary>
    /// Lets one frame pass after the tap so that the tap's effect is in place for the assertions
    /// that follow.
    /// </summary>
    static void Tap(int x, int y)
    {
        Commands.Run("tap " + x + " " + y);
        Wait(1);
    }

    static string Label(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    void MoveRagdollRight(float meters)
    {
        Ragdoll.transform.position = Ragdoll.transform.position + new Vector3(meters, 0.0f, 0.0f);
    }

    /// <summary>
    /// Steps one frame at a time until the player dies, capped at 600 frames so that a run that
    /// never ends fails the assertion instead of looping forever.
    /// </summary>
    void WaitUntilDead()
    {
        for(int frame = 0; frame < 600 && !player.isDead; frame++)
        {
            Wait(1);
        }
        Assert.True(player.isDead);
    }

    [Fact]
    public void RagdollIsThrownInAndTapsThrowAndReleaseTheRope()
    {
        // Twenty frames after Continue the ragdoll has been thrown in: it is right of x -5 and
        // below y 1.6.
        Wait(20);
        Assert.True(player.GetPositionX() > -5.0f && player.GetPositionY() < 1.6f);

        // A tap at (50, 700) must leave the rope inactive, whereas the tap at (640, 100) below
        // throws it and shows its line.
        Tap(50, 700);
        Assert.False(rope.IsRopeActive());

        Tap(640, 100);
        LineRenderer line = GameObject.Find("Rope").GetComponent<LineRenderer>();
        Assert.True(rope.IsRopeActive() && line.enabled && line.positionCount > 1);

        // After 30 frames the rope is taut: the right hand anchor lies the rope's length from the
        // holder, within 0.05, and the player is below the holder.
        Wait(30);
        Vector2 holder = rope.GetHolderObjectPosition();
        Assert.Equal(rope.GetLength(), Vector2.Distance(holder, Ragdoll.goRopeAnchorRight.transform.position), 0.05f);
        Assert.True(player.GetPositionY() < holder.y);

        // A second tap at the same point releases the rope and hides its line.
        Tap(640, 100);
        Assert.False(rope.IsRopeActive() || line.enabled);
    }

    [Fact]
    public void ScoreShowsWholeMetersAndNeverGoesDown()
    {
        // The label shows the meters done truncated to an int, so 7.8 meters shows 7; after 30
        // frames it must be past 0.
        Wait(30);
        string score = Label("Score");
        Assert.Equal(((int)player.GetMetersDone()).ToString(), score);
        Assert.NotEqual("0", score);

        // Moving the ragdoll back 5 meters must leave the label as it was, so the score keeps its
        // highest value.
        MoveRagdollRight(-5.0f);
        Wait(1);

        Assert.Equal(score, Label("Score"));
    }

    [Fact]
    public void PiecesLeftBehindJumpThreeWidthsAhead()
    {
        // After a 30 meter jump, Floor1 and Trees1, now behind, sit at -10 + 3 * 19.975 = 49.925
        // to 2 decimals, while Floor2 stays at 10.
        Wait(10);
        MoveRagdollRight(30.0f);
        Wait(5);

        Assert.Equal(-10.0f + 3 * 19.975f, GameObject.Find("Floor1").transform.position.x, 2);
        Assert.Equal(-10.0f + 3 * 19.975f, GameObject.Find("Trees1").transform.position.x, 2);
        Assert.Equal(10.0f, GameObject.Find("Floor2").transform.position.x);
    }

    [Fact]
    public void CrashEndsTheRunAndReportsTheScore()
    {
        Wait(5);
        MoveRagdollRight(60.0f);
        WaitUntilDead();

        // Once the player is dead the run is over: a particle clone appears in the show output,
        // the impact clip has played, and taps no longer throw the rope.
        Assert.True(GameCommunication.gameOver);
        Assert.Contains("Particle(Clone)", Commands.Run("show"));
        Assert.Equal("impact", player.auImpact.lastPlayed.name);
        Tap(640, 100);
        Assert.False(rope.IsRopeActive());

        // The summary is still absent 70 frames after death and present 4 frames later, showing
        // the final score truncated to an int.
        Wait(70);
        Assert.Null(GameObject.Find("Summary"));
        Wait(4);
        int finalScore = (int)player.gameCommunication.finalScore;
        Assert.Equal(finalScore.ToString(), Label("SummaryScore"));

        // The stored medium leaderboard value equals ScoreCounter.score; newbie and beginner are
        // reported complete but talented is not; the final score goes to the medium leaderboard,
        // and the tutorial flag ends up false.
        Assert.Equal(ScoreCounter.score, PlayerPrefs.GetInt(Defs.leaderboardMedium, 0));
        Assert.Contains("achievement " + Defs.achievementNewbie + " 100", Social.sent);
        Assert.Contains("achievement " + Defs.achievementBeginner + " 100", Social.sent);
        Assert.DoesNotContain("achievement " + Defs.achievementTalented + " 100", Social.sent);
        Assert.Contains("score " + finalScore + " " + Defs.leaderboardMedium, Social.sent);
        Assert.False(GameEngineStorage.Instance.plist.getBool(Defs.keyNeedTutorial, true));
    }

    [Fact]
    public void LegAndBarTopHitsDoNotEndTheRun()
    {
        Wait(1);
        GameObject floor = GameObject.Find("Floor1");
        // Of these contacts, the foot on the floor and the chest on a BarTop-tagged object leave
        // the player alive; only the chest on the floor kills.
        var bar = new GameObject("Bar") { tag = "BarTop" };

        Hit(Ragdoll.goFootLeft, floor);
        Hit(Ragdoll.goChest, bar);
        Assert.False(player.isDead);

        Hit(Ragdoll.goChest, floor);
        Assert.True(player.isDead);
    }

    /// <summary>
    /// Calls the part's OnCollisionEnter2D handler directly, with a collision against other that
    /// carries one default contact point, so no physics contact is needed.
    /// </summary>
    static void Hit(GameObject part, GameObject other)
    {
        part.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = other, contacts = new ContactPoint2D[1] });
    }

    [Fact]
    public void RetryThrowsInANewRagdollAndResetsTheRun()
    {
        Wait(5);
        MoveRagdollRight(60.0f);
        WaitUntilDead();
        // By 75 frames after death the best score is stored; the crashed ragdoll is kept so the
        // test can check later that it has gone.
        Wait(75);
        int best = PlayerPrefs.GetInt(Defs.leaderboardMedium, 0);
        Ragdoll crashed = Ragdoll;
        Assert.NotEqual(-10.0f, GameObject.Find("Floor1").transform.position.x);

        // Retry resets at once: the score reads 0, the pieces are back at -10, there is no summary
        // and the game is not over.
        Commands.Run("click GameCommunication RetryClicked");

        Assert.Equal("0", Label("Score"));
        Assert.Equal(-10.0f, GameObject.Find("Floor1").transform.position.x);
        Assert.Equal(-10.0f, GameObject.Find("Trees1").transform.position.x);
        Assert.Null(GameObject.Find("Summary"));
        Assert.False(GameCommunication.gameOver);

        // Ten frames later the old ragdoll compares equal to null and a new one has been thrown
        // in; its death must leave the stored best unchanged.
        Wait(10);
        Assert.True(crashed == null && player.GetPositionX() > -5.5f);
        WaitUntilDead();
        Assert.Equal(best, PlayerPrefs.GetInt(Defs.leaderboardMedium, 0));
    }

    [Fact]
    public void PauseStopsTapsAndTheMenuClearsIt()
    {
        // Each PauseClicked toggles the pause: taps throw no rope while paused and work again
        // after the second click; the third click pauses again, and Menu then returns to the start
        // menu with the pause cleared.
        Wait(10);
        Commands.Run("click GameCommunication PauseClicked");
        Tap(640, 100);
        Assert.False(rope.IsRopeActive());

        Commands.Run("click GameCommunication PauseClicked");
        Tap(640, 100);
        Assert.True(rope.IsRopeActive());

        Commands.Run("click GameCommunication PauseClicked");
        Commands.Run("click GameCommunication MenuClicked");
        Wait(1);
        Assert.NotNull(GameObject.Find("StartMenu"));
        Assert.False(GameCommunication.isPaused);
    }

    [Fact]
    public void DemoModeReadsNoTapsAndMakesNoRagdollOfItsOwn()
    {
        // Set before the player's Start, as a caller of demo mode would.
        player.demoMode = true;
        // In demo mode the ragdoll comes from this explicit CreateRagdoll call, and after 10
        // frames it is the only one under the player.
        player.CreateRagdoll(new Vector3(-6.0f, 1.0f, 0.0f));
        Wait(10);
        Assert.Single(player.GetComponentsInChildren<Ragdoll>());
        Assert.True(player.HasRagdoll());

        float x = player.GetPositionX();
        // A kick of 1500 along x carries the ragdoll more than half a meter right within 5 frames.
        player.Kick(new Vector2(1500.0f, 0.0f), 1.0f, 1.0f);
        Wait(5);
        Assert.True(player.GetPositionX() > x + 0.5f);

        // Taps are ignored in demo mode, but ThrowRope and DestroyRope still control the rope.
        Tap(640, 100);
        Assert.False(rope.IsRopeActive());

        player.ThrowRope();
        Assert.True(rope.IsRopeActive());
        // The holder is ahead of the ragdoll and above it.
        Assert.InRange(rope.GetRopeAngle(), -180.0f, -90.0f);
        Assert.InRange(player.GetAngleFromHolderObject(), 90.0f, 180.0f);

        player.DestroyRope();
        Assert.False(rope.IsRopeActive());
    }

    [Fact]
    public void RopeRunsToWhicheverHandIsGivenAndFromTheGivenHolder()
    {
        // createRope accepts the hand as either its second or its third argument, with the other
        // null, and builds an active rope both ways.
        Wait(1);
        Rigidbody2D leftHand = Ragdoll.goRopeAnchorLeft.GetComponent<Rigidbody2D>();
        rope.createRope(0.0f, null, leftHand);
        Assert.True(rope.IsRopeActive());
        rope.DestroyRope();
        rope.createRope(0.0f, Ragdoll.goRopeAnchorRight.GetComponent<Rigidbody2D>(), null);
        Assert.True(rope.IsRopeActive());
        rope.DestroyRope();

        // With a separate holder at (20, 5), the holder's DistanceJoint2D and the rope length both
        // take the current holder to hand distance, to 3 decimals.
        GameObject holder = new GameObject("OtherHolder");
        holder.AddComponent<Rigidbody2D>().transform.position = new Vector3(20.0f, 5.0f, 0.0f);
        rope.createRope(holder, leftHand);
        float length = Vector2.Distance(holder.transform.position, leftHand.transform.position);
        Assert.Equal(length, holder.GetComponent<DistanceJoint2D>().distance, 3);
        Assert.Equal(length, rope.GetLength(), 3);
    }

    [Fact]
    public void RopeAngleIsMinusNinetyStraightBelowTheHolder()
    {
        // A body 3 units straight below the holder gives -90 degrees; moved 4 units to the
        // holder's right and level with it, the body gives 0 degrees and a stretch overlength of
        // 1.
        var verletRope = GameObject.Find("Rope").GetComponent<GameEngineVerletRope>();
        Rigidbody2D holder = GameObject.Find("RopeHolder").GetComponent<Rigidbody2D>();
        Rigidbody2D body = new GameObject("Body").AddComponent<Rigidbody2D>();
        body.transform.position = holder.transform.position + new Vector3(0.0f, -3.0f, 0.0f);

        verletRope.createRope(holder, body, false, 1.0f, 0.0f);
        Assert.Equal(-90.0f, verletRope.getAngle(), 3);

        body.transform.position = holder.transform.position + new Vector3(4.0f, 0.0f, 0.0f);
        Assert.Equal(0.0f, verletRope.getAngle(), 3);
        Assert.Equal(1.0f, verletRope.GetStretchOverlength(), 3);
    }

    [Fact]
    public void ScaledValuesAreThoseOfPlayerScriptsComments()
    {
        // Worked values: 12.5 is halfway through 0..25 and gives 3.625, halfway to 7.25; 6 is
        // halfway through 3..9 and gives 180 + 160 = 340; 0.3 past 0.1 clamps to 50000; 0.1 below
        // 0.15 clamps to 0.
        Assert.Equal(3.625f, GameEngineMath.ScaleValueWithSourceClamped(12.5f, 0.0f, 25.0f, 0.0f, 7.25f), 4);
        Assert.Equal(340.0f, GameEngineMath.ScaleValueWithSourceClamped(6.0f, 3.0f, 9.0f, 180.0f, 500.0f), 3);
        Assert.Equal(50000.0f, GameEngineMath.ScaleValueWithSourceClamped(0.3f, 0.0f, 0.1f, 0.0f, 50000.0f));
        Assert.Equal(0.0f, GameEngineMath.ScaleValueWithSourceClamped(0.1f, 0.15f, 1.0f, 0.0f, 1.0f));
        // The inverted form runs from the first target toward the second: 37.5, halfway through
        // 25..50, gives 0.625, halfway from 1 to 0.25; 2, a third of the way through 1..4, gives 1
        // - 0.95 / 3 = 0.6833.
        Assert.Equal(0.625f, GameEngineMath.ScaleValueInvertedWithSourceClamped(37.5f, 25.0f, 50.0f, 1.0f, 0.25f), 4);
        Assert.Equal(0.6833f, GameEngineMath.ScaleValueInvertedWithSourceClamped(2.0f, 1.0f, 4.0f, 1.0f, 0.05f), 4);
    }
}
