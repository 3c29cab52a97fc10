/*
 * Drives the player's ragdoll through a rope-swinging run. Each frame Update reads screen taps to
 * throw or release the rope, then changes the stomach rigidbody's force or velocity to pump the
 * swing, pull back rope stretch, and cap swing and flight speed. The ragdoll is spawned as a child
 * of this object, so its collisions come back here through RagdollCollided. That method decides
 * death, spawns particles and plays impact sounds, and on death it records the score, best score,
 * achievements and leaderboard entry. Most physics helpers dereference ragdollScript, so a ragdoll
 * must exist before a rope is thrown.
 */
using UnityEngine;
using System;

public class PlayerScript : MonoBehaviour
{
    public GameCommunication gameCommunication;
    public RopeHandlerScript ropeHandlerScript;
    public ParticleCreator particleCreator;
    public AudioSource auRope, auImpact, auVoice, auMisc;
    public AudioClip[] clipGrunt;
    public AudioClip clipThrowIn;

    public bool destroyRopeOnCollision = true;

    public bool isDead;
    public bool demoMode;

    /// <summary>
    /// Set once the rope angle passes -50 degrees during a swing, and cleared only by ThrowRope.
    /// While it is set, ApplySwingForce pushes at a tenth of its strength.
    /// </summary>
    bool reachedTopRightSwingPos;

    /// <summary>
    /// Seconds since the last impact sound. RagdollCollided uses it to keep sounds at least 0.15 s
    /// apart and to fade the volume back in, and resets it only when a sound actually plays.
    /// </summary>
    float timeSinceLastImpactSound;
    /// <summary>
    /// Counts the impact sounds played outside demo mode since the last Reset; each one lowers the
    /// volume of later sounds.
    /// </summary>
    int timesFloorHit;

    /// <summary>
    /// Stomach x at the moment the current ragdoll was created; GetMetersDone measures distance
    /// from this point.
    /// </summary>
    float firstPositionX;

	/// <summary>
	/// Every Rigidbody2D under this object, gathered right after the ragdoll is spawned; Kick
	/// pushes each of them.
	/// </summary>
	Rigidbody2D[] rigidBodies;

    public GameObject prefabRagdoll;

    GameObject ragdollObject;
    Ragdoll ragdollScript;

    /// <summary>
    /// Horizontal stomach speed above which CheckFlyOverSpeed brakes the ragdoll while no rope is
    /// attached.
    /// </summary>
    float maxFlySpeed;

	// Use this for initialization
	void Start()
    {
        // In demo mode no ragdoll is spawned or kicked here, but the flight speed cap is still
        // set.
        if (!demoMode)
        {
            CreateAndKickRagdoll();
        }

        CalculateMaxFlySpeed();
	}

    void CreateAndKickRagdoll()
    {
        CreateRagdoll();
        // Each body gets its own random factor, so with 1500 and a range of 0.8 to 1.2 every body
        // is pushed right with a force between 1200 and 1800.
        Kick(new Vector2(1500.0f, 0.0f), 0.8f, 1.2f);
        auMisc.PlayOneShot(clipThrowIn);
    }

    void CalculateMaxFlySpeed()
    {
        if(demoMode)
        {
            maxFlySpeed = 8.25f;
            return;
        }

        // All three difficulty levels give 7.75, and demo mode gives 8.25. Any other value leaves
        // the cap unchanged, which is 0 at first.
        switch(Global.Instance.selectedDifficulty)
        {
            case DifficultyLevel.Easy:
                maxFlySpeed = 7.75f;
                break;
            case DifficultyLevel.Medium:
                maxFlySpeed = 7.75f;
                break;
            case DifficultyLevel.Hard:
                maxFlySpeed = 7.75f;
                break;
        }
    }

    public void CreateRagdoll()
    {
        CreateRagdoll(transform.position);
    }

