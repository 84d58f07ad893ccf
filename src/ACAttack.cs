/*
 * Runs the rider's combat, trick and steering logic on one Animation component. It also keeps
 * health, bonus and invincibility timers, and plays sounds on two AudioSources. Start derives
 * stats from AllStatsManager and finds the overlay, input, health bar, bonus bar, ranking and
 * pause menu objects; every other method depends on those lookups. Each frame, Update plays the
 * opening clip and any respawn sound, then returns until SetActive(true). After that it counts
 * down timers, tracks airtime, regenerates health, handles crash recovery, resolves punches, kicks
 * and weapon attacks against the ACPlayer's nearer enemy, scores tricks into the ranking and bonus
 * bar, and picks the steering or drive-loop pose. Other objects change its state through OnHit,
 * Crash, SetInNitro, SetCanSteer, SetCanDrive and SetRespawned.
 */
using UnityEngine;
using System;

public class ACAttack : MonoBehaviour
{
    /// <summary>
    /// Reach for punches, kicks and weapon kills. Update squares it and compares it with squared
    /// distances, so 3.0 allows hits up to a squared distance of 9.
    /// </summary>
    public float m_AttackDistance = 3.0f;
    public int m_AttackScore = 10;
    /// <summary>
    /// Awarded instead of m_AttackScore when the struck enemy reports HasCrashed right after the
    /// hit.
    /// </summary>
    public int m_CrashScore = 50;
    /// <summary>
    /// Fractional points build up at this rate and are paid one at a time. At 10 per second, one
    /// point comes roughly every tenth of a second.
    /// </summary>
    public int m_TrickScorePerSecond = 10;
    /// <summary>
    /// CrashSound compares the squared parent velocity with this value squared. At 90, a speed of
    /// 100 (squared 10000, over 8100) picks the wreck clip.
    /// </summary>
    public float m_WreckVelocity = 90f;
    /// <summary>
    /// Start multiplies this by (1 + offense / 5) to set the kick-right and punch-left clip speeds.
    /// Offense 5 with 2.0 gives a speed of 4.
    /// </summary>
    public float m_AttackSpeed = 2.0f;
    /// <summary>
    /// Start overwrites this with maxHitPoints. Regeneration and crash recovery refill health up to
    /// this value.
    /// </summary>
    public int m_HitPoints = 5;

    /// <summary>
    /// Compared with speed after Update scales it by 3.6. Tricks start only above this value and
    /// are cancelled below it.
    /// </summary>
    public float m_MinTrickSpeed = 10f;
    public int trickIncrement = 2;
    /// <summary>
    /// setHealth turns this into the regen delay (healthRegenTime - defense * 0.4) * 0.5. With 5
    /// and defense 2, that is (5 - 0.8) * 0.5 = 2.1 seconds per point.
    /// </summary>
    public float healthRegenTime = 5.0f;
    /// <summary>
    /// Start scales this by (1 + stamina * 0.5). Stamina 2 turns 10 seconds into 20, the most a
    /// trick can last before Update cancels it.
    /// </summary>
    public float maxStuntTime = 10.0f;
    /// <summary>
    /// Each start/end pair marks the window, in clip seconds, inside which a trick clip ping-pongs.
    /// Start subtracts each pair into a length; equal values give a window of zero length.
    /// </summary>
    public float driftLoopStartTime = 0.01f;
    public float driftLoopEndTime = 0.01f;
    public float wheelieLoopStartTime = 0.01f;
    public float wheelieLoopEndTime = 0.01f;
    public float rideLoopStartTime = 0.01f;
    public float rideLoopEndTime = 0.01f;
    public float stoppie180LoopStartTime = 0.01f;
    public float stoppie180LoopEndTime = 0.01f;
    public float drift180LoopStartTime = 0.01f;
    public float drift180LoopEndTime = 0.01f;
    public float highchairLoopStartTime = 0.01f;
    public float highchairLoopEndTime = 0.01f;
    public float flamingoLoopStartTime = 0.01f;
    public float flamingoLoopEndTime = 0.01f;
    public float spreaderLoopStartTime = 0.01f;
    public float spreaderLoopEndTime = 0.01f;
    public float highchairendoLoopStartTime = 0.01f;
    public float highchairendoLoopEndTime = 0.01f;
    public float end180burnLoopStartTime = 0.01f;
    public float end180burnLoopEndTime = 0.01f;
    public float s5050LoopStartTime = 0.01f;
    public float s5050LoopEndTime = 0.01f;
    public float nostandupwheelieLoopStartTime = 0.01f;
    public float nostandupwheelieLoopEndTime = 0.01f;
    public float nositdownwheelieLoopStartTime = 0.01f;
    public float nositdownwheelieLoopEndTime = 0.01f;
    public float tankstandLoopStartTime = 0.01f;
    public float tankstandLoopEndTime = 0.01f;
    public float apehangerLoopStartTime = 0.01f;
    public float apehangerLoopEndTime = 0.01f;
    public float skiLoopStartTime = 0.01f;
    public float skiLoopEndTime = 0.01f;
    public float switchbackLoopStartTime = 0.01f;
    public float switchbackLoopEndTime = 0.01f;
    /// <summary>
    /// Start replaces every one of these with its pair's end minus start before Update reads them,
    /// so these initial values never reach the loop logic.
    /// </summary>
    private float driftTime = 0.02f;
    private float wheelieTime = 0.05f;
    private float rideTime = 0.05f;
    private float stoppie180Time = 0.05f;
    private float drift180Time = 0.05f;
    private float highchairTime = 0.05f;
    private float flamingoTime = 0.05f;
    private float spreaderTime = 0.02f;
    private float highchairendoTime = 0.02f;
    private float end180burnTime = 0.05f;
    private float s5050Time = 0.05f;
    private float nostandupwheelieTime = 0.05f;
    private float nositdownwheelieTime = 0.05f;
    private float tankstandTime = 0.05f;
    private float apehangerTime = 0.05f;
    private float skiTime = 0.05f;
    private float switchbackTime = 0.02f;

    /// <summary>
    /// The weapon arrays for each side are indexed together by the selected weapon minus one. Each
    /// rider-animation and attack-moment array must be at least as long as its Animation array.
    /// </summary>
    public Animation[] leftWeaponAnimations;
    public string[] leftWeaponRiderAnimations;
    public float[] leftWeaponAttackMoments;
    public Animation[] rightWeaponAnimations;
    public string[] rightWeaponRiderAnimations;
    public float[] rightWeaponAttackMoments;
    /// <summary>
    /// Optional. When set, it receives DoBounce on a landing from more than 0.4 units above the
    /// landing point.
    /// </summary>
    public CarDamage DeformScript;
    public Transform m_AttackPosition;
    /// <summary>
    /// Clip names for tricks. A trick press picks a random entry from a prefix of this list whose
    /// size grows with the stunts stat.
    /// </summary>
    public string[] tricks;
    public AudioClip m_TrickClip;
    public AudioClip m_PunchClip;
    public AudioClip m_KickClip;
    public AudioClip m_CrashClip;
    public AudioClip m_WreckClip;
    public AudioClip nitroClip;
    public AudioClip m_RespawnClip;
    public AudioClip m_LandClip;
    public AudioClip m_AwardPointsClip;

