/*
 * Drives a boss enemy through a timed three-state cycle and reports each frame whether it can
 * attack the player. Update pushes the boss back when it is close, steps the state machine in
 * UpdateDecision when m_StateTimer runs out, refreshes distance, angles and visibility in
 * UpdateTracking, then acts on the current state. A one-second repeating call moves m_AITarget,
 * the point the boss's path follows, by state. SetSound lets noises pull the boss into LISTEN near
 * the last heard tile. Start reads bossProperties, which only ScanPathfinder fills, and
 * TargetRandomTile samples the grid size set by UpdatePathfinderGridSize.
 */
using System;
using Pathfinding;
using UnityEngine;

public class AIManager : Singleton<AIManager> {

    /// <summary>
    /// On the timer, LISTEN goes to PONDER, PONDER goes to LISTEN and HUNTKILL goes to LISTEN;
    /// LISTEN switches to HUNTKILL early when the boss can see the player.
    /// </summary>
    public enum AI_STATE {
        HUNTKILL,
        PONDER,
        LISTEN
    }

    [SerializeField]
    private AstarPath m_Pathfinder;

    [SerializeField]
    private Transform m_AITarget;

    [SerializeField]
    private Transform m_PlayerController;

    [SerializeField]
    private Transform m_Head;

    public bool HasReachedTarget;

    public bool CanAttack;

    public bool IsBlocked;

    public bool IsVisible;

    public Vector2 LastSoundTile;

    public float LastVolume;

    /// <summary>
    /// Horizontal distance between player and boss, refreshed by UpdateTracking;
    /// ForceBossAwayFromPlayer reads it before that refresh, so it sees last frame's value.
    /// </summary>
    public float mag1;

    private float bossViewAngle;

    private float playerViewAngle;

    private EnvironmentItemBoss m_Boss;

    private PlayerController m_PlayerController_pc;

    public AI_STATE State;

    private int m_gridWidth;

    private int m_gridHeight;

    /// <summary>
    /// Seconds left in the current state; BossAttack adds back the deltaTime that UpdateDecision
    /// subtracts, so the countdown stands still while CanAttack holds.
    /// </summary>
    public float m_StateTimer;

    private BlinkEffect blinkEffect;

    private float defTurningSpeed;

    private Vector3 BossLastGoodPosition;

    /// <summary>
    /// Every layer except Boss, so the forward ray never stops on the boss's own colliders.
    /// </summary>
    private int bossViewlayerMask;

    private MapSerialisation.BossProperties bossProperties;
  
    public bool CanHear;
    public bool IsCanSeePlayer;

    public Vector3 BoundsSize = new Vector3(7, 7, 7);
    private Bounds bounds;
    /// <summary>
    /// Distance at which a heard sound falls to zero; ScanPathfinder replaces the default.
    /// </summary>
    private float CanHearLimit = 21f;

    private void Awake() {
        // Runs every second, starting one second after Awake.
        InvokeRepeating("inv_RepositionAITarget", 1f, 1f);
    }

    private void Start() {
        m_StateTimer = 5f;
        State = AI_STATE.PONDER;

        m_Boss = FindObjectOfType<EnvironmentItemBoss>();
        m_PlayerController_pc = m_PlayerController.GetComponent<PlayerController>();
        blinkEffect = FindObjectOfType<BlinkEffect>();

        // Kept so the states can scale the turning speed and later restore it.
        defTurningSpeed = m_Boss.GetAIPath().turningSpeed;
        bossViewlayerMask = ~(1 << LayerMask.NameToLayer("Boss"));

        // In Cardboard mode every later use of m_PlayerController reads the head transform, so the
        // view angle follows where the head points.
        if (Singleton<GameManager>.Instance.CardboardMode) {
            m_PlayerController = m_Head;
        }

        Debug.Log(m_Boss);
      

        // Mathf.Lerp clamps its factor, so stamina 0 to 8 gives speed 1 to 5 (stamina 4 gives 3),
        // and noise 0 to 8 gives volume 1 down to 0.01.
        m_Boss.GetAIPath().speed = Mathf.Lerp(1f, 5f, bossProperties.stamina / 8f);
        m_Boss.GetAIPath().GetComponent<BossSoundController>().Volume = Mathf.Lerp(1f, 0.01f, bossProperties.noise / 8f);

        Invoke("WelcomeSound", 0.25f);
    }