	public void CreateRagdoll(Vector3 position)
	{
        ragdollObject = Instantiate(prefabRagdoll);
        ragdollObject.transform.position = position;
        // Parenting the ragdoll here lets Ragdoll forward its collisions to this object, and lets
        // GetComponentsInChildren below find the ragdoll's bodies.
        ragdollObject.transform.SetParent(transform);

        ragdollScript = ragdollObject.GetComponent<Ragdoll>();

        // This needs ragdollScript, which is set just above. Each new ragdoll restarts the meter
        // count from its own spawn point.
        firstPositionX = GetPositionX();

		rigidBodies = GetComponentsInChildren<Rigidbody2D>();
	}

    public void Reset()
    {
        DestroyRope();

        Destroy(ragdollObject);

        if(demoMode == false)
        {
            CreateAndKickRagdoll();
        }

        // Clearing isDead and the hit count gives the next run full death handling and full impact
        // volume again.
        isDead = false;

        timesFloorHit = 0;
    }

    /// <summary>
    /// Returns true for any touch that began this frame, unless it is both above 85% of the screen
    /// height and left of 15% of its width, so that top-left corner is ignored. It always returns
    /// false in demo mode or while paused.
    /// </summary>
    bool TouchedScreen()
    {
        if(demoMode || GameCommunication.isPaused)
        {
            return false;
        }

        for(int i = 0, count = Input.touchCount; i < count; i++)
        {
            var touch = Input.GetTouch(i);

            if(touch.phase == TouchPhase.Began)
            {
                if(touch.position.y <= (Screen.height * 0.85f))
                {
                    return true;
                }
                else if(touch.position.x >= (Screen.width * 0.15f))
                {
                    return true;
                }
            }
        }

        return false;
    }

    // Update is called once per frame
    void Update()
    {
        // While paused outside demo mode nothing below runs, so the impact-sound timer stops as
        // well.
        if(demoMode == false && GameCommunication.isPaused == true)
        {
            return;
        }

      
        timeSinceLastImpactSound += Time.deltaTime;

        // A tap releases an active rope or, when there is none and the player is alive, throws
        // one; a single tap never does both.
        if(TouchedScreen())
        {
            if(ropeHandlerScript.IsRopeActive() == true)
                DestroyRope();
            else if(!isDead)
            {
                ThrowRope();
            }
        }

        // These three act only while a rope is active. Without a rope, flight is capped by
        // CheckFlyOverSpeed below.
        ApplySwingForce();
        AvoidOverstretch();
        CheckSwingOverSpeed();

        if(ropeHandlerScript.IsRopeActive() == true)
        {
            float angle = ropeHandlerScript.GetRopeAngle();
            if(angle > -50.0f)
            {
                reachedTopRightSwingPos = true;
            }
        }
        else
        {
            CheckFlyOverSpeed();
        }
    }

    /// <summary>
    /// Brakes the ragdoll near the top of an upward swing. Above -25 degrees the allowed speed
    /// shrinks with the angle, so at -10 degrees it is 10/25 × 7.25 = 2.9. Any faster stomach has
    /// its velocity cut by 10% each frame until it fits.
    /// </summary>
    void CheckSwingOverSpeed()
    {
        if(ropeHandlerScript.IsRopeActive() == false)
        {
            return;
        }

        if(IsSwingingUpwards())
        {
            float angle = ropeHandlerScript.GetRopeAngle();
            if(angle > -25.0f)
            {
                float ropeMaxSpeed = GameEngineMath.ScaleValueWithSourceClamped(Mathf.Abs(angle), 0.0f, 25.0f, 0.0f, 7.25f);

                float absoluteSpeed = GetAbsoluteSpeed();
                if(absoluteSpeed > ropeMaxSpeed)
                {
                    ragdollScript.rbStomach.velocity = ragdollScript.rbStomach.velocity * 0.9f;
                }
            }
        }

    }

    public bool HasRagdoll()
    {
        return (ragdollScript != null);
    }