    public AudioClip m_MetalScratch;
    public bool trickOverride = false;
    /// <summary>
    /// While set, OnHit returns at once, just as it does while invincibleTimer is above zero.
    /// </summary>
    public bool invincible = false;
    /// <summary>
    /// Raises each bonus bar increment from 1 to 100.
    /// </summary>
    public bool testBonusMode = false;
    /// <summary>
    /// Passed to ShowNitroFlame as the flame's offset from this object.
    /// </summary>
    public Vector3 nitroFlameOffset;

    bool m_bIsAttackingRight;
    bool m_bIsAttackingLeft;
    bool m_bIsTricking;
    /// <summary>
    /// Trick playback state. m_fTrickCurrentTime shadows the clip playhead, and the loop start and
    /// length fields bound the ping-pong window chosen when the clip starts.
    /// </summary>
    float m_fTrickLength;
    float m_fTrickLoopStartTime;
    float m_fTrickLoopLength;
    float m_fTrickCurrentTime;
    /// <summary>
    /// Empty until the first trick press. Until then, cancelTrick asks IsPlaying with an empty
    /// name.
    /// </summary>
    string trickAnim = string.Empty;

    /// <summary>
    /// Set by Crash. While set, Update runs only its early steps for 0.2 seconds and then switches
    /// to m_bRecovering.
    /// </summary>
    public bool m_bCrashed;
    bool m_bRecovering;

    ranking m_Ranking;
    Rigidbody m_RigidBody;
    /// <summary>
    /// Current health, shown on healthBar and lowered one point per hit by OnHit.
    /// </summary>
    int m_iHitPoints;
    /// <summary>
    /// Set by OnHit. It blocks CanTurn until neither drive-hit clip is playing.
    /// </summary>
    bool m_bIsHit;
    float m_fCrashTime;
    /// <summary>
    /// Created in Start. This main source carries crash, trick, punch, nitro, respawn and landing
    /// clips, and OnHit stops it.
    /// </summary>
    AudioSource m_AudioSource;
    /// <summary>
    /// Second source, forced to non-looping, for point pings and metal scrapes, so they do not
    /// replace the main source's clip.
    /// </summary>
    AudioSource m_AudioSourceNonLoop;
    pauseMenu m_PauseMenu;
    ACInput input;
    HealthBarSlider healthBar;
    BonusBarSlider bonusBar;
    bool inNitro = false;
    bool isAttacking;
    bool isAttackingWithWeapon;
    bool isAttackingWithWeaponRight;
    /// <summary>
    /// Seconds left before a weapon attack starts killing. It is taken from the weapon's
    /// attack-moment entry and counted down each frame.
    /// </summary>
    float nextWeaponAttackMoment;
    /// <summary>
    /// Forward speed along the parent's local z axis, scaled by 3.6 (metres per second to
    /// kilometres per hour). It is negative when rolling backwards.
    /// </summary>
    float speed;
    /// <summary>
    /// isActive gates nearly all of Update. canSteer and canDrive are set from outside, and Update
    /// treats both being false as airborne.
    /// </summary>
    bool isActive;
    bool canSteer;
    bool canDrive;

    /// <summary>
    /// Countdown to the next regenerated point. setHealth resets it on every health change.
    /// </summary>
    float curHealthRegenTime;
    /// <summary>
    /// Fractional point accumulators. trickScore follows the active trick, and reverseTrickScore
    /// follows the stoppie 180 clip.
    /// </summary>
    float trickScore;
    float reverseTrickScore;
    /// <summary>
    /// Update plays this once, on the first frame. SetRespawned swaps it to idle, which only
    /// matters before that play, since this class never clears mountBikeAnimPlayed.
    /// </summary>
    string initAnim = "mount-bike";
    bool mountBikeAnimPlayed = false;
    ACPlayer acPlayer;
    bool isRespawned;
    /// <summary>
    /// Set by SetRespawned. It keeps air tracking off and IsInAir false until canSteer or canDrive
    /// is next seen.
    /// </summary>
    bool needTouchGround;
    /// <summary>
    /// Set in Start as 3 + stamina / 2 using integer division, so stamina 3 gives 4 and stamina 2
    /// also gives 4.
    /// </summary>
    int maxHitPoints;
    /// <summary>
    /// Hits a running trick can absorb. Start of a trick sets floor(defense / 2.5), so defense 5
    /// gives 2; each absorbed hit uses one.
    /// </summary>
    int trickHitPoints;
    /// <summary>
    /// Deadline measured on realtimeSinceStartup, so a changed Time.timeScale does not stretch it.
    /// </summary>
    float trickEndTime;
    Animation weaponAnim;
    /// <summary>
    /// Null until the first weapon attack, then kept. Update's weapon stop check therefore keeps
    /// running every later frame once one has played.
    /// </summary>
    string weaponAnimName;
    float invincibleTimer;
    /// <summary>
    /// Seconds the bonus timer runs each time bonusBar.AddPoints returns true.
    /// </summary>
    float bonusDuration = 10f;
    float bonusBarTimer;
    bool inAir;
    /// <summary>
    /// Highest y reached since takeoff. The landing check compares it with the landing height.
    /// </summary>
    float airHeight;
    GameOverlayObject gameOverlay;
    /// <summary>
    /// ACPlayer on this object's parent, fetched on first use. It supplies leftEnemy and rightEnemy
    /// for attacks.
    /// </summary>
    ACPlayer plrScript;

    /// <summary>
    /// Ignored while invincible. Otherwise it vibrates, shows blood, picks a reaction by current
    /// health and trick shield, and lowers health by one through setHealth. At full health,
    /// drive-hit1 plays only without a shield. At one point left, the player ragdolls and the
    /// shield is cleared. Otherwise wobble plays without a shield. With defense 5, the first two
    /// hits in a trick keep it running and the third cancels it.
    /// </summary>
    public void OnHit()
    {
        if(invincible || invincibleTimer > 0f)
        {
            return;
        }
        Handheld.Vibrate();
        gameOverlay.ShowBloodSpatter(this.gameObject);
        if(maxHitPoints == m_iHitPoints)
        {
            if(trickHitPoints == 0)
            {
                GetComponent<Animation>().CrossFade("drive-hit1");
            }
        }
        else if(m_iHitPoints == 1)
        {
            if(acPlayer)
            {
                // acPlayer can be null when no object tagged player was found, and then no ragdoll
                // happens. Ragdoll receives the result of m_Ranking.decLives().
                acPlayer.Ragdoll(m_Ranking.decLives());
            }
            trickHitPoints = 0;
        }
        else if(trickHitPoints == 0)
        {
            GetComponent<Animation>().CrossFade("wobble");
        }
        
        
        m_bIsHit = true;

        // A shield point is spent instead of cancelling, but health still drops below either way.
        if(trickHitPoints == 0)
        {
            cancelTrick();
        }
        else
        {
            trickHitPoints--;
        }

        // Stops whatever the main source is playing, such as a trick or nitro clip. Pings on the
        // non-loop source carry on.
        m_AudioSource.Stop();

        setHealth(this.m_iHitPoints - 1);
    }

