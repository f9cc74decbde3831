/*
 * Plays looping gaze feedback audio for an object while it is looked at, driven by a
 * SpriteLookTimer. IsOver takes the look state and forwards it to the timer. Each Update,
 * ManageSound fades the added AudioSource in while looking before completion and out otherwise.
 * The active sound and the completion sound are chosen by the parent EnvironmentItem's type. After
 * completion, once the volume reaches zero, the source stops and the component disables itself.
 */
using UnityEngine;

public class LookTimerCollisionItem : MonoBehaviour {

    /// <summary>
    /// Must be assigned before Update runs, since ManageSound reads it every frame.
    /// </summary>
    public SpriteLookTimer  LookTimer;
    bool _isover = false;
    /// <summary>
    /// True from the start of the active sound until the timer reports completion.
    /// </summary>
    bool _isPlayingSFX = false;
    float _timeComplete = 0.0f;
    AudioSource sfx;
    EnvironmentEnums.eItemType type;
   

    

	void Start () {

        // The component's own looping source starts silent, and ManageSound ramps its volume.
        sfx = gameObject.AddComponent<AudioSource>();
        sfx.loop = true;
        sfx.volume = 0;
        EnvironmentItem parent = GetComponentInParent<EnvironmentItem>();
        // Without an EnvironmentItem parent, type keeps its default value.
        if( parent != null)
            type = GetComponentInParent<EnvironmentItem>().Type;
        
	}


    /// <summary>
    /// Records whether this item is looked at and passes that to the timer, if one is assigned.
    /// </summary>
    public void IsOver(bool over)
    {
        if (LookTimer) LookTimer.SetActive(over);
        _isover = over;
        
    }

    void Update()
    {
        ManageSound();
            

    }
    


    void ManageSound()
    {
        // The flag stays set if the look breaks before completion, so a later look only fades the
        // same looping source back in rather than starting it again.
        if (!LookTimer.IsCompleted() && _isover && !_isPlayingSFX)
        {
            
            PlayActiveSound();
        }
        // Clearing the flag here means the completion sound plays once per completion.
        if (_isPlayingSFX && LookTimer.IsCompleted())
        {
            _isPlayingSFX = false;
            PlayCompleteSound();
        }

        // This check runs before this frame's fade step, so it uses the volume left by earlier
        // frames.
        if (!_isPlayingSFX && LookTimer.IsCompleted() && sfx.volume <=0.0f)
        {
            sfx.Stop();
            enabled = false;
        }

        // Volume moves by deltaTime each frame, so it takes about one second to go from 0 to full;
        // for example, 0.5 s of looking gives 0.5.
        sfx.volume += (_isover && !LookTimer.IsCompleted()) ? Time.deltaTime : -Time.deltaTime;
        sfx.volume = Mathf.Clamp01(sfx.volume);
        

    }

    void PlayCompleteSound()
    {
        // Only TREASURE and KEY play a 2D completion sound. The other listed types are silent, and
        // an unlisted value throws.
        switch (type)
        {
            case EnvironmentEnums.eItemType.NONE:
                break;
            case EnvironmentEnums.eItemType.TREASURE:
                SFX.I.Play2DFrom(SFX.I.PickupCoin, 1);
                break;
            case EnvironmentEnums.eItemType.BOSS:
                break;
            case EnvironmentEnums.eItemType.ENTRANCE:
                break;
            case EnvironmentEnums.eItemType.EXIT:
                break;
            case EnvironmentEnums.eItemType.WALL:
                break;
            case EnvironmentEnums.eItemType.DOOR:
                break;
            case EnvironmentEnums.eItemType.TRAP_DOOR:
                break;
            case EnvironmentEnums.eItemType.SPIKES:
                break;
            case EnvironmentEnums.eItemType.SPIKES_TIMED:
                break;
            case EnvironmentEnums.eItemType.PENDULUM:
                break;
            case EnvironmentEnums.eItemType.ARCH:
                break;
            case EnvironmentEnums.eItemType.WATER:
                break;
            case EnvironmentEnums.eItemType.PROJECTILE:
                break;
            case EnvironmentEnums.eItemType.CHAINS:
                break;
            case EnvironmentEnums.eItemType.VOID:
                break;
            case EnvironmentEnums.eItemType.DOOR_LOCKED:
                break;
            case EnvironmentEnums.eItemType.KEY:
                SFX.I.Play2DFrom(SFX.I.PickupKey, 1);
                break;
            case EnvironmentEnums.eItemType.FLOOR:
                break;
            case EnvironmentEnums.eItemType.CEALING:
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }

    void PlayActiveSound()
    {
        
        // Only TREASURE and ENTRANCE play a 3D reticule sound through this item's source.
        switch (type)
        {
            case EnvironmentEnums.eItemType.NONE:
                break;
            case EnvironmentEnums.eItemType.TREASURE:
                SFX.I.Play3DFrom(SFX.I.ReticuleActive, sfx, 1);
                break;
            case EnvironmentEnums.eItemType.BOSS:
                break;
            case EnvironmentEnums.eItemType.ENTRANCE:
                SFX.I.Play3DFrom(SFX.I.EntranceReticuleActive, sfx, 1);
                break;
            case EnvironmentEnums.eItemType.EXIT:
                break;
            case EnvironmentEnums.eItemType.WALL:
                break;
            case EnvironmentEnums.eItemType.DOOR:
                break;
            case EnvironmentEnums.eItemType.TRAP_DOOR:
                break;
            case EnvironmentEnums.eItemType.SPIKES:
                break;
            case EnvironmentEnums.eItemType.SPIKES_TIMED:
                break;
            case EnvironmentEnums.eItemType.PENDULUM:
                break;
            case EnvironmentEnums.eItemType.ARCH:
                break;
            case EnvironmentEnums.eItemType.WATER:
                break;
            case EnvironmentEnums.eItemType.PROJECTILE:
                break;
            case EnvironmentEnums.eItemType.CHAINS:
                break;
            case EnvironmentEnums.eItemType.VOID:
                break;
            case EnvironmentEnums.eItemType.DOOR_LOCKED:
                break;
            case EnvironmentEnums.eItemType.KEY:
                break;
            case EnvironmentEnums.eItemType.FLOOR:
                break;
            case EnvironmentEnums.eItemType.CEALING:
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }

        // This is set even for silent types, so PlayActiveSound is not re-entered every frame
        // while looking.
        _isPlayingSFX = true;
        _timeComplete = Time.time + LookTimer.ActivateTime;
    }

}