    /// <summary>
    /// Runs only when no rope is attached. The cap tests x alone, but the whole velocity is scaled
    /// by 0.95 per frame, so vertical speed drops too.
    /// </summary>
    void CheckFlyOverSpeed()
    {
        if(ragdollScript != null)
        {
            Vector2 speed = ragdollScript.rbStomach.velocity;

            if(speed.x > maxFlySpeed)
            {
                ragdollScript.rbStomach.velocity = speed * 0.95f;
            }
        }
    }

    /// <summary>
    /// Besides removing the joints and the verlet rope, this shows the left arm again, which
    /// ThrowRope hides.
    /// </summary>
    public void DestroyRope()
    {
        ropeHandlerScript.DestroyRope();
        ShowLeftArm(true);
        ActivateArmLimits(true);
    }

    public void Kick(Vector2 force, float randomFactorMin, float randomFactorMax)
    {
        // rigidBodies is filled by CreateRagdoll, so Kick needs a ragdoll to have been created
        // first.
        foreach(var rb in rigidBodies)
        {
            Vector2 kickForce = force * UnityEngine.Random.Range(randomFactorMin, randomFactorMax);
            rb.AddForce(kickForce);
        }
    }

    public void ThrowRope()
    {
        // The stomach speed is capped at 7.5 before the joints created below fix its distance to
        // the holder.
        AvoidRopeBouncing();

        float desiredStomachX = ragdollScript.goStomach.transform.position.x + Defs.ropeAttachDistanceX;

        // The anchor bodies are passed in as the handler's right and left hands, and both get a
        // joint of the same length.
        ropeHandlerScript.createRope(desiredStomachX, ragdollScript.goRopeAnchorRight.GetComponent<Rigidbody2D>(), ragdollScript.goRopeAnchorLeft.GetComponent<Rigidbody2D>());

        auRope.Play();

        reachedTopRightSwingPos = false;
        ShowLeftArm(false);
        ActivateArmLimits(false);
    }

    /// <summary>
    /// Returns the unsigned angle between the holder-to-stomach vector and +x, from 0 to 180
    /// degrees, so it cannot tell above from below.
    /// </summary>
    public float GetAngleFromHolderObject()
    {
        Vector2 holderRope = ropeHandlerScript.GetHolderObjectPosition();
        Vector2 player = ragdollScript.goStomach.transform.position;
        Vector2 ropeStretch = player - holderRope;

        return Vector2.Angle(ropeStretch, Vector2.right);
    }

    void ActivateArmLimits(bool activate)
    {
    }

    /// <summary>
    /// Pumps the swing to the right. It acts only while the stomach moves right faster than 1 and
    /// below a speed limit, and only for rope angles between -105 and -50 degrees. The limit is 50
    /// for ropes up to 3 long and rises to 60 at length 9.
    /// </summary>
    void ApplySwingForce()
    {
        if(ropeHandlerScript.IsRopeActive() == true)
        {
            float ropeLength = ropeHandlerScript.GetLength();

            float maxRS = 50.0f;
            if(ropeLength > 3.0f)
            {
                maxRS = GameEngineMath.ScaleValueWithSourceClamped(ropeLength, 3.0f, 9.0f, 50.0f, 60.0f);
            }

            float absoluteSpeed = GetAbsoluteSpeed();

            if(IsSwingingToRight() == true && absoluteSpeed < maxRS)
            {
                float ropeAngle = ropeHandlerScript.GetRopeAngle();
                if(ropeAngle > -105.0f && ropeAngle < -50.0f)
                {
                    // Strength is full up to half the limit and falls to 0.25 at the limit. For
                    // example, with a limit of 55, a speed of 41.25 gives 0.625.
                    float strength = GameEngineMath.ScaleValueInvertedWithSourceClamped(absoluteSpeed, maxRS * 0.5f, maxRS, 1.0f, 0.25f);

                    if(reachedTopRightSwingPos == true)
                    {
                        strength *= 0.1f;
                    }

                    // Longer ropes push harder along +x: length 3 gives 180, length 6 gives 340,
                    // and length 9 or more gives 500.
                    float force = GameEngineMath.ScaleValueWithSourceClamped(ropeLength, 3.0f, 9.0f, 180.0f, 500.0f);

                    ragdollScript.rbStomach.AddForce(new Vector2(force * strength, 0.0f));
                }
            }
        }
    }