    private void WelcomeSound() {
        SFX.I.Play2DFrom(SFX.I.UIPressPlay, 0.3f);
    }

    private void ForceBossAwayFromPlayer() {
        // The push goes along the boss's own backward direction and is twice the distance, e.g. 3
        // units away moves it 6 units back.
        if (mag1 < 3.5f) {
            m_Boss.transform.position -= (m_Boss.transform.forward * mag1) * 2;
        }
    }

    private void UpdateTracking() {        
        Vector3 playerToBoss = m_Boss.transform.position - m_PlayerController.position;
        Vector3 bossPos = m_Boss.transform.position;
        Vector3 bossForward = m_Boss.transform.forward;

        Vector3 playerPos = m_PlayerController.position;
        Vector3 playerForward = m_PlayerController.forward;

        // These flattened copies only set the height of the debug rays and of the blocking
        // raycast.
        bossPos.y = playerPos.y = 1f;

        // Zeroing y makes the distance and both angles purely horizontal.
        playerToBoss.y = playerForward.y = 0f;

        mag1 = playerToBoss.magnitude;

        // playerToBoss points from player to boss, so 180 minus the angle is 0 when the boss faces
        // the player directly.
        bossViewAngle = 180 - Vector3.Angle(playerToBoss, bossForward);
        // Near 0 when the player is looking towards the boss along that line.
        playerViewAngle = Vector3.Angle(playerToBoss, playerForward);

        Debug.DrawRay(bossPos, bossForward * 10f, Color.red);
        Debug.DrawRay(playerPos, playerForward * 10f, Color.blue);

        RaycastHit hit;
        // The ray starts one unit behind the boss and runs 10 units forward, so a hit on any
        // non-Boss collider within about 9 units ahead counts as blocked.
        IsBlocked = Physics.Raycast((bossPos - bossForward), bossForward, out hit, 10, bossViewlayerMask);
                
        // True while the boss's first child renderer is being drawn by any camera.
        IsVisible = m_Boss.Object3D.GetComponentInChildren<Renderer>().isVisible;

        // Looser than CanAttack: only the boss's facing and twice the attack distance count, e.g.
        // with defaults 35 and 8 the boss sees within 35 degrees and under 16 units.
        IsCanSeePlayer = bossViewAngle >- 10f && bossViewAngle < Singleton<GameBalancing>.Instance.MaxViewAngle && mag1 < Singleton<GameBalancing>.Instance.AttackDistance * 2;

        m_PlayerController_pc.BossPosition = m_Boss.transform.position;
        // Also needs the player facing the boss within MaxViewAngle, an unblocked ray, no blink, a
        // visible boss, a live player and distance under AttackDistance itself.
        CanAttack = bossViewAngle > -10f && m_PlayerController_pc.IsDead == false && !IsBlocked && !blinkEffect.Blinking &&
                   bossViewAngle < Singleton<GameBalancing>.Instance.MaxViewAngle &&
                   playerViewAngle > -10f &&  playerViewAngle < Singleton<GameBalancing>.Instance.MaxViewAngle && 
                   mag1 < Singleton<GameBalancing>.Instance.AttackDistance && IsVisible;
        HasReachedTarget = m_Boss.GetAIPath().TargetReached;
    }

    private void BossAttack() {
        if (CanAttack) {
            // Offsets the decrement in UpdateDecision, holding the boss in HUNTKILL for as long as
            // it can attack.
            m_StateTimer += Time.deltaTime;
        }

        // Zero turning speed leaves the facing to the manual slerp below instead of the path
        // follower.
        m_Boss.GetAIPath().turningSpeed = CanAttack || m_Boss.GetAIPath().TargetReached ? 0 : defTurningSpeed;

        int rotSpeed = 5;

        if(CanAttack || m_Boss.GetAIPath().TargetReached) {
            // lookAt player
            Vector3 lookTarget = m_PlayerController.position;
            lookTarget.y = 0;
            Quaternion qTo = Quaternion.LookRotation(lookTarget - m_Boss.transform.position);
            // The factor is 5 × deltaTime, so at 60 fps each frame closes about a twelfth of the
            // remaining angle.
            m_Boss.transform.rotation = Quaternion.Slerp(m_Boss.transform.rotation, qTo, rotSpeed * Time.deltaTime);
        }
    }

