/*
 * Drives the player vehicle along a track described by CurrentPartDescription. Start builds the
 * selected body and wheel models, scales movement tuning from OptionsContainer.totalAcceleration,
 * picks an IInput and starts a countdown coroutine that switches controlState from WarmUp to
 * MainGame. In MainGame, Update turns input into a target lateral position xPos, and FixedUpdate
 * applies forward, steering and jump forces in track-local space, tracks distance and shifts the
 * world back toward the origin. Collision callbacks fill the ground normal and side-obstacle flags
 * that the next physics step reads and then clears. Trigger hits either cost hp or shield charge
 * or go to CollectItem, and KillPlayer ends the run, pays out credits and saves.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterControl : MonoBehaviour
{
    /// <summary>
    /// Rigidbody cached in Start; every force, velocity read and position change of the player goes
    /// through it.
    /// </summary>
    private Rigidbody self;

    [SerializeField]
    private float forwardMult;//how much power forward moving has

    [SerializeField]
    private float steeringMult;//how much power horizontal moving has

    [SerializeField]
    private float jumpForce;//like jumping..

    [SerializeField]
    private float maxXvel;//maximum side speed of movement

    /// <summary>
    /// Chosen once in Start by GetInput; Update calls UpdateInput before NewXPos, so each frame's
    /// xPos uses freshly polled input.
    /// </summary>
    private IInput input;//related to input.

    /// <summary>
    /// Returns startMaxForwardSpeed, which Start sets to 50, so any inspector value is replaced.
    /// </summary>
    public float GetMaxForwardSpeed()
    {
        return this.startMaxForwardSpeed;
    }

    [SerializeField]
    private float boostSpeedMult;

    /// <summary>
    /// Squared boost multiplier, kept so the boost cap can be compared against a squared velocity
    /// without a square root; with totalAcceleration 0 it is 1.25 squared, 1.5625.
    /// </summary>
    [SerializeField]
    private float sqrBoost;

    /// <summary>
    /// Forward speed cap without boost, also pushed to raceBuilder every main-game step.
    /// </summary>
    public float startMaxForwardSpeed;

    [SerializeField]
    private bool collectBonuses;

    [SerializeField]
    private GameState gameState;

    [SerializeField]
    private Transform marker;

    [SerializeField]
    private Transform playerModelTransform;

    [SerializeField]
    private Follower followerCamera;

    private BonusShield shieldScript;

    private BonusGun gunScript;

    private BonusSlowmo slowmoScript;

    [SerializeField]
    private Transform wheel;

    [SerializeField]
    private float wheelRadius;

    /// <summary>
    /// Emitted by Explode when the player dies; obstacleExplosion is moved to the player and
    /// emitted by ExplodeObstacle.
    /// </summary>
    [SerializeField]
    ParticleEmitter explosionParticles;
    public ParticleEmitter obstacleExplosion;

    [SerializeField]
    private Start321Counter startCounter;

    [SerializeField]
    private string startSceneName;

    [SerializeField]
    private FullscreenFlashEffect flash;

    [SerializeField]
    private AudioSource sfxEngine;
    public AudioSource sfxExplosion;
    float initForwardMult;
    float initMaxForwardSpeed;

    public enum ControlState { WarmUp, MainGame, Pause, GameOver };

    [SerializeField]
    private GameOver gameOverScript;

    [SerializeField]
    private PauseMenu pauseMenuScript;

    [SerializeField]
    private Transform stageProgress;
    RaceBuilder raceBuilder;

    [SerializeField]
    private TextMesh jumpDebug;

    /// <summary>
    /// distance10km counts completed 10000-unit stages, while distanceTraveled holds progress
    /// inside the current stage in 100-unit steps.
    /// </summary>
    public int distance10km;
    public float distanceTraveled;

    /// <summary>
    /// Raw movement is summed here until whole 100-unit chunks can be moved into distanceTraveled;
    /// prevPosition is the position at the last main-game step and is shifted with the world when
    /// it is re-centered.
    /// </summary>
    float incDistTravel;
    Vector3 prevPosition;

    [SerializeField] private TrailRenderer trail;

    /// <summary>
    /// Set by the collision callbacks when a contact normal points almost exactly sideways in track
    /// space; they stop steering toward that side and are cleared after each main-game step and in
    /// OnCollisionExit.
    /// </summary>
    bool swObstacleRight;
    bool swObstacleLeft;
    /// <summary>
    /// Target lateral offset from the track center in track units, limited to -7.5..7.5 in Update.
    /// </summary>
    public float xPos;
    /// <summary>
    /// Starts as WarmUp, becomes MainGame in StartRace, Pause in PauseGame and GameOver in
    /// KillPlayer; only MainGame reads input and moves the player.
    /// </summary>
    public ControlState controlState;
    Vector3 startPos;
    float raceTimeStart;
    AudioSource sound;

    [SerializeField]
    AudioClip bonusCollect;

    [SerializeField]
    AudioClip coinCollect;

    bool swCanJump;
    /// <summary>
    /// jumpVector is the normalized sum of upward contact normals from the latest collision
    /// callbacks, newJumpVector the running sum; a y above 0.02 is treated as standing on ground,
    /// and both are zeroed each main-game step so that without fresh contacts the player counts as
    /// airborne.
    /// </summary>
    Vector3 jumpVector = Vector3.zero;
    Vector3 newJumpVector = Vector3.zero;
    AirTimer airTimer;

    void Start()
    {
        this.trail.time = 0;
        AchievementStats.Init();
        AchievementManager a = (AchievementManager)FindObjectOfType(typeof(AchievementManager));
        if (a != null)
        {
            a.ResetCollectedAchievements();
        }

        // Scales the inspector jump force by 1 + totalAcceleration / 15, so higher acceleration
        // also jumps harder.
        this.jumpForce *= (1 + OptionsContainer.totalAcceleration / 15);

        // Requires a scene object named "sounds" with an AudioSource; pickup clips are played
        // through it.
        sound = GameObject.Find("sounds").GetComponent<AudioSource>();

        airTimer = gameObject.GetComponent<AirTimer>();

        distance10km = 0;
        distanceTraveled = 0;
        incDistTravel = 0;

        shieldScript = GetComponent<BonusShield>();
        gunScript = GetComponent<BonusGun>();
        slowmoScript = GetComponent<BonusSlowmo>();

        // Base tuning grows linearly with totalAcceleration: at 0 the values are forwardMult 10,
        // steeringMult 40, boostSpeedMult 1.25; at 1 they are 19, 120 and 1.375.
        startMaxForwardSpeed = 50;

        forwardMult = 10 * (1 + 0.9f * OptionsContainer.totalAcceleration);
        steeringMult = 40 * (1 + 2f * OptionsContainer.totalAcceleration);

        boostSpeedMult = 1.25f + 0.125f * OptionsContainer.totalAcceleration;
        sqrBoost = boostSpeedMult * boostSpeedMult;

        // The chosen body is parented under playerModelTransform with a zeroed local pose, and its
        // renderers are kept so the hit flash and KillPlayer can act on them.
        GameObject g = (GameObject)Instantiate(OptionsContainer.body, Vector3.zero, Quaternion.identity);
        g.transform.parent = playerModelTransform;
        g.transform.localPosition = Vector3.zero;
        g.transform.localRotation = Quaternion.identity;
        modelMeshRenderers = new List<MeshRenderer>();
        foreach (MeshRenderer m in g.GetComponentsInChildren<MeshRenderer>())
        {
            modelMeshRenderers.Add(m);
        }
        // The wheel model is attached the same way under the wheel transform, adding its renderers
        // to the same list.
        g = (GameObject)Instantiate(OptionsContainer.wheel, Vector3.zero, Quaternion.identity);
        g.transform.parent = wheel;
        g.transform.localPosition = Vector3.zero;
        g.transform.localRotation = Quaternion.identity;
        foreach (MeshRenderer m in g.GetComponentsInChildren<MeshRenderer>())
        {
            modelMeshRenderers.Add(m);
        }

        controlState = ControlState.WarmUp;
        startCounter.gameObject.SetActive(true);
        startCounter.Begin();
        // The wait is one counter cycle (stay, fade in, fade out, after fade) times
        // strCounters.Length - 1; with four strings and one second per cycle, MainGame starts
        // after three seconds.
        StartCoroutine(StartRace((startCounter.stayTime + startCounter.fadeInTime + startCounter.fadeOutTime + startCounter.afterFadeTime) * (startCounter.strCounters.Length - 1)));

        input = GetInput();

        initForwardMult = forwardMult;
        initMaxForwardSpeed = startMaxForwardSpeed;

        // Start positions are read from the rigidbody so distance tracking begins at the spawn
        // point.
        self = rigidbody;

        prevPosition = self.position;

        startPos = self.position;

        // A RaceBuilder must exist in the scene; it is used here and on every main-game step
        // without a null check.
        raceBuilder = (RaceBuilder)FindObjectOfType(typeof(RaceBuilder));

        raceBuilder.currentMaxForwardSpeed = GetMaxForwardSpeed();
    }

    [SerializeField]
    private TextMesh txtCalibration;

    /// <summary>
    /// Maps OptionsContainer.control to an IInput; the segmentation and camera inputs also get the
    /// calibration text mesh, and any other value falls back to keyboard input.
    /// </summary>
    private IInput GetInput()
    {
        if (OptionsContainer.control == OptionsContainer.Controls.KeyboardControl)
        {
            return new KeyboardInput();
        }
        else if (OptionsContainer.control == OptionsContainer.Controls.TouchControl)
        {
            return new TouchInput();
        }
        else if (OptionsContainer.control == OptionsContainer.Controls.TouchControlTap)
        {
            return new TouchTapInput();
        }
        else if (OptionsContainer.control == OptionsContainer.Controls.SegmentControl)
        {
            SegmentationInput inp = new SegmentationInput();
            inp.txtCalibration = txtCalibration;
            return inp;
        }
        else if (OptionsContainer.control == OptionsContainer.Controls.CameraControl)
        {
            FaceInput inp = new FaceInput();
            inp.txtCalibration = txtCalibration;
            return inp;
        }
        else
        {
            return new KeyboardInput();
        }
    }

    private void Explode()
    {
        // The integer overload of Random.Range excludes its upper bound, so three to five
        // particles are emitted.
        explosionParticles.Emit(UnityEngine.Random.Range(3, 6));
    }

    private void Reload()
    {
        Application.LoadLevel(startSceneName);
    }

    /// <summary>
    /// The fall check and wheel spin run in every state, while movement runs only in MainGame.
    /// </summary>
    void FixedUpdate()
    {

        Vector3 selfPosition = self.position;

        // Falling below y -20 ends the run; KillPlayer does nothing outside MainGame.
        if (selfPosition.y < -20)
        {
            KillPlayer();
        }

        // rotate wheels
        wheel.localRotation = Quaternion.Euler(Time.deltaTime * self.velocity.magnitude * 360 / (2 * Mathf.PI * wheelRadius), 0, 0) * wheel.localRotation;

        // Wheel spin in degrees is distance this step over circumference times 360; at speed 10,
        // radius 0.5 and a 0.02 step that is 0.2 / 3.14 * 360, about 22.9 degrees.
        switch (controlState)
        {
            case ControlState.WarmUp:
                break;
            case ControlState.MainGame:
                MainGameControlsUpdate ();
                UpdateSFXEngine();
                break;
            case ControlState.Pause:
                break;
            case ControlState.GameOver:
                break;
            default:
                break;
        }
    }

    void Update()
    {
        if (controlState == ControlState.MainGame)
        {
            // Key-up holds for one frame only, so it is read here and not in the physics step.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                PauseGame();
                return;
            }
            input.UpdateInput();
            xPos = input.NewXPos(xPos);
            xPos = Mathf.Clamp(xPos, -7.5f, 7.5f);
        }
    }

    /// <summary>
    /// One physics step of the race: re-center the world if needed, count distance, apply forward
    /// force against a speed cap, limit and apply steering, jump, advance track parts, then clear
    /// contact data for the next collision callbacks.
    /// </summary>
    void MainGameControlsUpdate()
    {
        Vector3 forwardVector = Vector3.zero;

        raceBuilder.currentMaxForwardSpeed = startMaxForwardSpeed;
        // Speed is the velocity component along the track forward direction, the rotation
        // forwardDir applied to Vector3.forward.
        AchievementStats.Speed = Vector3.Project(self.velocity, CurrentPartDescription.forwardDir * Vector3.forward).magnitude;
        AchievementStats.TotalGameTime += Time.deltaTime;
        // Beyond 4000 units from the origin (squared 16000000) everything is shifted horizontally
        // so the player lands at x = z = 0 with height kept; every system that stores world
        // positions gets the same vector, and prevPosition too, so the shift is not counted as
        // distance.
        if (self.position.sqrMagnitude > 16000000)
        {
            Vector3 translationVector = new Vector3(-self.position.x, 0, -self.position.z);
            prevPosition += translationVector;
            CurrentPartDescription.Translate(translationVector);
            ((MissileLaunchersManager)FindObjectOfType(typeof(MissileLaunchersManager))).Translate(translationVector);
            raceBuilder.Translate(translationVector);

            Bullet[] bullets = FindObjectsOfType<Bullet>();
            foreach (Bullet b in bullets)
            {
                b.Translate(translationVector);
            }

            self.position = self.position + translationVector;
            if (followerCamera != null)
            {
                followerCamera.transform.position = followerCamera.transform.position + translationVector;
            }
        }

        //track distance

        incDistTravel += (self.position - prevPosition).magnitude;

        // Roof distance counts only above height 15 while grounded.
        if (self.position.y > 15 && jumpVector.y > 0.02f)
        {
            AchievementStats.DistanceOnRoof += (self.position - prevPosition).magnitude;
        }

        AchievementStats.DistanceNoCollisions += (self.position - prevPosition).magnitude;

        prevPosition = self.position;

        // Moves distance in 100-unit chunks: 250 pending adds 200 and leaves 50. The progress bar
        // is x = distanceTraveled / 10000 clamped to 0..1 and only grows; past 10000 the stage
        // counter rises, the remainder carries over and the bonus minimum falls, e.g. 200 / 5 + 10
        // = 50 after one stage and 30 after six.
        while (incDistTravel > 100)
        {
            distanceTraveled += 100;
            if (Mathf.Clamp01(distanceTraveled / 10000) > stageProgress.localScale.x)
            {
                stageProgress.localScale = new Vector3(Mathf.Clamp01(distanceTraveled / 10000), 1, 1);
            }
            if (distanceTraveled > 10000)
            {
                raceBuilder.overrideNextBlock = true;

                distance10km++;
                distanceTraveled -= 10000;
                raceBuilder.minNormalBonuses = (int)(200f / (distance10km + 4) + 10);
            }
            incDistTravel -= 100;
        }

        // While boosting the cap is boostSpeedMult times startMaxForwardSpeed, e.g. 1.25 * 50 =
        // 62.5; below it the player accelerates, at or above it an equal reverse acceleration
        // holds speed near the cap. The trail lifetime grows toward 0.2 at a third per second, and
        // SpeedDuration counts only unbroken boost time.
        if (input.SpeedUp())
        {
            trail.time = Mathf.MoveTowards(trail.time, 0.2f, Time.deltaTime / 3);
            AchievementStats.SpeedDuration += Time.deltaTime;

            if (Vector3.Project(self.velocity, CurrentPartDescription.forwardDir * Vector3.forward).sqrMagnitude < sqrBoost * startMaxForwardSpeed * startMaxForwardSpeed)
            {
                self.AddForce((forwardMult) * (CurrentPartDescription.forwardDir * Vector3.forward), ForceMode.Acceleration);

            }
            else
            {
                self.AddForce(-(forwardMult) * (CurrentPartDescription.forwardDir * Vector3.forward), ForceMode.Acceleration);
            }
        }
        else
        {
            trail.time = Mathf.MoveTowards(trail.time, 0, Time.deltaTime / 3);
            AchievementStats.SpeedDuration = 0;

            if (Vector3.Project(self.velocity, CurrentPartDescription.forwardDir * Vector3.forward).sqrMagnitude < startMaxForwardSpeed * startMaxForwardSpeed)
            {
                self.AddForce((forwardMult) * (CurrentPartDescription.forwardDir * Vector3.forward), ForceMode.Acceleration);
            }
            else
            {
                self.AddForce(-(forwardMult) * (CurrentPartDescription.forwardDir * Vector3.forward), ForceMode.Acceleration);
            }
        }

        // Lateral speed is capped in track space: velocity is rotated into track-local axes, x is
        // clamped to maxXvel and the vector is rotated back with y and z unchanged.
        if (Mathf.Abs((Quaternion.Inverse(CurrentPartDescription.forwardDir) * self.velocity).x) > maxXvel)
        {
            self.velocity = (CurrentPartDescription.forwardDir) * new Vector3(Mathf.Clamp((Quaternion.Inverse(CurrentPartDescription.forwardDir) * self.velocity).x, -maxXvel, maxXvel),
                                                                              (Quaternion.Inverse(CurrentPartDescription.forwardDir) * self.velocity).y,
                                                                              (Quaternion.Inverse(CurrentPartDescription.forwardDir) * self.velocity).z);
        }

        // Steering is applied when the right side is free, lateral speed is under the cap and the
        // target is not left of the current position by more than 0.05, or the mirrored case on
        // the left. The force is a spring-damper: clamped offset times steeringMult minus ten
        // times lateral speed, e.g. offset 2, steeringMult 40, lateral speed 3 gives 80 - 30 = 50.
        if (((!swObstacleRight) && (Quaternion.Inverse(CurrentPartDescription.forwardDir) * self.velocity).x < maxXvel && xPos > CurrentPartDescription.XPosOnTrack(self.position) - 0.05f) || (!swObstacleLeft && (Quaternion.Inverse(CurrentPartDescription.forwardDir) * self.velocity).x > -maxXvel && xPos < CurrentPartDescription.XPosOnTrack(self.position) + 0.05f))
        {
            forwardVector = (CurrentPartDescription.forwardDir) *
                new Vector3(Mathf.Clamp(xPos - CurrentPartDescription.XPosOnTrack(self.position), -4, 4) * steeringMult
                    - 10 * (Quaternion.Inverse(CurrentPartDescription.forwardDir) * self.velocity).x,
                            0,
                            0);
            // On curved parts a centripetal term v squared over r is added along track right, with
            // r the distance to rotationCenterPoint and the sign set by isCW; v 40 and r 200 give
            // 8.
            if (CurrentPartDescription.isCircular)
            {
                forwardVector += (CurrentPartDescription.forwardDir) * ((Vector3.Project(self.velocity, CurrentPartDescription.forwardDir * Vector3.forward).sqrMagnitude / (self.position - CurrentPartDescription.rotationCenterPoint).magnitude) * (CurrentPartDescription.isCW ? 1 : -1) * Vector3.right);
            }

            self.AddForce(forwardVector, ForceMode.Acceleration);
        }

        // Jumping needs ground contact; the small MovePosition lifts the body 0.05 along the
        // ground normal before the velocity kick along that normal.
        if (input.Jump() && jumpVector.y > 0.02f)
        {
            self.MovePosition(self.position + jumpVector * 0.05f);

            self.velocity += jumpVector * jumpForce;
            swCanJump = false;
        }

        // Once the player leaves the current part the builder advances, so the marker and
        // direction below already use the new part.
        if (!CurrentPartDescription.PointOnTrack(self.position))
        {
            raceBuilder.MoveToNextPart();
        }

        // The marker sits at the track center at the player's height, offset xPos sideways and 3
        // units ahead.
        marker.position = CurrentPartDescription.CenteredZeroPoint(self.position) + new Vector3(0, self.position.y, 0) + (CurrentPartDescription.forwardDir) * new Vector3(xPos, 0, 3);

        CurrentPartDescription.UpdateDirection(self.position);
        self.rotation = CurrentPartDescription.forwardDir;

        // Contact data is cleared here because collision callbacks run after this step and rebuild
        // it for the next one.
        newJumpVector = Vector3.zero;

        swObstacleLeft = false;
        swObstacleRight = false;

        // The visual model turns only above speed 0.5, leaning its up vector by the steering
        // force; the slerp factor 1 - damp^dt does not depend on frame rate, e.g. damp 0.01 and dt
        // 0.02 give about 0.088.
        if (self.velocity.sqrMagnitude > 0.25f)
        {
            playerModelTransform.rotation = Quaternion.Slerp(playerModelTransform.rotation, Quaternion.LookRotation(self.velocity, Vector3.up + forwardVector / steeringMult), 1 - Mathf.Pow(damp, Time.deltaTime));
        }

        if (jumpVector.y > 0.02f)
        {
            airTimer.stopCounting = true;
        }
        else
        {
            airTimer.startCounting = true;
        }

        jumpVector = Vector3.zero;
    }

    /// <summary>
    /// Share of the rotation gap left after one second of model smoothing.
    /// </summary>
    [SerializeField]
    private float damp = 0.01f;

    void UpdateSFXEngine()
    {
        // Pitch is 0.2 plus forward track speed over 300, scaled by timeScale so slow motion
        // lowers it; speed 60 gives 0.4.
        sfxEngine.audio.pitch = (0.2f + (Quaternion.Inverse(CurrentPartDescription.forwardDir) * self.velocity).z / 300) * Time.timeScale;
    }

    public void UnmuteEngine()
    {
        sfxEngine.audio.mute = false;
    }

    /// <summary>
    /// With tap controls a TapButtonsConfig must exist, as its object is hidden without a null
    /// check; the engine is muted and the pause menu shown.
    /// </summary>
    public void PauseGame()
    {
        if (OptionsContainer.control == OptionsContainer.Controls.TouchControlTap)
        {
            TapButtonsConfig c = (TapButtonsConfig)FindObjectOfType(typeof(TapButtonsConfig));
            c.gameObject.SetActive(false);
        }
        controlState = CharacterControl.ControlState.Pause;
        sfxEngine.audio.mute = true;
        pauseMenuScript.Show();
    }


    /// <summary>
    /// Going to the background pauses only during MainGame, so warm-up and game-over screens are
    /// left alone.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == true && controlState == CharacterControl.ControlState.MainGame)
        {
            PauseGame();
        }
    }

    private List<MeshRenderer> modelMeshRenderers;

    /// <summary>
    /// Upward normals (y above 0.5) are summed into the ground vector; a normal pointing almost
    /// fully left in track space means an obstacle on the right, and the reverse for the left. With
    /// no upward contacts jumpVector becomes zero.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        foreach (ContactPoint contactPoint in collision)
        {
            if (contactPoint.normal.y > 0.5f)
            {
                newJumpVector += contactPoint.normal;
            }
            if ((Quaternion.Inverse(CurrentPartDescription.forwardDir) * contactPoint.normal).x < -0.99f)
            {
                swObstacleRight = true;
            }
            if ((Quaternion.Inverse(CurrentPartDescription.forwardDir) * contactPoint.normal).x > 0.99f)
            {
                swObstacleLeft = true;
            }
        }
        jumpVector = newJumpVector.normalized;

        swCanJump = true;
    }

    /// <summary>
    /// Same handling as OnCollisionEnter, so lasting contacts keep the ground vector and side flags
    /// set every physics step.
    /// </summary>
    private void OnCollisionStay(Collision collision)
    {
        foreach (ContactPoint contactPoint in collision)
        {
            if (contactPoint.normal.y > 0.5f)
            {
                newJumpVector += contactPoint.normal;
            }
            if ((Quaternion.Inverse(CurrentPartDescription.forwardDir) * contactPoint.normal).x < -0.99f)
            {
                swObstacleRight = true;
            }
            if ((Quaternion.Inverse(CurrentPartDescription.forwardDir) * contactPoint.normal).x > 0.99f)
            {
                swObstacleLeft = true;
            }
        }
        jumpVector = newJumpVector.normalized;

        swCanJump = true;
    }

    /// <summary>
    /// Clears the side flags at once; jumpVector is only cleared at the next main-game step.
    /// </summary>
    private void OnCollisionExit()
    {
        swCanJump = false;
        swObstacleLeft = false;
        swObstacleRight = false;
    }

    /// <summary>
    /// Any hit resets the no-collision distance, even when shielded. Without shield charges or
    /// invincibility, DeathZone costs speed / 80 hp (speed 40 costs 0.5), DeathZone2 twice that and
    /// Missile a flat 1; otherwise the shield takes the same amount. Other tags go to CollectItem.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        switch (other.tag)
        {
            case "DeathZone":
                AchievementStats.DistanceNoCollisions = 0;
                if (shieldScript.remainingCollisions == 0 && shieldScript.invincibilityTime <= 0)
                {
                    gameState.hp -= self.velocity.magnitude / 80f;
                    if (gameState.hp <= 0)
                    {
                        KillPlayer();
                    }
                    else
                    {
                        ExplodeObstacle(other.gameObject);
                        sfxExplosion.audio.PlayOneShot(sfxExplosion.audio.clip, sfxExplosion.audio.volume);
                        flash.gameObject.SetActive(true);
                        flash.Flash(modelMeshRenderers);
                    }
                }
                else
                {
                    ExplodeObstacle(other.gameObject);
                    sfxExplosion.audio.PlayOneShot(sfxExplosion.audio.clip, sfxExplosion.audio.volume);
                    shieldScript.Hit(self.velocity.magnitude / 80f);
                }
                break;

            case "DeathZone2":
                AchievementStats.DistanceNoCollisions = 0;
                if (shieldScript.remainingCollisions == 0 && shieldScript.invincibilityTime <= 0)
                {
                    gameState.hp -= 2f * self.velocity.magnitude / 80f;
                    if (gameState.hp <= 0)
                    {
                        KillPlayer();
                    }
                    else
                    {
                        ExplodeObstacle(other.gameObject);
                        sfxExplosion.audio.PlayOneShot(sfxExplosion.audio.clip, sfxExplosion.audio.volume);
                        flash.gameObject.SetActive(true);
                        flash.Flash(modelMeshRenderers);
                    }
                }
                else
                {
                    ExplodeObstacle(other.gameObject);
                    sfxExplosion.audio.PlayOneShot(sfxExplosion.audio.clip, sfxExplosion.audio.volume);
                    shieldScript.Hit(2f * self.velocity.magnitude / 80f);
                }
                break;
            case "Missile":
                AchievementStats.DistanceNoCollisions = 0;
                if (shieldScript.remainingCollisions == 0 && shieldScript.invincibilityTime <= 0)
                {
                    gameState.hp -= 1;
                    if (gameState.hp <= 0)
                    {
                        KillPlayer();
                    }
                    else
                    {
                        sfxExplosion.audio.PlayOneShot(sfxExplosion.audio.clip, sfxExplosion.audio.volume);
                        flash.gameObject.SetActive(true);
                        flash.Flash(modelMeshRenderers);
                    }
                }
                else
                {
                    shieldScript.Hit(1);
                }
                break;
            default:
                CollectItem(other.gameObject);
                break;
        }
    }

    /// <summary>
    /// Disables the obstacle's parent when it has one, so the whole group disappears, then emits
    /// particles at the player, cuts speed by 30% and counts the kill.
    /// </summary>
    void ExplodeObstacle(GameObject obstacle)
    {
        Transform t = obstacle.transform;
        if (t.parent != null)
        {
            t = t.parent;
        }
        t.gameObject.SetActive(false);
        obstacleExplosion.transform.position = self.position;
        obstacleExplosion.Emit(3);
        self.velocity *= 0.7f;
        AchievementStats.ObstaclesDestroyed ++;
    }

    /// <summary>
    /// Acts only from MainGame and then sets GameOver, so repeated calls do nothing. The game-over
    /// screen gets the old credits before OptionsContainer is updated; credits grow by floor(points
    /// / 10), e.g. 257 points give 25, and the high score and stats are saved.
    /// </summary>
    private void KillPlayer()
    {
        if (controlState == ControlState.MainGame)
        {
            if(FindObjectOfType(typeof(TapButtonsConfig)) != null)
            {
                ((TapButtonsConfig)FindObjectOfType(typeof(TapButtonsConfig))).gameObject.SetActive(false);
            }
            foreach (MeshRenderer m in modelMeshRenderers)
            {
                m.enabled = false;
            }
            sfxEngine.audio.loop = false;
            sfxEngine.audio.Stop();
            sfxExplosion.audio.PlayOneShot(sfxExplosion.audio.clip, sfxExplosion.audio.volume);
            gunScript.StopShooting();
            GetComponent<BonusMagnet>().enabled = false;
            self.velocity = Vector3.zero;
            self.isKinematic = true;
            collider.enabled = false;
            gameObject.GetComponent<BonusMagnet>().DisablePowerUp();
            controlState = ControlState.GameOver;

            playerModelTransform.localRotation = Quaternion.identity;

            gameOverScript.Set(OptionsContainer.credits,
                                Mathf.FloorToInt(OptionsContainer.credits + gameState.points / 10),
                                gameState.points,
                                gameState.points > OptionsContainer.highscore);
            OptionsContainer.credits += Mathf.FloorToInt(gameState.points / 10);
            if (gameState.points > OptionsContainer.highscore)
            {
                OptionsContainer.highscore = gameState.points;
            }
            OptionsContainer.SaveOptions();

            AchievementStats.SavePersistentStats();

            Explode();
        }
    }

    [SerializeField] BonusGUIText bonusTextScript;

    /// <summary>
    /// Does nothing when collectBonuses is off, and unknown tags are ignored. Each known pickup is
    /// deactivated and plays a sound; ScoreMultX2 doubles the current multiplier, so two pickups
    /// turn 1 into 4.
    /// </summary>
    private void CollectItem(GameObject item)
    {
        if (!collectBonuses)
        {
            return;
        }
        switch (item.tag)
        {

            case "Coin50":
                gameState.CollectCoin(50);
                item.SetActive(false);
                sound.PlayOneShot(bonusCollect, sound.volume);
                bonusTextScript.ShowText("50 coins");
                break;
            case "Coin":
                gameState.CollectCoin(1);
                item.SetActive(false);
                sound.PlayOneShot(coinCollect, sound.volume);
                break;
            case "Magnet":
                gameObject.GetComponent<BonusMagnet>().CollectPowerUp();
                item.SetActive(false);
                sound.PlayOneShot(bonusCollect, sound.volume);
                bonusTextScript.ShowText("Magnet");
                break;
            case "ScoreMultX2":
                gameState.multiplier *= 2;
                AchievementStats.Mult = gameState.multiplier;
                item.SetActive(false);
                sound.PlayOneShot(bonusCollect, sound.volume);
                bonusTextScript.ShowText("Multiplier X 2");
                break;
            case "Shield":
                shieldScript.CollectShiled();
                item.SetActive(false);
                sound.PlayOneShot(bonusCollect, sound.volume);
                bonusTextScript.ShowText("Shield");
                break;
            case "Invincibility":
                shieldScript.CollectInvincibility();
                item.SetActive(false);
                sound.PlayOneShot(bonusCollect, sound.volume);
                bonusTextScript.ShowText("Invincibility");
                break;
            case "Weapon":
                gunScript.CollectGun();
                item.SetActive(false);
                sound.PlayOneShot(bonusCollect, sound.volume);
                bonusTextScript.ShowText("Weapon");
                break;
            case "Slowmo":
                slowmoScript.StartSlow();
                item.SetActive(false);
                sound.PlayOneShot(bonusCollect, sound.volume);
                bonusTextScript.ShowText("Slow motion");
                break;
        }
    }

    /// <summary>
    /// Waits out the countdown in scaled time, then records the race start time and enables
    /// main-game control.
    /// </summary>
    private IEnumerator StartRace(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        raceTimeStart = Time.timeSinceLevelLoad;
        controlState = ControlState.MainGame;
    }
}