    /// <summary>
    /// Keeps the direction of the velocity but scales its magnitude down to 7.5; for example, a
    /// speed of 10 is multiplied by 0.75.
    /// </summary>
    void AvoidRopeBouncing()
    {
        float maxSpeed = 7.5f;
        float absoluteSpeed = ragdollScript.rbStomach.velocity.magnitude;

        if(absoluteSpeed > maxSpeed)
        {
            float factor = maxSpeed / absoluteSpeed;
            Vector2 newSpeed = ragdollScript.rbStomach.velocity * factor;

            ragdollScript.rbStomach.velocity = newSpeed;
        }
    }

    /**
     * pull back player to get rid of rope stretch
     */
    public void AvoidOverstretch()
    {
        if(ropeHandlerScript.IsRopeActive() == true)
        {
            float overlength = ropeHandlerScript.GetStretchOverlength();
            // only correct if stretching is above level
            if(overlength > 0.025f)
            {
                // An overlength of 0.05 gives 25000, and 0.1 or more gives the full 50000.
                float factor = GameEngineMath.ScaleValueWithSourceClamped(overlength, 0.0f, 0.1f, 0.0f, 50000.0f);
                float angle = ropeHandlerScript.GetRopeAngle();
                float angleInRadiant = angle * Mathf.Deg2Rad;
                Vector2 impulse = new Vector2(Mathf.Cos(angleInRadiant), Mathf.Sin(angleInRadiant));
                // The force points opposite the unit vector built from the rope angle.
                Vector2 force = impulse * factor * -1.0f;

                ragdollScript.rbStomach.AddForce(force);
            }
        }
    }

    public float GetPositionX()
    {
        return ragdollScript.goStomach.transform.position.x;
    }

    public float GetPositionY()
    {
        return ragdollScript.goStomach.transform.position.y;
    }

    public MovingDirection GetMovingDirection()
    {
        // Only an exact zero counts as None; any tiny drift reports Left or Right, and the
        // scrolling scripts act on that.
        float vx = ragdollScript.rbStomach.velocity.x;
        if(vx == 0.0f)
        {
            return MovingDirection.None;
        }

        return vx < 0.0f ? MovingDirection.Left : MovingDirection.Right;
    }

    /**
     * return meters the player has done
     */
    public float GetMetersDone()
    {
        // This can be negative when the stomach ends up left of its spawn point.
        float result = GetPositionX() - firstPositionX;

        return result;
    }

    Vector2 GetSpeed()
    {
        return ragdollScript.rbStomach.velocity;
    }

    /// <summary>
    /// Because of the ±1 thresholds, slow movement counts as neither direction.
    /// </summary>
    public bool IsSwingingToRight()
    {
        return GetSpeed().x > 1.0f;
    }

    public bool IsSwingingToLeft()
    {
        return GetSpeed().x < -1.0f;
    }

    public bool IsSwingingUpwards()
    {
        return GetSpeed().y > 1.0f;
    }

    public float GetAbsoluteSpeed()
    {
        return ragdollScript.rbStomach.velocity.magnitude;
    }