    /// <summary>
    /// Clears the trick state and restores speed 1 if the trick clip is still playing, since the
    /// ping-pong may have left it at -1. The clip keeps the WrapMode.Once set when it started, so
    /// it plays forward to its end rather than stopping.
    /// </summary>
    public void cancelTrick()
    {
        trickHitPoints = 0;
        m_bIsTricking = false;
        if(GetComponent<Animation>().IsPlaying(trickAnim)) {
            GetComponent<Animation>()[trickAnim].speed = 1f;
        }
    }

    /// <summary>
    /// Every call, including regeneration steps, restarts the regen countdown. With healthRegenTime
    /// 5 and defense 13, the delay is (5 - 5.2) * 0.5 = -0.1, so a point returns on every frame
    /// below the maximum.
    /// </summary>
    public void setHealth(int health)
    {
        m_iHitPoints = health;
        healthBar.SetHealth(m_iHitPoints, this.maxHitPoints);
        curHealthRegenTime = (this.healthRegenTime - AllStatsManager.GetDefense() * 0.4f) * 0.5f;
    }

    /// <summary>
    /// Raises drag on the player's Rigidbody to 1. Update puts it back to 0.1 when recovery ends.
    /// </summary>
    public void Crash()
    {
        m_bCrashed = true;
        m_fCrashTime = 0f;
        m_RigidBody.drag = 1f;
    }

    /// <summary>
    /// Squared speeds avoid a square root. A ragdoll always gets the crash clip, and this needs the
    /// parent to carry a Rigidbody.
    /// </summary>
    public void CrashSound(bool isRagdoll)
    {
        if ((!isRagdoll) && (transform.parent.GetComponent<Rigidbody>().velocity.sqrMagnitude > m_WreckVelocity * m_WreckVelocity))
        {
            m_AudioSource.clip = m_WreckClip;
        }
        else
        {
            m_AudioSource.clip = m_CrashClip;
        }
      

        // The chosen inspector clip may be unassigned, so the source only plays when it has one.
        if (m_AudioSource.clip)
        {
            m_AudioSource.Play();
        }
    }
    
    /// <summary>
    /// isRespawned makes the next Update play the respawn sound even while inactive, because that
    /// step comes before the isActive check.
    /// </summary>
    public void SetRespawned()
    {
        this.initAnim = "idle";
        this.isRespawned = true;
        this.needTouchGround = true;
    }

    public void RespawnSound()
    {
        if(m_RespawnClip)
        {
            m_AudioSource.clip = m_RespawnClip;
            m_AudioSource.Play();
        }
    }

    /// <summary>
    /// True through both the 0.2 second crash phase and the recovery that follows.
    /// </summary>
    public bool HasCrashed()
    {
        return m_bCrashed || m_bRecovering;
    }
    
    public void MaxHeal()
    {
        setHealth(maxHitPoints);
    }

    /// <summary>
    /// Replaces any time still left rather than adding to it. Update counts it down and hides the
    /// invincibility vision when it reaches zero.
    /// </summary>
    public void SetInvincible(float timer)
    {
        invincibleTimer = timer;
    }

    /// <summary>
    /// The respawn drop does not count as air, since needTouchGround holds this false.
    /// </summary>
    public bool IsInAir()
    {
        return !needTouchGround && inAir;
    }

    public bool IsInvicible()
    {
        return invincibleTimer > 0f || invincible;
    }

