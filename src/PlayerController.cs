/*
 * Drives a player who moves one maze tile at a time. Each frame, Update works out which
 * neighbouring cell the camera faces and waits for a "blink" input: a Cardboard trigger, a mouse
 * double-click or a touch double-tap. On a blink it starts TransitionToTile. That routine runs the
 * pre-move checks, which may open items or cancel the move, eases the avatar across over two
 * seconds, then runs the post-move effects and updates the current tile. _transitionInProgress is
 * shared by these coroutines and blocks input while it is set. Attack builds up FrozenFactor until
 * Die, and Update then plays the death fade.
 */
using System.Collections;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [SerializeField] private Camera normalCamera;
    [SerializeField] private Camera vrCamera;
    [SerializeField] private float m_AvatarHeight = 0.9f;
    [SerializeField] private float m_AvatarHeightInWater = 0.4f;
    [SerializeField] private PlayerCameraController m_PlayerCameraController;
    [SerializeField] private PlayerInventory m_PlayerInventory;

    /// <summary>
    /// Chosen in Awake from the Cardboard setting, so it can stay null when no GameManager exists
    /// yet.
    /// </summary>
    private Camera camera;
    /// <summary>
    /// Stays true until the first blink while facing startdir, which walks the player onto the
    /// start tile set by SetStartPosition.
    /// </summary>
    private bool OnStart = true;
    private EnvironmentTile _currentTile;
    private EnvironmentTile _tileToGoTo;
    private bool _transitionInProgress;
    [System.NonSerialized] public Vector3 BossPosition;
    [System.NonSerialized] public float BlinkFactor;
    /// <summary>
    /// Clamped to 0..1 by Attack; reaching exactly 1 kills the player.
    /// </summary>
    public float FrozenFactor;
    [System.NonSerialized] public bool changeBlinkColour;
    private bool _blinkActivated;
    [System.NonSerialized] public bool IsDead;
    [System.NonSerialized] public bool IsMoving;
    private Transform m_MoveTarget;
    private float m_moveSpeed = 1.0f;
    /// <summary>
    /// Set by CheckPostTransitionAnimations after arriving on an EXIT tile while holding TREASURE;
    /// it lets a later blink toward outside the grid call ExitMaze.
    /// </summary>
    private bool OnExit;

    BlinkEffect blinkEffect;

    /// <summary>
    /// Facing cell captured on the first frame; it is treated as unset while both components are
    /// zero.
    /// </summary>
    private Vector2 startdir;
	void Awake()
	{
		if (Singleton<GameManager>.Instance)
        {
            // Only the camera's yaw is used later, to pick the facing direction.
            camera = Singleton<GameManager>.Instance.CardboardMode ? vrCamera : normalCamera;
        }
	}
    
	void Start()
	{
        IsDead = false;
        IsMoving = false;
        changeBlinkColour = false;

        blinkEffect = FindObjectOfType<BlinkEffect>();
	}

	void Update()
	{
		// Nothing is read while a move, blocked move or death fade is running, or while the game
		// is paused.
		if (_transitionInProgress || Singleton<GameManager>.Instance.isPaused) return;
		
		if (IsDead)
		{
            changeBlinkColour = true;
			// DeathTransition sets _transitionInProgress during its first step, which runs inside
			// StartCoroutine, so later Updates return early and the fade is not restarted.
			StopAllCoroutines();
			StartCoroutine(DeathTransition());
			return;
		}

		int indX = 0;
		int indY = 0;
		GetGridIndsFaceDir(out indX, out indY);

        // SetStartPosition puts the player one tile behind the start tile, so the cell faced at
        // startup is the start tile itself.
        if (startdir.x == 0.0f && startdir.y == 0.0f)
        {
            startdir = new Vector2(indX, indY);
        }

        // Input
        if (IsBlinkActivated())
        {
            if (OnStart)
			{
				// Blinks are ignored until the player faces the captured start direction.
				if (indX == startdir.x && indY == startdir.y)
				{
					OnStart = false;
					MoveToStartingPosition();
				}
				return;
			}

            if (OnExit)
			{
				// An index of -1 or GetGridSize() is one step outside the grid, meaning the player
				// faces out of the maze.
				if (indX == Singleton<EnvironmentGenerator>.Instance.GetGridSize() ||
                    indX == -1 ||
                    indY == Singleton<EnvironmentGenerator>.Instance.GetGridSize() ||
                    indY == -1)
				{
					ExitMaze();
				}
			}
			
			_tileToGoTo = Singleton<EnvironmentGenerator>.Instance.GetTileAt(indX, indY);
			// The move happens only onto an existing tile with no WALL, VOID or PROJECTILE item;
			// any other blink is ignored.
			if (_tileToGoTo != null &&
                _tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.WALL) == null &&
                _tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.VOID) == null &&
			    _tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.PROJECTILE) == null)
			{
				StopAllCoroutines();
				StartCoroutine(TransitionToTile());
			}
		}
	}

    /// <summary>
    /// Each call with Hit adds deltaTime*1.03, so about 0.97 s of summed hit frames (≈58 frames at
    /// 60 fps) reaches 1. A miss multiplies by 0.8, so 0.5 drops to 0.4.
    /// </summary>
    public void Attack(bool Hit)
    {
        if (Hit)
            FrozenFactor += Time.deltaTime * 1.03f;
        else
            FrozenFactor *= 0.8f;
        FrozenFactor = Mathf.Clamp01(FrozenFactor);

        // The exact comparison works because Clamp01 returns 1 for any sum at or above 1.
        if (FrozenFactor == 1.0f)
        {
            Die();
        }
    }
    
	public EnvironmentTile GetCurrentTile()
	{
		return _currentTile;
	}
    
    public void Die()
    {
        // Keeps the sound and the menu to a single time; Update reacts to IsDead separately.
        if (IsDead)
        {
            return;
        }
        SFX.I.Play2DFrom(SFX.I.Dead, 0.3f);
        IsDead = true;

        Singleton<UIMainGameManager>.Instance.ShowMenu();
    }

    public void MoveToStartingPosition()
    {
        // Targets the current tile, so the move goes from the offset spawn point onto the start
        // tile.
        _tileToGoTo = _currentTile;
        StopAllCoroutines();
        StartCoroutine(TransitionToTile());
    }

    /// <summary>
    /// Stores the target and speed that MoveTransition reads.
    /// </summary>
    public void MoveTo(Transform target, float speed = 1.0f)
    {
        m_MoveTarget = target;
        m_moveSpeed = speed;
        IsMoving = true;
    }

    // SCRIPT ACCESS ONLY
    // ------------------------------------------

    public void GetGridIndsFaceDir(out int x, out int y)
    {
        // eulerAngles.y lies in [0,360), so t lies in [-45,315), and C# % keeps negatives
        // negative. For example, yaw 100 gives t=55 and x+1, yaw 180 gives t=135 and y+1, yaw 270
        // gives t=225 and x-1, and yaw 10 gives t=-35, which falls to the else branch and y-1.
        float t = (camera.transform.eulerAngles.y - 90.0f) + 45.0f;
        t %= 360;

        x = (int)_currentTile.TileRef.x;
        y = (int)_currentTile.TileRef.y;

        if (t >= 0.0f && t < 90.0f)
            x += 1;
        else if (t >= 90.0f && t < 180.0f)
            y += 1;
        else if (t >= 180.0f && t < 270.0f)
            x -= 1;
        else
            y -= 1;
    }
    private bool IsBlinkActivated()
    {
        // On a device in Cardboard mode only the headset trigger counts; the editor always falls
        // through to the mouse check.
        if (!Application.isEditor && Singleton<GameManager>.Instance.CardboardMode)
        {
            return Cardboard.SDK.Triggered;
        }

        bool activated = false;

        if (Application.isEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            activated = CheckIfBlinkActivated_Editor();
        }
        else
        {
            activated = CheckIfBlinkActivated();
        }

        return activated;
    }

    /// <summary>
    /// A click counts when the button is held under 0.2 s and released within 0.3 s of the previous
    /// short click's release.
    /// </summary>
    private bool CheckIfBlinkActivated_Editor()
    {
        bool activated = false;
        // Mouse version of the touch double tap, sharing touchDuration and _lastTapTime.
        if (Input.GetMouseButtonDown(0))
        {
            touchDuration = 0f;
        }

        if (Input.GetMouseButton(0))
        {
            touchDuration += Time.unscaledDeltaTime;
        }

        if (Input.GetMouseButtonUp(0))
        {
            touchDuration += Time.unscaledDeltaTime;
            if (touchDuration < 0.2f)
            {
                // For example, releases at 1.00 s and 1.25 s give a blink on the second; a third
                // release at 1.60 s does not, because _lastTapTime became 1.25.
                if (Time.unscaledTime < _lastTapTime + 0.3f)
                {
                    activated = true;
                }
                // Updated on every short tap, whether or not it completed a double tap.
                _lastTapTime = Time.unscaledTime;
            }
        }

        return activated;
    }

    private float touchDuration;
    private float _lastTapTime;
    /// <summary>
    /// Touch version of the same double tap: only the first touch's release phase is checked, and
    /// the duration resets only when no finger is down.
    /// </summary>
    private bool CheckIfBlinkActivated()
    {
        bool activated = false;
        if (Input.touchCount > 0)
        {
            touchDuration += Time.unscaledDeltaTime;

            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                if (touchDuration < 0.2f)
                {
                    if (Time.unscaledTime < _lastTapTime + 0.3f)
                    {
                        activated = true;
                    }

                    _lastTapTime = Time.unscaledTime;
                }
            }
        }
        else
        {
            touchDuration = 0;
        }

        return activated;
    }

    // COROUTINES
    // ------------------------------------------

    IEnumerator DeathTransition()
    {
        // t grows by deltaTime*0.05, so the loop lasts about 3.6 s and BlinkFactor rises from 0 to
        // about 0.72 (0.18/0.25).
        _transitionInProgress = true;

        BlinkFactor = 0;

        float t = 0;
        while (t < 0.18)
        {
            BlinkFactor = t / 0.25f;
            yield return null;

            t += Time.deltaTime * 0.05f;
        }
    }
    /// <summary>
    /// Lerps the transform toward m_MoveTarget, re-reading the target each frame, over
    /// 1/m_moveSpeed seconds.
    /// </summary>
    IEnumerator MoveTransition()
    {
        _transitionInProgress = true;

        Vector3 pos = Vector3.zero;
        Vector3 startPos = transform.position;

        float t = 0;
        while (t < 1.0f)
        {
            pos = Vector3.Lerp(startPos, m_MoveTarget.position, t);
            transform.position = pos;

            yield return null;

            t += Time.deltaTime * m_moveSpeed;
        }
    }

    void Footsteps()
    {
        SFX.I.Play2DFrom(SFX.I.FootSteps, 1f);
        Singleton<AIManager>.Instance.SetSound(0.8f);
    }
    void WaterFootsteps()
    {
        SFX.I.Play2DFrom(SFX.I.TrapWater, 1f);
        Singleton<AIManager>.Instance.SetSound(1.0f);
    }

    /// <summary>
    /// Waits on CheckPreTransitionAnimations, which may stop every coroutine, this one included, to
    /// cancel the move. Otherwise it blinks, plays footsteps and eases to the target. Only a move
    /// that ends away from its start runs the post effects and commits _currentTile.
    /// </summary>
    IEnumerator TransitionToTile()
	{
		if (_tileToGoTo != null)
		{
			_transitionInProgress = true;
			yield return StartCoroutine(CheckPreTransitionAnimations());
            
            blinkEffect.Blink();
            
            Vector3 pos = Vector3.zero;
			Vector3 startPos = transform.position;

			Vector3 endPos = _tileToGoTo.transform.position;
			// Leaving water plays the splash now and a normal step 1 s later; entering water
			// schedules a splash at 1 s and uses the lower avatar height (0.4 instead of 0.9 by
			// default).
			if (_currentTile.GetItemOfType(EnvironmentEnums.eItemType.WATER))
			{
				WaterFootsteps();
				Invoke("Footsteps", 1.0f);
            }
			else
			{
				Footsteps();
            }
			
			if (_tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.WATER))
			{
				Invoke("WaterFootsteps", 1.0f);
                endPos.y += m_AvatarHeightInWater;
			}
			else
			{
				endPos.y += m_AvatarHeight;
			}
			
			float t = 0;
			while (t < 2.0f)
			{
				// Once the boss stands on the target, endPos becomes startPos and is fed back in,
				// so the rest of the move eases back to the start even if the boss leaves.
				endPos = CheckBossHasNotEntered(startPos, endPos);
				
				// Each axis is eased separately with t/2, so the move takes two seconds.
				pos.x = LeanTween.easeInOutQuad(startPos.x, endPos.x, t / 2.0f);
				pos.y = LeanTween.easeInOutQuad(startPos.y, endPos.y, t / 2.0f);
				pos.z = LeanTween.easeInOutQuad(startPos.z, endPos.z, t / 2.0f);
				transform.position = pos;

				yield return null;

				t += Time.deltaTime;
			}
			
            // A move turned back by the boss skips the post effects and leaves _currentTile
            // unchanged.
            if (endPos != startPos)
            {
				yield return StartCoroutine(CheckPostTransitionAnimations());
				_currentTile = _tileToGoTo;
            }

			Singleton<AIManager>.Instance.UpdatePlayerPosition();

			_transitionInProgress = false;
		}
	}

    /// <summary>
    /// Compares grid cells, so the boss only needs to be anywhere inside the target tile.
    /// </summary>
    Vector3 CheckBossHasNotEntered(Vector3 startPos, Vector3 endPos)
    {
        Vector2 boss2dPos = GridUtils.WorldToGrid(BossPosition);
        if (_tileToGoTo.TileRef == boss2dPos)
        {
            return startPos;
        }

        return endPos;
    }

    void RattleChains()
    {
        SFX.I.Play2DFrom(SFX.I.Chains, 1f);
        Singleton<AIManager>.Instance.SetSound(1.0f);
    }

	/// <summary>
	/// Casts a ray from the target tile toward the current tile at avatar height to find the
	/// pendulum, arch or door trigger between them. Each blocking case clears _tileToGoTo and the
	/// flag, then stops all of this component's coroutines, which cancels the waiting
	/// TransitionToTile.
	/// </summary>
	IEnumerator CheckPreTransitionAnimations()
	{
		EnvironmentItem item = null;
		Vector3 positionStart = _tileToGoTo.transform.position;
		positionStart.y += m_AvatarHeight;
		Vector3 positionEnd = _currentTile.transform.position;
		positionEnd.y += m_AvatarHeight;

		// The entrance opens only once per game, with a 0.7 s wait, and then marks the game as
		// started.
		if (_tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.ENTRANCE))
		{
			item = _tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.ENTRANCE);
		}

		if (!Singleton<GameManager>.Instance.hasGameStarted && item != null)
		{
			item.PlayAnimation("Open");

			SFX.I.Play2DFrom(SFX.I.Entrance, 0.2f);

			yield return new WaitForSeconds(0.7f);

			Singleton<GameManager>.Instance.hasGameStarted = true;
		}

		item = null;

		if (_tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.CHAINS))
		{
			// The sound lags the animation by 0.5 s; chains never block the move.
			Invoke("RattleChains", 0.5f);
			(_tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.CHAINS) as EnvironmentItemChains).Rattle();
		}

		// A pendulum on the target tile is checked first; the current tile's pendulum is used only
		// when the target has none.
		if (_tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.PENDULUM))
		{
			item = _tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.PENDULUM);
		}
		else if (_currentTile.GetItemOfType(EnvironmentEnums.eItemType.PENDULUM))
		{
			item = _currentTile.GetItemOfType(EnvironmentEnums.eItemType.PENDULUM);
		}

		if (item != null && Utils.CheckIfRayPassesThroughObject(positionStart, positionEnd - positionStart, item.Trigger))
		{
			_tileToGoTo = null;
			_transitionInProgress = false;

			StopAllCoroutines();

			yield return null;
		}

		item = null;


		if (_tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.SPIKES_TIMED))
		{
			item = _tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.SPIKES_TIMED);
		}

		// Timed spikes block only while IsActive reports true.
		if (item != null && (item as EnvironmentItemSpikes).IsActive())
		{
			_tileToGoTo = null;
			_transitionInProgress = false;

			StopAllCoroutines();

			yield return null;
        }

        item = null;
        
        // Same grid test as CheckBossHasNotEntered, made before the move starts.
        Vector2 bossPos2d = GridUtils.WorldToGrid(BossPosition);
        if (_tileToGoTo.TileRef == bossPos2d)
        {
            _tileToGoTo = null;
            _transitionInProgress = false;

            StopAllCoroutines();
            
            yield return null;
        }
        
        if (_tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.ARCH))
		{
			item = _tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.ARCH);
		}
		else if (_currentTile.GetItemOfType(EnvironmentEnums.eItemType.ARCH))
		{
			item = _currentTile.GetItemOfType(EnvironmentEnums.eItemType.ARCH);
        }
        
        if (item != null && Utils.CheckIfRayPassesThroughObject(positionStart, positionEnd - positionStart, item.Trigger))
        {
            _tileToGoTo = null;
            _transitionInProgress = false;

            StopAllCoroutines();

            yield return null;
        }

        item = null;


        var items = new System.Collections.Generic.List<EnvironmentItem>();
        // Uses the target tile's doors when it has any, otherwise the current tile's. Only the
        // first door whose trigger lies on the ray opens, followed by a 0.7 s wait.
        if (_tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.DOOR))
		{
			items = _tileToGoTo.GetItemsOfType(EnvironmentEnums.eItemType.DOOR);
		}
		else if (_currentTile.GetItemOfType(EnvironmentEnums.eItemType.DOOR))
		{
			items = _currentTile.GetItemsOfType(EnvironmentEnums.eItemType.DOOR);
		}

		if (items.Count > 0)
		{
			for (int i = 0; i < items.Count; ++i)
			{
				if (Utils.CheckIfRayPassesThroughObject(positionStart, positionEnd - positionStart, items[i].Trigger))
				{
					item = items[i];
					EnvironmentItemDoorTrigger handler = item.GetComponentInChildren<EnvironmentItemDoorTrigger>();
					handler.OpenDoor();

					yield return new WaitForSeconds(0.7f);
					break;
				}
			}
		}

		item = null;

		items.Clear();
		if (_tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.DOOR_LOCKED))
		{
			items = _tileToGoTo.GetItemsOfType(EnvironmentEnums.eItemType.DOOR_LOCKED);
		}
		else if (_currentTile.GetItemOfType(EnvironmentEnums.eItemType.DOOR_LOCKED))
		{
			items = _currentTile.GetItemsOfType(EnvironmentEnums.eItemType.DOOR_LOCKED);
		}

		if (items.Count > 0)
		{
			for (int i = 0; i < items.Count; ++i)
			{
				if (Utils.CheckIfRayPassesThroughObject(positionStart, positionEnd - positionStart, items[i].Trigger))
				{
					item = items[i];
                    // A locked door opens only if the inventory holds the exact item it depends
                    // on; opening also lets the AI pass.
                    if (m_PlayerInventory.ContainsItem(item.DependentChildEnvironmentItem))
					{
                        SFX.I.Play2DFrom(SFX.I.DoorOpenNoKey, 1);
						item.PlayAnimation("Open");
						(item as EnvironmentItemEdged).SetAIBlocked(false);

						yield return new WaitForSeconds(0.7f);
					}
					else
					{
                        SFX.I.Play2DFrom(SFX.I.DoorRattle, 1);
						// Without the key, the door rattles and the move is cancelled.
						item.PlayAnimation("Locked");
						_tileToGoTo = null;
						_transitionInProgress = false;

						StopAllCoroutines();

						yield return null;
					}
					break;
				}
			}
		}

		item = null;

		yield return null;
	}

	/// <summary>
	/// Uses the same four yaw sectors as GetGridIndsFaceDir and maps them to world steps of +x, -z,
	/// -x and +z.
	/// </summary>
	Vector3 GetMoveVectorBasedOnCameraAngle(float amount)
	{
		float t = (camera.transform.eulerAngles.y - 90.0f) + 45.0f;
		t %= 360;

		Vector3 pos = Vector3.zero;
		if (t >= 0.0f && t < 90.0f)
			pos.x += amount;
		else if (t >= 90.0f && t < 180.0f)
			pos.z += -amount;
		else if (t >= 180.0f && t < 270.0f)
			pos.x += -amount;
		else
			pos.z += amount;

		return pos;
	}

	void ExitMaze()
	{
        blinkEffect.Blink();
        EnvironmentItem item = null;
		// Checks the tile the generator reports for the player, not _tileToGoTo from the blink.
		_tileToGoTo = Singleton<EnvironmentGenerator>.Instance.GetPlayerTile();
		if (_tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.EXIT))
		{
			item = _tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.EXIT);

			if (m_PlayerInventory.ContainsItem(EnvironmentEnums.eItemType.TREASURE))
            {
				// Win Scenes
                Singleton<DeathManager>.Instance.Win(item.SecondaryObject3D.transform);
                OnExit = true;
            }
		}
	}

	/// <summary>
	/// Runs before _currentTile is updated, so _currentTile is still the tile just left and the
	/// door ray matches the pre-move one.
	/// </summary>
	IEnumerator CheckPostTransitionAnimations()
	{
		EnvironmentItem item = null;

        // Cleared on each arrival, so exiting works only from the tile reached last.
        OnExit = false;
		if (_tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.EXIT))
		{
			item = _tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.EXIT);

			if (m_PlayerInventory.ContainsItem(EnvironmentEnums.eItemType.TREASURE))
            {
                Debug.Log("OnExit");
                OnExit = true;
			}
		}

        if (_tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.EXIT))
        {
            item = _tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.EXIT);

            if (m_PlayerInventory.ContainsItem(EnvironmentEnums.eItemType.TREASURE))
            {
                item.PlayAnimation("Anime");
                SFX.I.Play2DFrom(SFX.I.Stone, 1f);
            }
        }

		if (_tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.KEY))
		{
            item = _tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.KEY);
            // Pushes the key 2.5 units in the facing direction so it shows in front of the camera
            // during the pickup animation.
            item.transform.Translate(GetMoveVectorBasedOnCameraAngle(2.5f));
            SFX.I.Play2DFrom(SFX.I.PickupKey, 1f);

            item.PlayAnimation("Pickup");
			// The key is taken off the tile and stored before the animation ends, so locked-door
			// checks see it at once.
			_tileToGoTo.RemoveItem(item, false);
			m_PlayerInventory.AddItem(item);

			yield return new WaitForSeconds(1.9f);

			Vector3 startPos = item.transform.position;
			Vector3 endPos = transform.position;
			// After 1.9 s the key slides to 4.5 units below the player over about 1.43 s (1/0.7),
			// then is hidden.
			endPos.y -= 4.5f;

			Vector3 pos = Vector3.zero;
			float t = 0;
			while (t < 1.0f)
			{
				pos = Vector3.Lerp(startPos, endPos, t);
				item.transform.position = pos;

				yield return null;

				t += Time.deltaTime * 0.7f;
			}

			item.gameObject.SetActive(false);
		}

		// A trap door opens and hands off to DeathManager after 0.5 s.
		if (_tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.TRAP_DOOR))
		{
            item = _tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.TRAP_DOOR);
            SFX.I.Play2DFrom(SFX.I.TrapTrapDoor, 1f);

			item.PlayAnimation("Open");

			yield return new WaitForSeconds(0.5f);

			Singleton<DeathManager>.Instance.DeathByTrapDoor(item.SecondaryObject3D.transform);
			
		}

		if (_tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.SPIKES))
		{
			item = _tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.SPIKES);
            SFX.I.Play2DFromIndex(SFX.I.TrapSpikes, 0, 1f);

			item.Activate(true);

            // The avatar sinks 0.3 in local Y over 1 s while spike death triggers after 0.5 s.
            LeanTween.moveLocalY(gameObject, -0.3f, 1f);

			yield return new WaitForSeconds(0.5f);

			Singleton<DeathManager>.Instance.DeathBySpikes();
		}

		Vector3 positionStart = _tileToGoTo.transform.position;
		positionStart.y += m_AvatarHeight;
		Vector3 positionEnd = _currentTile.transform.position;
		positionEnd.y += m_AvatarHeight;

		var items = new System.Collections.Generic.List<EnvironmentItem>();
		// Closes the first door, then the first locked door, whose trigger lies between the two
		// tiles.
		if (_tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.DOOR))
		{
			items = _tileToGoTo.GetItemsOfType(EnvironmentEnums.eItemType.DOOR);
		}
		else if (_currentTile.GetItemOfType(EnvironmentEnums.eItemType.DOOR))
		{
			items = _currentTile.GetItemsOfType(EnvironmentEnums.eItemType.DOOR);
		}

		if (items.Count > 0)
		{
			for (int i = 0; i < items.Count; ++i)
			{
				if (Utils.CheckIfRayPassesThroughObject(positionStart, positionEnd - positionStart, items[i].Trigger))
				{
					item = items[i];
					item.PlayAnimation("Close");

					break;
				}
			}
		}

		items.Clear();
		if (_tileToGoTo.GetItemOfType(EnvironmentEnums.eItemType.DOOR_LOCKED))
		{
			items = _tileToGoTo.GetItemsOfType(EnvironmentEnums.eItemType.DOOR_LOCKED);
		}
		else if (_currentTile.GetItemOfType(EnvironmentEnums.eItemType.DOOR_LOCKED))
		{
			items = _currentTile.GetItemsOfType(EnvironmentEnums.eItemType.DOOR_LOCKED);
		}

		if (items.Count > 0)
		{
			for (int i = 0; i < items.Count; ++i)
			{
				if (Utils.CheckIfRayPassesThroughObject(positionStart, positionEnd - positionStart, items[i].Trigger))
				{
					item = items[i];
					item.PlayAnimation("Close");

					break;
				}
			}
		}

		yield return null;
	}

	/// <summary>
	/// Resets hasGameStarted so the entrance opens again, and sets the camera yaw before
	/// GetMoveVectorBasedOnCameraAngle reads it.
	/// </summary>
	public void SetStartPosition(EnvironmentTile tile, float rotation)
    {
        Singleton<GameManager>.Instance.hasGameStarted = false;

		m_PlayerCameraController.Init(0, rotation);
        
        Vector3 pos = tile.transform.position;
        pos.y += m_AvatarHeight + 0.5f;
        // Steps back by one tile scale against the facing direction and 0.5 higher, so the first
        // blink walks onto the start tile.
        pos -= GetMoveVectorBasedOnCameraAngle(Singleton<EnvironmentGenerator>.Instance.TileScaler);

		transform.position = pos;
		_currentTile = tile;
    }

    /// <summary>
    /// Null tiles are ignored, and the camera is not re-initialised for them either.
    /// </summary>
    public void SetPlayerTile(EnvironmentTile tile, float rotation)
    {
        if (tile == null)
        {
            return;
        }

        SetPlayerTile(tile);
		m_PlayerCameraController.Init(0, rotation);
    }

	/// <summary>
	/// Snaps the player instantly to the tile, with no checks or effects.
	/// </summary>
	public void SetPlayerTile(EnvironmentTile tile)
	{
		if (tile == null)
		{
			return;
		}

		Vector3 pos = tile.transform.position;
		pos.y += m_AvatarHeight;

		transform.position = pos;
		_currentTile = tile;
	}

}