    void PlayGrunt()
    {
        if(demoMode == false)
        {
            int clips = clipGrunt.Length;
            // The int overload of Random.Range excludes its upper bound, so the index runs from 0
            // to clips − 1.
            int index = UnityEngine.Random.Range(0, clips);
            auVoice.PlayOneShot(clipGrunt[index]);
        }
    }

#region GameCenter
    /// <summary>
    /// The thresholds are cumulative: a score of 300 unlocks the first four. Every threshold
    /// reached is unlocked again on each death.
    /// </summary>
    void UnlockAchievements()
    {
        if(gameCommunication.finalScore >= 25)
        {
            GameEngineGameCenter.Instance.UnlockAchievement(Defs.achievementNewbie);
        }

        if(gameCommunication.finalScore >= 50)
        {
            GameEngineGameCenter.Instance.UnlockAchievement(Defs.achievementBeginner);
        }

        if(gameCommunication.finalScore >= 100)
        {
            GameEngineGameCenter.Instance.UnlockAchievement(Defs.achievementTalented);
        }

        if(gameCommunication.finalScore >= 250)
        {
            GameEngineGameCenter.Instance.UnlockAchievement(Defs.achievementSkilled);
        }

        if(gameCommunication.finalScore >= 500)
        {
            GameEngineGameCenter.Instance.UnlockAchievement(Defs.achievementExperienced);
        }

        if(gameCommunication.finalScore >= 1000)
        {
            GameEngineGameCenter.Instance.UnlockAchievement(Defs.achievementExpert);
        }

        if(gameCommunication.finalScore >= 2500)
        {
            GameEngineGameCenter.Instance.UnlockAchievement(Defs.achievementProfessional);
        }
    }

    void SubmitScore()
    {
        // The float score is truncated when submitted, so 99.9 is sent as 99.
        switch(Global.Instance.selectedDifficulty)
        {
            case DifficultyLevel.Easy:
                GameEngineGameCenter.Instance.SubmitScore((int)gameCommunication.finalScore, Defs.leaderboardEasy);
                break;
            case DifficultyLevel.Medium:
                GameEngineGameCenter.Instance.SubmitScore((int)gameCommunication.finalScore, Defs.leaderboardMedium);
                break;
            case DifficultyLevel.Hard:
                GameEngineGameCenter.Instance.SubmitScore((int)gameCommunication.finalScore, Defs.leaderboardHard);
                break;
        }
    }

    /// <summary>
    /// The best-score storage key reuses the current difficulty's leaderboard id. "BestScore" is
    /// used only when the difficulty matches none of the three levels.
    /// </summary>
    string GetBestScoreKey()
    {
        switch (Global.Instance.selectedDifficulty)
        {
            case DifficultyLevel.Easy:
                return Defs.leaderboardEasy;
            case DifficultyLevel.Medium:
                return Defs.leaderboardMedium;
            case DifficultyLevel.Hard:
                return Defs.leaderboardHard;
        }

        return "BestScore";
    }
    #endregion // GameCenter