    public void Start()
    {
        // maxHitPoints must be set before the setHealth call further down, which passes it to the
        // health bar.
        this.maxHitPoints = 3 + AllStatsManager.GetStamina() / 2;
        m_HitPoints = this.maxHitPoints;
        this.maxStuntTime = this.maxStuntTime * (1f + AllStatsManager.GetStamina() * 0.5f);
        
        // Loop lengths come from the inspector start/end pairs. An end below its start gives a
        // negative length.
        driftTime = driftLoopEndTime - driftLoopStartTime;
        wheelieTime = wheelieLoopEndTime - wheelieLoopStartTime;
        rideTime = rideLoopEndTime - rideLoopStartTime;
        stoppie180Time = stoppie180LoopEndTime - stoppie180LoopStartTime;
        drift180Time = drift180LoopEndTime - drift180LoopStartTime;
        highchairTime = highchairLoopEndTime - highchairLoopStartTime;
        flamingoTime = flamingoLoopEndTime - flamingoLoopStartTime;
        spreaderTime = spreaderLoopEndTime - spreaderLoopStartTime;
        highchairendoTime = highchairendoLoopEndTime - highchairendoLoopStartTime;
        end180burnTime = end180burnLoopEndTime - end180burnLoopStartTime;
        s5050Time = s5050LoopEndTime - s5050LoopStartTime;
        nostandupwheelieTime = nostandupwheelieLoopEndTime - nostandupwheelieLoopStartTime;
        nositdownwheelieTime = nositdownwheelieLoopEndTime - nositdownwheelieLoopStartTime;
        tankstandTime = tankstandLoopEndTime - tankstandLoopStartTime;
        apehangerTime = apehangerLoopEndTime - apehangerLoopStartTime;
        skiTime = skiLoopEndTime - skiLoopStartTime;
        switchbackTime = switchbackLoopEndTime - switchbackLoopStartTime;

        // The offense bonus only applies to clips that exist on this Animation component.
        if(GetComponent<Animation>()["kick-right"])
            GetComponent<Animation>()["kick-right"].speed = this.m_AttackSpeed * (1f + AllStatsManager.GetOffense() / 5f);
        if(GetComponent<Animation>()["punch-left"])
            GetComponent<Animation>()["punch-left"].speed = this.m_AttackSpeed * (1f + AllStatsManager.GetOffense() / 5f);
        // Every later method that touches the overlay, input, bars, ranking or pause menu relies
        // on these lookups.
        gameOverlay = FindObjectOfType(typeof(GameOverlayObject)) as GameOverlayObject;
        GameObject thePauseMenu = GameObject.FindWithTag("level control");
        Debug.Log("Start Excte \t Acatack \t thePauseMenu object " + thePauseMenu.name);
        GameObject thePlayer = GameObject.FindWithTag("player");
        input = FindObjectOfType(typeof(ACInput)) as ACInput;
        healthBar = FindObjectOfType(typeof(HealthBarSlider)) as HealthBarSlider;
        bonusBar = FindObjectOfType(typeof(BonusBarSlider)) as BonusBarSlider;
        // Clears the bonus bar at the start of each run, so no points carry over.
        bonusBar.ResetPoints();
        if (thePauseMenu)
        {
            m_Ranking = thePauseMenu.GetComponentInChildren<ranking>();
        }

        if (thePlayer)
        {
            m_RigidBody = thePlayer.GetComponentInChildren<Rigidbody>();
            acPlayer = thePlayer.GetComponentInChildren<ACPlayer>();
        }

        if (thePauseMenu)
        {
            m_PauseMenu = thePauseMenu.GetComponent<pauseMenu>();
        }

        // Shows full health and also starts the regen countdown.
        setHealth(m_HitPoints);

        m_AudioSource = gameObject.AddComponent<AudioSource>();
        m_AudioSource.playOnAwake = false;

        m_AudioSourceNonLoop = gameObject.AddComponent<AudioSource>();
        m_AudioSourceNonLoop.playOnAwake = false;
        m_AudioSourceNonLoop.loop = false;

        // Weapon models stay hidden until UpdateWeaponAnims shows the one whose animation is
        // playing.
        if(leftWeaponAnimations != null)
        {
            foreach(Animation a in leftWeaponAnimations)
            {
                Renderer[] rs = a.gameObject.GetComponentsInChildren<Renderer>();
                foreach(Renderer r in rs)
                {
                    r.enabled = false;
                }
            }
        }

        if(rightWeaponAnimations != null)
        {
            foreach(Animation a in rightWeaponAnimations)
            {
                Renderer[] rs = a.gameObject.GetComponentsInChildren<Renderer>();
                foreach(Renderer r in rs)
                {
                    r.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Each weapon's renderers become visible only while its own Animation is playing. Calling this
    /// after starting or ending an attack shows or hides the right model.
    /// </summary>
    public void UpdateWeaponAnims()
    {
        if(leftWeaponAnimations != null)
        {
            foreach(Animation a in leftWeaponAnimations)
            {
                Renderer[] rs = a.gameObject.GetComponentsInChildren<Renderer>();
                foreach(Renderer r in rs)
                {
                    r.enabled = a.isPlaying;
                }
            }
        }

        if(rightWeaponAnimations != null)
        {
            foreach(Animation a in rightWeaponAnimations)
            {
                Renderer[] rs = a.gameObject.GetComponentsInChildren<Renderer>();
                foreach(Renderer r in rs)
                {
                    r.enabled = a.isPlaying;
                }
            }
        }
    }

    /// <summary>
    /// Reports a weapon attack in progress, not the running bonus timer.
    /// </summary>
    public bool InBonusMode()
    {
        return isAttackingWithWeapon;
    }

    public void Update()
    {
        if(!mountBikeAnimPlayed)
        {
            GetComponent<Animation>().Play(this.initAnim);
            mountBikeAnimPlayed = true;
        }

        if(this.isRespawned)
        {
            this.RespawnSound();
            this.isRespawned = false;
        }
        // While inactive, timers, regeneration, input and animation choice all stay frozen.
        if(!isActive)
            return;
        // Clamping to exactly zero lets the == 0 test reset the bar on the frame time runs out.
        // Later frames take the else branch, which clears the label once. A timer of 3.7 shows as
        // 3.
        if(bonusBarTimer > 0f)
        {
            bonusBarTimer -= Time.deltaTime;
            if(bonusBarTimer < 0f)
            {
                bonusBarTimer = 0f;
            }
            if(AllStatsManager.GetSelectedWeapon() > 0)
            {
                gameOverlay.bonusLabel.text = Mathf.Floor(bonusBarTimer).ToString();
            }

            if(bonusBarTimer == 0f)
            {
                bonusBar.ResetPoints();
            }
        }
        else if(gameOverlay.bonusLabel.text != string.Empty)
        {
            gameOverlay.bonusLabel.text = string.Empty;
        }

        

        // Same clamp-to-zero pattern: the vision is hidden on the frame the timer runs out, and
        // that happens only once.
        if(invincibleTimer > 0f)
        {
            invincibleTimer -= Time.deltaTime;
            if(invincibleTimer < 0f)
            {
                invincibleTimer = 0f;
            }
            if(invincibleTimer == 0f)
            {
                gameOverlay.HideInvincibilityVision();
            }
        }

        //check air time
        if(!canSteer && !canDrive && !needTouchGround)
        {
            // Takeoff height is recorded on the first airborne frame. Later frames only raise it,
            // so it ends as the peak.
            if(!inAir)
            {
                inAir = true;
                airHeight = transform.position.y;
            }
            
            if(transform.position.y > airHeight)
            {
                airHeight = transform.position.y;
            }
        }
        // A landing that drops more than 0.4 units from the peak triggers the bounce, wobble and
        // land sound. For example, a peak of 5.0 and a landing at 4.5 drop 0.5.
        if(canSteer || canDrive)
        {
            if(inAir)
            {
                inAir = false;
                if(airHeight - transform.position.y > 0.4f)
                {
                    if(DeformScript)
                    {
                        DeformScript.DoBounce();
                    }
                    GetComponent<Animation>().CrossFade("wobble");
                    playAudioClip(m_LandClip);
                }
            }
        }
        // This clears after the landing check. A respawn landing never set inAir, so it makes no
        // bounce.
        if(canSteer || canDrive)
        {
            if(needTouchGround)
            {
                needTouchGround = false;
            }
        }
        
        //check weapon anim status
        if(weaponAnimName != null && !GetComponent<Animation>().IsPlaying(weaponAnimName))
        {
            weaponAnim.Stop();
            weaponAnim.gameObject.GetComponent<AudioSource>().Stop();
        }

        //helth regeneration
        if (m_iHitPoints < m_HitPoints)
        {
            curHealthRegenTime -= Time.deltaTime;
            if (curHealthRegenTime <= 0.0f)
            {
                setHealth(m_iHitPoints + 1);
            }
        }

        // Reads the parent's Rigidbody velocity in the parent's local space and keeps only the
        // forward component.
        speed = this.transform.parent.InverseTransformDirection(transform.parent.GetComponent<Rigidbody>().velocity).z;
        speed *= 3.6f;
        // A hit that only crossfaded to wobble clears this on the next frame, since only the
        // drive-hit clips hold it.
        if (m_bIsHit && !GetComponent<Animation>().IsPlaying("drive-hit1") &&
            !GetComponent<Animation>().IsPlaying("drive-hit2"))
        {
            m_bIsHit = false;
        }
      
        if (m_bCrashed)
        {
            // The first 0.2 seconds after Crash return here, skipping everything below.
            if (m_fCrashTime > 0.2f)
            {
                m_bCrashed = false;
                m_bRecovering = true;
                m_fCrashTime = 0.0f;
            }
            else
            {
                m_fCrashTime += Time.deltaTime;
                return;
            }
        }

        if (m_bRecovering)
        {
            // Recovery ends early on recover input, or when drive-crash-standup stops. Either way,
            // drag and full health are restored without restarting the regen countdown.
            if (input.GetRecover())
            {
                Debug.Log("We are being recovered");
                m_bRecovering = false;
                m_RigidBody.drag = 0.1f;
                m_iHitPoints = m_HitPoints;
                healthBar.SetHealth(m_iHitPoints, this.maxHitPoints);
            }
            else if (!GetComponent<Animation>().IsPlaying("drive-crash-standup"))
            {
                m_bRecovering = false;
                m_RigidBody.drag = 0.1f;
                m_iHitPoints = m_HitPoints;
                healthBar.SetHealth(m_iHitPoints, this.maxHitPoints);
            }
            else
            {
                // While the stand-up clip plays, attacks, tricks and steering are all skipped.
                return;
            }
        }
        if(plrScript == null)
        {
            plrScript = this.transform.parent.GetComponent<ACPlayer>();
        }
        // Enforces the maxStuntTime limit set when the trick began.
        if (m_bIsTricking && Time.realtimeSinceStartup > this.trickEndTime)
        {
            Debug.Log("Time limit for trick reached.");
            cancelTrick();
        }
        if (input.GetAttack())
        {
            // A new attack starts only when no punch, kick or weapon rider clip is playing. The
            // trick is cancelled on any attack press, even a blocked one.
            if (!GetComponent<Animation>().IsPlaying("punch-left") && !GetComponent<Animation>().IsPlaying("kick-right"))
            {
                if(weaponAnimName == null || !GetComponent<Animation>().IsPlaying(weaponAnimName))
                {
                    this.isAttacking = true;
                    // Squared, to match the squared distances below.
                    float attackDistance = Mathf.Pow(m_AttackDistance, 2);
                    float dist1 = Mathf.Infinity;
                    float dist2 = Mathf.Infinity;

                    GameObject enemy = null;
                    float distance = 0.0f;
                    bool isRightEnemy = false;

                    if(plrScript.leftEnemy)
                    {
                        dist1 = (plrScript.leftEnemy.transform.position - transform.position).sqrMagnitude;
                    }

                    if(plrScript.rightEnemy)
                    {
                        dist2 = (plrScript.rightEnemy.transform.position - transform.position).sqrMagnitude;
                    }

                    // The nearer enemy wins. A tie, or no enemy on either side, picks the right
                    // side; with both missing, the distance stays infinite, so no melee hit lands.
                    if(dist1 < dist2)
                    {
                        enemy = plrScript.leftEnemy;
                        distance = dist1;
                        isRightEnemy = false;
                    }
                    else
                    {
                        enemy = plrScript.rightEnemy;
                        distance = dist2;
                        isRightEnemy = true;
                    }

                    bool isAttack = false;
                    int weaponIndex = AllStatsManager.GetSelectedWeapon();
                    if(isRightEnemy)
                    {
                        // Weapons need a selection above zero, a running bonus timer and a
                        // non-empty array. Otherwise the side falls back to a kick or punch.
                        if(weaponIndex > 0 && bonusBarTimer > 0f && rightWeaponAnimations != null && rightWeaponAnimations.Length > 0)
                        {
                            // Selection 1 maps to index 0. A selection beyond the array wraps to
                            // index 0, so weapon 3 with two animations uses the first.
                            int index = weaponIndex - 1;
                            if(index >= rightWeaponAnimations.Length)
                            {
                                index = 0;
                            }
                            weaponAnim = rightWeaponAnimations[index];
                            weaponAnim.Play();
                            weaponAnim.gameObject.GetComponent<AudioSource>().Play();
                            UpdateWeaponAnims();
                            ParticleSystem[] parts = weaponAnim.gameObject.GetComponentsInChildren<ParticleSystem>();
                            foreach(ParticleSystem p in parts)
                            {
                                // Only non-looping particle systems are restarted. Looping ones
                                // are left as they are.
                                if(!p.loop)
                                    p.Play();
                            }
                            this.weaponAnimName = rightWeaponRiderAnimations[index];
                            GetComponent<Animation>().CrossFade(weaponAnimName); 
                            this.isAttackingWithWeapon = true;
                            this.isAttackingWithWeaponRight = true;
                            this.nextWeaponAttackMoment = rightWeaponAttackMoments[index];
                        }
                        else
                        {
                            isAttack = true;
                            GetComponent<Animation>().CrossFade("kick-right");
                        }
                    }
                    else
                    {
                        if(weaponIndex > 0 && bonusBarTimer > 0f && leftWeaponAnimations != null && leftWeaponAnimations.Length > 0)
                        {
                            int index = weaponIndex - 1;
                            if(index >= leftWeaponAnimations.Length)
                            {
                                index = 0;
                            }
                            weaponAnim = leftWeaponAnimations[index];
                            weaponAnim.Play();
                            weaponAnim.gameObject.GetComponent<AudioSource>().Play();
                            UpdateWeaponAnims();
                            ParticleSystem[] parts = weaponAnim.gameObject.GetComponentsInChildren<ParticleSystem>();
                            foreach(ParticleSystem p in parts)
                            {
                                if(!p.loop)
                                    p.Play();
                            }
                            this.weaponAnimName = leftWeaponRiderAnimations[index];
                            GetComponent<Animation>().CrossFade(weaponAnimName);
                            this.isAttackingWithWeapon = true;
                            this.isAttackingWithWeaponRight = false;
                            this.nextWeaponAttackMoment = leftWeaponAttackMoments[index];
                        }
                        else
                        {
                            isAttack = true;
                            GetComponent<Animation>().CrossFade("punch-left");
                        }
                    }
                    if(isAttack)
                    {
                        // Sound and score only follow a hit within reach. The score depends on
                        // whether the enemy reports a crash after OnHit.
                        if(distance < attackDistance)
                        {
                            ACEnemy acEnemy = enemy.GetComponentInChildren<ACEnemy>();
                        
                            acEnemy.OnHit();

                            if (isRightEnemy)
                            {
                                m_AudioSource.clip = m_KickClip;
                            }
                            else
                            {
                                m_AudioSource.clip = m_PunchClip;
                            }
                            m_AudioSource.Play();

                            if (acEnemy.HasCrashed())
                            {
                                AwardPoints(m_CrashScore);
                            }
                            else
                            {
                                AwardPoints(m_AttackScore);
                            }
                        }
                    }   
                }
            }
            cancelTrick();
        }

        // Each frame of a weapon attack re-picks the nearer enemy. If it has switched sides, the
        // matching weapon and rider clip from the other array take over.
        if(isAttackingWithWeapon)
        {
            float attackDistance = Mathf.Pow(m_AttackDistance, 2);
            bool isKick = false;
            float dist1 = Mathf.Infinity;
            float dist2 = Mathf.Infinity;
            
            GameObject enemy = null;
            float distance = 0.0f;
            
            if(plrScript.leftEnemy)
            {
                dist1 = (plrScript.leftEnemy.transform.position - transform.position).sqrMagnitude;
            }

            if(plrScript.rightEnemy)
            {
                dist2 = (plrScript.rightEnemy.transform.position - transform.position).sqrMagnitude;
            }

            if(dist1 < dist2)
            {
                enemy = plrScript.leftEnemy;
                distance = dist1;
                isKick = false;
            }
            else
            {
                enemy = plrScript.rightEnemy;
                distance = dist2;
                isKick = true;
            }
            if(isKick)
            {
                if(!this.isAttackingWithWeaponRight)
                {
                    int weaponIndex = AllStatsManager.GetSelectedWeapon();
                    // Both playheads are read before Stop, then written to the new clips. The
                    // swapped-in animation continues from the same moment instead of restarting.
                    float savedWeaponTime = weaponAnim[weaponAnim.clip.name].time;
                    float savedTime = GetComponent<Animation>()[weaponAnimName].time;
                    weaponAnim.Stop();
                    int index = weaponIndex - 1;
                    if(index >= rightWeaponAnimations.Length)
                    {
                        index = 0;
                    }
                    weaponAnim = rightWeaponAnimations[index];
                    weaponAnim[weaponAnim.clip.name].time = savedWeaponTime;
                    weaponAnim.Play();
                    UpdateWeaponAnims();
                    weaponAnimName = rightWeaponRiderAnimations[index];
                    GetComponent<Animation>().CrossFade(weaponAnimName);
                    GetComponent<Animation>()[weaponAnimName].time = savedTime;
                    this.isAttackingWithWeaponRight = true;
                }
            }
            else
            {
                if(this.isAttackingWithWeaponRight)
                {
                    int weaponIndex = AllStatsManager.GetSelectedWeapon();
                    float savedWeaponTime = weaponAnim[weaponAnim.clip.name].time;
                    float savedTime = GetComponent<Animation>()[weaponAnimName].time;
                    weaponAnim.Stop();
                    int index = weaponIndex - 1;
                    if(index >= leftWeaponAnimations.Length)
                    {
                        index = 0;
                    }
                    weaponAnim = leftWeaponAnimations[index];
                    weaponAnim[weaponAnim.clip.name].time = savedWeaponTime;
                    weaponAnim.Play();
                    UpdateWeaponAnims();
                    weaponAnimName = leftWeaponRiderAnimations[index];
                    GetComponent<Animation>().CrossFade(weaponAnimName);
                    GetComponent<Animation>()[weaponAnimName].time = savedTime;
                    this.isAttackingWithWeaponRight = false;
                }
            }
            // This countdown is not reset here. Once it passes zero, every later frame of the
            // attack with an enemy in reach calls OnInstaKill and awards points.
            nextWeaponAttackMoment -= Time.deltaTime;

            if(nextWeaponAttackMoment <= 0 && distance < attackDistance)
            {
                ACEnemy acEnemy = enemy.GetComponentInChildren<ACEnemy>();
                acEnemy.OnInstaKill();

                if (acEnemy.HasCrashed())
                {
                    AwardPoints(m_CrashScore);
                }
                else
                {
                    AwardPoints(m_AttackScore);
                }
            }
        }
        
        //end attack if anim completes
        if (isAttacking && !GetComponent<Animation>().IsPlaying("punch-left") && !GetComponent<Animation>().IsPlaying("kick-right"))
        {
            if(weaponAnimName == null || weaponAnimName == string.Empty || !GetComponent<Animation>().IsPlaying(weaponAnimName))
            {
                isAttacking = false;
                isAttackingWithWeapon = false;
                UpdateWeaponAnims();
            }
        }
        // Starting a trick sets its deadline and shield. Every press, even mid-trick, picks a new
        // clip and clears the fractional score.
        if (speed > m_MinTrickSpeed && input.GetTrickDown())
        {
            if (!m_bIsTricking)
            {
                m_bIsTricking = true;
                trickEndTime = Time.realtimeSinceStartup + this.maxStuntTime;
                trickHitPoints = Mathf.FloorToInt(AllStatsManager.GetDefense() / 2.5f);
            }
            trickScore = 0f;
            // The upper bound is exclusive. With 18 tricks and stunts 4, floor(18 * 0.7) = 12
            // allows indices 0 to 11; stunts 10 opens the whole list.
            int trickIndex = UnityEngine.Random.Range(0, Mathf.FloorToInt(this.tricks.Length * (0.5f + AllStatsManager.GetStunts() / 20f)));
            trickAnim = tricks[trickIndex];
            m_AudioSource.clip = m_TrickClip;
            m_AudioSource.Play();
        }

        if (speed < m_MinTrickSpeed || input.GetTrickUp())
        {
            cancelTrick();
        }

        // Points here come from the stoppie 180 clip itself, which braking also plays, whether or
        // not a trick is active. Any remainder is dropped when the clip stops.
        if (GetComponent<Animation>().IsPlaying("stoppie 180"))
        {
            reverseTrickScore += m_TrickScorePerSecond * Time.deltaTime;
            if(reverseTrickScore > 1f)
            {
                AwardPoints(1);
                playAudioClipNonLoop(m_AwardPointsClip);
                int bonusIncrement = 1;
                if(testBonusMode)
                {
                    bonusIncrement = 100;
                }
                // When AddPoints returns true, the bonus timer restarts at bonusDuration. With no
                // weapon selected, the label says so instead of counting down.
                if(bonusBar.AddPoints(bonusIncrement))
                {
                    bonusBarTimer = bonusDuration;
                    if(AllStatsManager.GetSelectedWeapon() == 0)
                    {
                        gameOverlay.bonusLabel.text = "NO WEAPON SELECTED";
                    }
                }
                reverseTrickScore--;
            }
        }
        else
        {
            reverseTrickScore = 0f;
        }
        
        if (m_bIsTricking)
        {
            // At 10 per second and 0.016 seconds per frame, 0.16 is added each frame. A point is
            // paid once the total passes 1, and the remainder carries over.
            trickScore += m_TrickScorePerSecond * Time.deltaTime;
            if (trickScore > 1f)
            {
                AwardPoints(1);
                playAudioClipNonLoop(m_AwardPointsClip);
                int bonusIncrement = 1;
                if(testBonusMode)
                {
                    bonusIncrement = 100;
                }
                if(bonusBar.AddPoints(bonusIncrement))
                {
                    bonusBarTimer = bonusDuration;
                    if(AllStatsManager.GetSelectedWeapon() == 0)
                    {
                        gameOverlay.bonusLabel.text = "NO WEAPON SELECTED";
                    }
                }
                trickScore--;
            }
            // The trick clip is restarted and its loop window chosen whenever it is not playing,
            // both when the trick begins and after anything else replaces it.
            if(!GetComponent<Animation>().IsPlaying(trickAnim))
            {
                GetComponent<Animation>()[trickAnim].speed = 1f;
                GetComponent<Animation>()[trickAnim].wrapMode = WrapMode.Once;
                m_fTrickCurrentTime = 0.0f;
                GetComponent<Animation>().CrossFade(trickAnim);
                m_fTrickLength = GetComponent<Animation>()[trickAnim].length;
                // The window is chosen by clip name, and unknown names get a default window. Each
                // case needs its loop fields filled in the inspector.
                switch(GetComponent<Animation>()[trickAnim].name)
                {
                    case "wheelie":
                        m_fTrickLoopStartTime = wheelieLoopStartTime;
                        m_fTrickLoopLength = wheelieTime;
                        break;

                    case "drift":
                        m_fTrickLoopStartTime = driftLoopStartTime;
                        m_fTrickLoopLength = driftTime;
                        break;

                    case "ride":
                        m_fTrickLoopStartTime = rideLoopStartTime;
                        m_fTrickLoopLength = rideTime;
                        break;

                    case "ski":
                        m_fTrickLoopStartTime = skiLoopStartTime;
                        m_fTrickLoopLength = skiTime;
                        break;

                    case "highchair":
                        m_fTrickLoopStartTime = highchairLoopStartTime;
                        m_fTrickLoopLength = highchairTime;
                        break;

                    case "flamingo":
                        m_fTrickLoopStartTime = flamingoLoopStartTime;
                        m_fTrickLoopLength = flamingoTime;
                        break;

                    case "spreader":
                        m_fTrickLoopStartTime = spreaderLoopStartTime;
                        m_fTrickLoopLength = spreaderTime;
                        break;

                    case "highchair-endo":
                        m_fTrickLoopStartTime = highchairendoLoopStartTime;
                        m_fTrickLoopLength = highchairendoTime;
                        break;

                    case "end180burn":
                        m_fTrickLoopStartTime = end180burnLoopStartTime;
                        m_fTrickLoopLength = end180burnTime;
                        break;

                    case "50/50":
                        m_fTrickLoopStartTime = s5050LoopStartTime;
                        m_fTrickLoopLength = s5050Time;
                        break;

                    case "no hand standup":
                        m_fTrickLoopStartTime = nostandupwheelieLoopStartTime;
                        m_fTrickLoopLength = nostandupwheelieTime;
                        break;

                    case "no hand sitdown wheelie":
                        m_fTrickLoopStartTime = nositdownwheelieLoopStartTime;
                        m_fTrickLoopLength = nositdownwheelieTime;
                        break;

                    case "tankstand":
                        m_fTrickLoopStartTime = tankstandLoopStartTime;
                        m_fTrickLoopLength = tankstandTime;
                        break;

                    case "ape hanger":
                        m_fTrickLoopStartTime = apehangerLoopStartTime;
                        m_fTrickLoopLength = apehangerTime;
                        break;

                    case "switchback":
                        m_fTrickLoopStartTime = switchbackLoopStartTime;
                        m_fTrickLoopLength = switchbackTime;
                        break;

                    case "stoppie 180":
                        m_fTrickLoopStartTime = this.stoppie180LoopStartTime;
                        m_fTrickLoopLength = this.stoppie180Time;
                        break;

                    case "180 drift":
                        m_fTrickLoopStartTime = this.drift180LoopStartTime;
                        m_fTrickLoopLength = this.drift180Time;
                        break;

                    default:
                        m_fTrickLoopStartTime = 0.01f;
                        m_fTrickLoopLength = 0.05f;
                        break;
                }
                //check to make sure loop time is not greater than trick time
                if(m_fTrickLoopLength > m_fTrickLength)
                {
                    m_fTrickLoopLength = m_fTrickLength; //just loop the whole thing
                }
                if(m_fTrickLoopStartTime + m_fTrickLoopLength > m_fTrickLength)
                {
                    m_fTrickLoopStartTime = m_fTrickLength - m_fTrickLoopLength;
                }
            }
            else
            {
                // The trick ping-pongs inside its loop window: m_fTrickCurrentTime follows the
                // clip playhead, and the speed flips between 1 and -1 at the window edges. With a
                // loop start of 0.5 and a length of 0.3, the clip plays forward to 0.8, backward
                // to 0.5, then forward again, until the trick is cancelled.
                m_fTrickCurrentTime = Mathf.Clamp(m_fTrickCurrentTime + GetComponent<Animation>()[trickAnim].speed * Time.deltaTime, 0f, m_fTrickLength);
                // Only exact speeds of 1 and -1 are tested, so any other speed set on this clip
                // leaves the time running to the clamp at m_fTrickLength without turning.
                if(GetComponent<Animation>()[trickAnim].speed == -1f && m_fTrickCurrentTime <= m_fTrickLoopStartTime)
                {
                    m_fTrickCurrentTime = m_fTrickLoopStartTime;
                    GetComponent<Animation>()[trickAnim].speed = 1f;
                }
                else if(GetComponent<Animation>()[trickAnim].speed == 1f && m_fTrickCurrentTime >= m_fTrickLoopStartTime + m_fTrickLoopLength)
                {
                    m_fTrickCurrentTime = m_fTrickLoopStartTime + m_fTrickLoopLength;
                    GetComponent<Animation>()[trickAnim].speed = -1f;
                }
                
            }
        }
        
        // Steering poses run only when no attack, trick, hit or nitro is active.
        if (this.CanTurn())
        {
            float horizontalMovement = input.GetHorizontal();
            float verticalMovement = input.GetVertical();


            // Braking while moving forward rocks the stoppie 180 clip. It plays forward past 1.0
            // second, then backward below 0.6, for as long as the brake is held. Without forward
            // speed or the clip, the backwards clip plays instead.
            if (verticalMovement < 0 && canSteer)
            {
                this.CancelActions();
                

                if (speed > 0 && GetComponent<Animation>().GetClip("stoppie 180") != null)
                {
                    if (!GetComponent<Animation>().IsPlaying("stoppie 180"))
                    {
                        GetComponent<Animation>()["stoppie 180"].speed = 1f;
                        GetComponent<Animation>().CrossFade("stoppie 180");
                    }
                    else if(GetComponent<Animation>()["stoppie 180"].speed > 0f && GetComponent<Animation>()["stoppie 180"].time > 1f)
                    {
                        GetComponent<Animation>()["stoppie 180"].speed = -1f;
                    }
                    else if(GetComponent<Animation>()["stoppie 180"].speed < 0f && GetComponent<Animation>()["stoppie 180"].time < 0.6f)
                    {
                        GetComponent<Animation>()["stoppie 180"].speed = 1f;
                    }
                }
                else if (!GetComponent<Animation>().IsPlaying("backwards"))
                {
                    GetComponent<Animation>().CrossFade("backwards");
                }
            }
            else if ((horizontalMovement < -0.1f) && canSteer)
            {
                // The clip is frozen at speed 0, and the stick amount sets its pose. A stick at
                // -0.5 holds drive-left at its halfway point.
                this.CancelActions();
                if(GetComponent<Animation>()["drive-left"]) {
                    GetComponent<Animation>()["drive-left"].normalizedTime = -horizontalMovement;
                }
                if(GetComponent<Animation>()["drive-left"]) {
                    GetComponent<Animation>()["drive-left"].speed = 0.0f;
                }
                // It crossfades in from idle, but snaps in with Play when drive-right or
                // drive-loop is playing.
                if (!GetComponent<Animation>().IsPlaying("drive-right") && !GetComponent<Animation>().IsPlaying("drive-loop"))
                {
                    GetComponent<Animation>().CrossFade("drive-left");
                }
                else if (!GetComponent<Animation>().IsPlaying("drive-left"))
                {
                    GetComponent<Animation>().Play("drive-left");
                }
            }
            else if ((horizontalMovement > 0.1f) && canSteer)
            {
                // This mirrors the left branch: the positive stick amount sets the frozen pose of
                // drive-right.
                this.CancelActions();
                if(GetComponent<Animation>()["drive-right"]) {
                    GetComponent<Animation>()["drive-right"].normalizedTime = horizontalMovement;
                }
                if(GetComponent<Animation>()["drive-right"]) {
                    GetComponent<Animation>()["drive-right"].speed = 0.0f;
                }
                if (!GetComponent<Animation>().IsPlaying("drive-left") && !GetComponent<Animation>().IsPlaying("drive-loop"))
                {
                    GetComponent<Animation>().CrossFade("drive-right");
                }
                else if (!GetComponent<Animation>().IsPlaying("drive-right"))
                {
                    GetComponent<Animation>().Play("drive-right");
                }
            }
            else
            {
                // With no stick input, the pose returns to drive-loop only outside actions. It
                // crossfades when no steering clip plays and snaps otherwise.
                if(!this.InAction()) 
                {
                    //check animation
                    if (!GetComponent<Animation>().IsPlaying("drive-left") &&
                        !GetComponent<Animation>().IsPlaying("drive-right"))
                    {
                        GetComponent<Animation>().CrossFade("drive-loop");
                    }
                    else if (!GetComponent<Animation>().IsPlaying("drive-loop"))
                    {
                        GetComponent<Animation>().Play("drive-loop");
                    }
                }
            }
        }
        else if(!this.InAction() )
        {
            //check animation
            if (!GetComponent<Animation>().IsPlaying("drive-left") &&
                !GetComponent<Animation>().IsPlaying("drive-right"))
            {
                GetComponent<Animation>().CrossFade("drive-loop");
            }
            else if (!GetComponent<Animation>().IsPlaying("drive-loop"))
            {
                GetComponent<Animation>().Play("drive-loop");
            }
        }
    }

    /// <summary>
    /// Clears the attack and trick flags only. Clips already playing keep running until something
    /// else replaces them.
    /// </summary>
    public void CancelActions()
    {
        m_bIsAttackingRight = false;
        m_bIsAttackingLeft = false;
        this.isAttacking = false;
        this.isAttackingWithWeapon = false;
        cancelTrick();
    }

    /// <summary>
    /// Unlike CanTurn, this also counts the mount-bike, drive-hit1 and wobble clips. It keeps the
    /// idle drive-loop from overriding them, but ignores m_bIsHit.
    /// </summary>
    public bool InAction()
    {
        return isAttacking || this.isAttackingWithWeapon || m_bIsAttackingRight || m_bIsAttackingLeft || m_bIsTricking ||
            GetComponent<Animation>().IsPlaying("mount-bike") || GetComponent<Animation>().IsPlaying("drive-hit1") || 
            GetComponent<Animation>().IsPlaying("wobble") || inNitro;
    }

    public float GetCrashTime()
    {
        return m_fCrashTime;
    }

    public bool CanTurn()
    {
        // Also blocks steering while m_bIsHit is set, which InAction ignores.
        return !isAttacking && !this.isAttackingWithWeapon && !m_bIsAttackingRight && !m_bIsAttackingLeft && !m_bIsTricking && !m_bIsHit && !inNitro;
    }

    public bool IsTurning()
    {
        // Reads Unity's Input axis directly instead of going through ACInput.
        return (0.0f != Input.GetAxis("Horizontal"));
    }

    public bool IsTricking()
    {
        return m_bIsTricking;
    }

    public void AwardPoints(int iPoints)
    {
        // Needs m_PauseMenu and m_Ranking from Start. Without them, any award fails.
        if (m_PauseMenu.IsGameOver())
        {
            return; //Don't award anything after death
        }

        m_Ranking.playerScore += iPoints;//add on individual trick points--used for page scores.
    }

    public void ScrapeMetal()
    {
        playAudioClipNonLoop(m_MetalScratch);
    }

    public void SetInNitro(bool b)
    {
        inNitro = b;
        // Nitro counts as an action and blocks CanTurn, so steering and drive-loop do not override
        // the drive-nitro clip. Turning it off only hides the overlay effects.
        if(inNitro)
        {
            gameOverlay.ShowNitroVision();
            gameOverlay.ShowNitroFlame(this.gameObject, nitroFlameOffset);
            Handheld.Vibrate();
            GetComponent<Animation>().CrossFade("drive-nitro");
            m_AudioSource.clip = nitroClip;
            m_AudioSource.Play();
        }
        else
        {
            gameOverlay.HideNitroVision();
            gameOverlay.HideNitroFlame();
        }
    }

    /// <summary>
    /// Replaces whatever the main source is playing, such as a trick or crash clip.
    /// </summary>
    public void playAudioClip(AudioClip clip)
    {
        if(clip != null && this.m_AudioSource != null)
        {
            this.m_AudioSource.clip = clip;
            this.m_AudioSource.Play();
        }
    }

    /// <summary>
    /// The separate source lets pings and scrapes overlap the main source.
    /// </summary>
    public void playAudioClipNonLoop(AudioClip clip)
    {
        if(clip != null && this.m_AudioSourceNonLoop != null)
        {
            this.m_AudioSourceNonLoop.clip = clip;
            this.m_AudioSourceNonLoop.Play();
        }
    }

    /// <summary>
    /// Nothing past the opening clip and respawn sound runs in Update while this is false.
    /// </summary>
    public void SetActive(bool b)
    {
        isActive = b;
    }

    public void SetCanSteer(bool b)
    {
        canSteer = b;
    }

    public void SetCanDrive(bool b)
    {
        canDrive = b;
    }

    /// <summary>
    /// Stops the main source, which also carries the crash, nitro, punch and landing clips, not
    /// just the trick sound.
    /// </summary>
    public void StopTrickAudio()
    {
        m_AudioSource.Stop();
    }
}
