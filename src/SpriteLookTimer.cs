/*
 * Gaze fill timer: while enabled and active, progress rises from 0 to 1 over ActivateTime seconds
 * and sets the alpha of optional sprites, which are shown only while active. When progress first
 * reaches 1, the timer marks itself completed and sends EventFunctionName to the StareManager
 * singleton if one exists, otherwise up its own hierarchy. Completion blocks further activation
 * until Reset.
 */
using UnityEngine;

public class SpriteLookTimer : MonoBehaviour
{
    public SpriteRenderer   Sprite;
    public UI2DSprite NGUISprite;

    public bool             _active            = false;
    public bool             _enabled           = false;
    public float            _progress          = 0f;
    public bool             _completed         = false;


    public Color TimerColour = Color.red;
    public string EventFunctionName = "OnSelect";
    public float ActivateTime = 2.0f;
    float _lastProgress = 0.0f;
    
    void OnEnable()
    {
        SetActive(false);
        SetEnabled(true);
    }
    public void SetEnabled(bool isEnabled)
    {
        _enabled = isEnabled;
    }
    public void SetActive(bool isActive)
    {
        // Disabled or completed timers refuse activation. Deactivating also drops progress, so
        // looking away restarts the fill from zero.
        if (_enabled == false || _completed == true)
        {
            isActive = false;
        }
        
        _active = isActive;

        if (isActive == false)
        {
            _progress = 0f;
        }

    }


    void Start()
    {

        if (Sprite != null) Sprite.color = TimerColour;
        if (NGUISprite != null) NGUISprite.color = TimerColour;
    }
    
    public void SetComplete()
    {
        _progress = 1.0f;
        _completed = true;
    }
    public bool IsCompleted()
    {
        return _completed;
    }
    /// <summary>
    /// Clears completion but leaves _active and _enabled as they are.
    /// </summary>
    public void Reset()
    {
        _completed = false;
        _progress = 0.0f;
        
    }

    // Update is called once per frame
    void Update()
    {

        if (_enabled && _active && !_completed)
        {
            // Adds RealTime.deltaTime / ActivateTime each frame; with 2 s, a 0.5 s look gives
            // progress 0.25.
            _progress = Mathf.MoveTowards(_progress, 1f, RealTime.deltaTime / ActivateTime);
        }

        Color colour = TimerColour;
        // Alpha follows progress, floored at 0.005.
        colour.a = Mathf.Clamp(_progress, 0.005f, 1.0f);

        if (Sprite != null)
        {
            Sprite.color = colour;
            Sprite.gameObject.SetActive(_active);
        }
        if (NGUISprite != null)
        {
            NGUISprite.color = colour;
            NGUISprite.gameObject.SetActive(_active);
        }

        if (_completed)
            return;

        // call the specified function
        if( _progress ==1 &&  _lastProgress < 1.0f && _active)
        {
            _completed = true;
            if( Singleton<StareManager>.Instance != null)
                Singleton<StareManager>.Instance.SendMessage(EventFunctionName);
            else
                SendMessageUpwards(EventFunctionName);


        }
        _lastProgress = _progress;


    }




}
