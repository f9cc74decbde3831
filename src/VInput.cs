/*
 * Static wrapper over Unity mouse input that lets code supply the pointer position and button 0
 * state, with the A key also counting as button 0.
 */
using UnityEngine;

public class VInput
{
    public static bool OverrideMouse = false;
    static private Vector2 _mousePosition;


    static public Vector2 mousePosition
    {
        get
        {
            return OverrideMouse ? _mousePosition : (Vector2)Input.mousePosition;
        }
        set
        {
            // Stored even while OverrideMouse is false, but read only while it is true.
            _mousePosition = value;
        }
    }




    static public bool MouseButtonDown = false;
    static public bool MouseButtonUp = false;
    static public bool MouseButton = false;

    static public bool GetMouseButtonDown(int button)
    {
        // Any button other than 0 always reports false.
        if (button != 0)
        {
            return false;
        }
        return Input.GetKeyDown(KeyCode.A) || MouseButtonDown;
    }

    static public bool GetMouseButton(int button)
    {
        if (button != 0)
        {
            return false;
        }
        return Input.GetKey(KeyCode.A) || MouseButton;
    }

    static public bool GetMouseButtonUp(int button)
    {
        if (button != 0)
        {
            return false;
        }
        return Input.GetKeyUp(KeyCode.A) || MouseButtonUp;
    }



}