    /// <summary>
    /// Receives collisions forwarded by Ragdoll. While the player is alive, any contact that is not
    /// with a BarTop-tagged object and not made by a LegPart-tagged body kills the player. Leg and
    /// bar-top contacts are survived, but they still spawn particles and, when
    /// destroyRopeOnCollision is set, drop the rope.
    /// </summary>
    void RagdollCollided(CollisionInfo info)   
    {
        float relativeVelocity = info.collision.relativeVelocity.magnitude;

        bool barTopHit = info.otherObject.CompareTag("BarTop");
        bool legHit = info.selfObject.CompareTag("LegPart");
        // BarBottom is checked only when the other object is not BarTop, and it only selects the
        // ExtendedSpeedY particle variant.
        bool barBottomHit = false;
        if (!barTopHit)
        {
            barBottomHit = info.otherObject.CompareTag("BarBottom");
        }

        if (isDead == false)
        {
            // hit the floor
            if (barTopHit == false && legHit == false)
            {
                isDead = true;
			    GameCommunication.gameOver = true;
                PlayGrunt();

                if (gameCommunication != null)
                {
                    gameCommunication.ShowSummaryWithDelay(1.25f);
                    gameCommunication.finalScore = GetMetersDone();

                    string bestScoreKey = GetBestScoreKey();
                    // The stored best is an int kept under the difficulty's key. finalScore, in
                    // meters, is compared with it, and the value written is ScoreCounter.score.
                    int bestScore = GameEngineStorage.Instance.plist.getInt(bestScoreKey, 0);
                    if (gameCommunication.finalScore > bestScore)
                    {
                        GameEngineStorage.Instance.plist.setInt(bestScoreKey, ScoreCounter.score);
                    }

                    UnlockAchievements();
                    SubmitScore();

                    // The tutorial flag is cleared only after a run beyond 50 meters, so StartMenu
                    // keeps opening the tutorial until then.
                    if (gameCommunication.finalScore > 50.0f)
                    {
                        GameEngineStorage.Instance.plist.setBool(Defs.keyNeedTutorial, false);
                    }
                }
            }

            // While alive, every contact spawns five particles. After death, ten are spawned only
            // for hits faster than 7.5 that come more than 0.75 s after the last sound.
            if (barBottomHit == true)
            {
                particleCreator.CreateExplodeAndFallDownEffectExtendedSpeedY(5, info.collision.contacts[0].point);
            }
            else
            {
                particleCreator.CreateExplodeAndFallDownEffect(5, info.collision.contacts[0].point);
            }

            if(ropeHandlerScript.IsRopeActive() == true && destroyRopeOnCollision == true)
            {
                ropeHandlerScript.DestroyRope();
            }
        }
        else
        {
            // is dead, floor hit
            if (timeSinceLastImpactSound > 0.75f && relativeVelocity > 7.5f)
            {
                if (barBottomHit == true)
                {
                    particleCreator.CreateExplodeAndFallDownEffectExtendedSpeedY(10, info.collision.contacts[0].point);
                }
                else
                {
                    particleCreator.CreateExplodeAndFallDownEffect(10, info.collision.contacts[0].point);
                }
            }
        }

        // wait 0.15 seconds for a new impact sound
        if (timeSinceLastImpactSound > 0.15f)
        {
            // The volume recovers over time: 0 at 0.15 s since the last sound and full at 1 s or
            // more, so 0.575 s gives 0.5.
            float volumeLinearTime = GameEngineMath.ScaleValueWithSourceClamped(timeSinceLastImpactSound, 0.15f, 1.0f, 0.0f, 1.0f);

            // The base volume is 1 after death, 0.35 while alive and 0.2 in demo mode.
            float volume = 1.0f;
            if(demoMode == true)
            {
                volume = 0.2f;
            }
            else if(isDead == false)
            {
                volume = 0.35f;
            }

            // Soft hits are quieter: a relative speed of 0.5 or less is silent and 6 or more is
            // full. A live hit at 3.25 with a 0.575 s gap plays at 0.35 × 0.5 × 0.5 = 0.0875
            // before the hit-count scale is applied.
            if(relativeVelocity < 6.0f)
            {
                float volumeFactor = GameEngineMath.ScaleValueWithSourceClamped(relativeVelocity, 0.5f, 6.0f, 0.0f, 1.0f);
                volume *= volumeFactor;
            }

            volume *= volumeLinearTime;

            auImpact.pitch = UnityEngine.Random.Range(0.95f, 1.05f);

            if(demoMode == false)
            {
                timesFloorHit++;
                // The first sound plays at full scale, the second at about 0.68, and the fourth
                // and later at 0.05.
                float hitVolumeScale = GameEngineMath.ScaleValueInvertedWithSourceClamped(timesFloorHit, 1.0f, 4.0f, 1.0f, 0.05f);
                volume *= hitVolumeScale;
            }

            auImpact.volume = volume;

            auImpact.Play();
            timeSinceLastImpactSound = 0;
        }
    }

    /// <summary>
    /// Only the left arm's sprite renderers are toggled; its rigidbodies stay active while it is
    /// hidden.
    /// </summary>
    void ShowLeftArm(bool show)
    {
        ragdollScript.srUpperArmLeft.enabled = show;
        ragdollScript.srLowerArmLeft.enabled = show;
        ragdollScript.srHandLeft.enabled = show;
    }
}