    private void UpdateDecision() {

        m_StateTimer -= Time.deltaTime;

        // Nothing changes until the timer passes zero; each branch then sets a fresh duration.
        if(m_StateTimer > 0) {
            return;
        }

        switch(State) {
            case AI_STATE.LISTEN:
                // PONDER runs at a quarter of the turning speed; HUNTKILL's exit restores the full
                // value.
                m_Boss.GetAIPath().turningSpeed = defTurningSpeed / 4;
                State = AI_STATE.PONDER;

                m_StateTimer = 3f;
                break;

            case AI_STATE.HUNTKILL:

                State = AI_STATE.LISTEN;
                m_Boss.GetAIPath().turningSpeed = defTurningSpeed;
                m_StateTimer = 3;
                break;

            case AI_STATE.PONDER:
                // Without a new sound this retargets around the same LastSoundTile as before.
                TargetLastSound();
                State = AI_STATE.LISTEN;
                m_StateTimer = 3;
                break;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private void Update() {

        // Order matters: the push uses the previous frame's distance, and Attack below gets this
        // frame's CanAttack.
        ForceBossAwayFromPlayer();

        UpdateDecision();

        UpdateTracking();

        switch(State) {
            case AI_STATE.LISTEN:

                if(IsCanSeePlayer) {
                    State = AI_STATE.HUNTKILL;
                    // The seven seconds pause whenever CanAttack holds, through BossAttack.
                    m_StateTimer = 7f;
                }    
                break;

            case AI_STATE.HUNTKILL:                              
                BossAttack();
                break;

            case AI_STATE.PONDER:                
                break;

            default:
                throw new ArgumentOutOfRangeException();
        }

        // Sent every frame in every state, so the player controller also receives false.
        m_PlayerController_pc.Attack(CanAttack);
    }    

    private void inv_RepositionAITarget() {
        switch(State) {
            case AI_STATE.LISTEN:
                // LISTEN keeps the target that SetSound or TargetLastSound last placed.
                break;

            case AI_STATE.HUNTKILL:
                TargetPlayerGaze();

                break;

            case AI_STATE.PONDER:
                TargetRandomTile();

                break;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }
    public void UpdatePlayerPosition() {
        
        // Tags the previous box back to 1 before tagging the new box around the player with 2; on
        // the first call the old bounds are the default empty box at the origin.
        UpdateGraphs(1, bounds);
        bounds = new Bounds(m_PlayerController.position, BoundsSize);
        UpdateGraphs(2, bounds);
    }

    public void UpdateGraphs(int tag, Bounds b) {
        GraphUpdateObject guo = new GraphUpdateObject(b);

        guo.modifyTag = true;
        guo.setTag = tag;
        // Only node tags change; walkability is not rechecked against physics.
        guo.updatePhysics = false;
        AstarPath.active.UpdateGraphs(guo);
    }

    public void UpdatePathfinderGridSize(int x, int y, float size) {
        m_gridWidth = x;
        m_gridHeight = y;

        // graphs[0] must be a GridGraph, since the as cast yields null for any other type.
        GridGraph AIGrid = (m_Pathfinder.graphs[0] as GridGraph);
        AIGrid.width = x;
        AIGrid.depth = y;
        AIGrid.nodeSize = size;

        AIGrid.UpdateSizeFromWidthDepth();
    }

    public void ScanPathfinder() {
        bossProperties = Singleton<EnvironmentGenerator>.Instance.GetBossProperties();

        // Observation 0 to 8 maps to a hearing limit of 21 to 70, e.g. 4 gives 45.5.
        CanHearLimit = Mathf.Lerp(21f, 70f, bossProperties.observation / 8f);

        Debug.Log("Can Hear limit :: " + CanHearLimit);
        
        m_Pathfinder.Scan();

        // but now we need to block the entrance and locked doors
        EnvironmentItem[] envit = FindObjectsOfType<EnvironmentItem>();

        foreach (EnvironmentItem item in envit) {
            switch(item.Type) {
                case EnvironmentEnums.eItemType.ENTRANCE:   
                case EnvironmentEnums.eItemType.DOOR_LOCKED:
                    item.SetAIBlocked(true);
                    break;
            }
        }

               
    }

    public Transform GetAITarget() {
        return m_AITarget;
    }

    private void TargetPlayerGaze() {
        
        int envPlayerX = (int)Singleton<EnvironmentGenerator>.Instance.GetPlayerTile().TileRef.x;
        int envPlayerY = (int)Singleton<EnvironmentGenerator>.Instance.GetPlayerTile().TileRef.y;

        // The out values replace the tile read from GetPlayerTile, so the target is the grid cell
        // given by GetGridIndsFaceDir.
        m_PlayerController_pc.GetGridIndsFaceDir(out envPlayerX, out envPlayerY);

        EnvironmentTile envTile = Singleton<EnvironmentGenerator>.Instance.GetTileAt(envPlayerX, envPlayerY);

        // When no tile comes back for those indices, a random open tile is used instead.
        if(envTile == null) {
            envTile = TargetRandomTile();
        }
        
        m_AITarget.position = envTile.transform.position;       
    }

    public void SetSound(float volume) {
        UpdateTracking();

        float dist = mag1;

        // Anything within 7 units is heard at full volume.
        if(dist < 7f) {
            dist = 0;
        }

        // E.g. limit 21 and distance 10.5 give 0.5; at or beyond the limit the factor clamps to 0
        // and nothing is heard.
        float distCf = 1f - (dist / CanHearLimit);
        distCf = Mathf.Clamp01(distCf);

        float sndCalc = distCf * volume;

        Debug.Log("Sound volume::" + volume + " distance cf  " + distCf + " final:: " + sndCalc);

        // Any positive result counts as heard, however faint.
        if(sndCalc > 0f) {
            CanHear = true;
            Debug.Log("Heard Player!!");
            LastVolume = sndCalc;
            LastSoundTile = Singleton<EnvironmentGenerator>.Instance.GetPlayerTile().TileRef;

            TargetLastSound();

            State = AI_STATE.LISTEN;
            m_StateTimer = 10;
        }
    }

    private EnvironmentTile TargetLastSound() {
        EnvironmentTile envTile = null;
        // Volume 0 to 1 gives a search radius of 3 to 0 tiles; 0.5 gives 1.5, which the int cast
        // below cuts to 1, and louder sounds narrow the search.
        float proxRange = Mathf.Lerp(3, 0, LastVolume);
        
        // Retries until GetRandomTileAround returns a tile.
        while (envTile == null) {
            int idx = (int)LastSoundTile.x;
            int idy = (int)LastSoundTile.y;

            envTile = Singleton<EnvironmentGenerator>.Instance.GetRandomTileAround(idx, idy, (int)proxRange);
        }
       
        m_AITarget.position = envTile.transform.position;

        return envTile;

    }

    private EnvironmentTile TargetRandomTile() {
        EnvironmentTile envTile = null;

        // Rejects walls, voids, projectiles and the player's own tile; if the grid size was never
        // set, Random.Range(0, 0) gives 0 for both indices.
        while(envTile == null || envTile.GetItemOfType(EnvironmentEnums.eItemType.WALL) ||
              envTile.GetItemOfType(EnvironmentEnums.eItemType.VOID) ||
              envTile.GetItemOfType(EnvironmentEnums.eItemType.PROJECTILE) ||
              envTile == Singleton<EnvironmentGenerator>.Instance.GetPlayerTile()) {
            int randIdx = UnityEngine.Random.Range(0, m_gridWidth);
            int randIdy = UnityEngine.Random.Range(0, m_gridHeight);

            envTile = Singleton<EnvironmentGenerator>.Instance.GetTileAt(randIdx, randIdy);
        }

        m_AITarget.position = envTile.transform.position;

        return envTile;
    }
}
