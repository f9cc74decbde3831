using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Object
{
    private static T s_instance;

    // This defines a static instance property that attempts to find the manager object in the scene and
    // returns it to the caller.
    public static T Instance
    {
        get
        {
            // Unity's null check also treats a destroyed object as missing; a failed search
            // repeats on every access.
            if( s_instance == null )
            {
                s_instance = (T) FindObjectOfType( typeof (T) );
                return s_instance;
            }

            return s_instance;
        }
    }
}
