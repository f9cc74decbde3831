using UnityEngine;
using System.Security.Cryptography;
using System.Text;


public class Utils : MonoBehaviour
{

	public Utils () 
	{

	}

    /// <summary>
    /// Maps a value in a range to another range
    /// </summary>
    /// <param name="val">Input value</param>
    /// <param name="min1">Minimum threshold of the input</param>
    /// <param name="max1">Maximum threshold of the input</param>
    /// <param name="min2">Minimum threshold of the output</param>
    /// <param name="max2">Maximum threshold of the output</param>
    /// <returns></returns>
    public static float Map(float val, float min1, float max1, float min2, float max2)
    {
        // Linear and unclamped: Map(15, 10, 20, 0, 100) = 50, and values outside min1..max1
        // extrapolate. Equal min1 and max1 divide by zero, giving Infinity or NaN.
        return min2 + (max2 - min2) * ((val - min1) / (max1 - min1));
    }





    /// <summary>
    /// Returns first * 60 + second, e.g. "02:30" gives 150. Needs a colon and two int parts, or
    /// int.Parse throws.
    /// </summary>
    public static float FormattedTimeToSeconds(string fTime = "00:00")
    {
        return int.Parse(fTime.Split(':')[0]) * 60 + int.Parse(fTime.Split(':')[1]);
    }



    /// <summary>
    /// Set a gameobject and all of its children to be active or not
    /// </summary>
    /// <param name="rootObject"></param>
    /// <param name="active"></param>
    public static void SetActiveRecursively(GameObject rootObject, bool active)
    {
        // Sets each object's own active flag, parent first, then every child.
        rootObject.SetActive(active);

        foreach (Transform childTransform in rootObject.transform)
        {
            SetActiveRecursively(childTransform.gameObject, active);
        }
    }



    /// <summary>
    /// Set a gameobject and all of its children to a certain layer
    /// </summary>
    /// <param name="gameObject"></param>
    /// <param name="newLayer"></param>
    public static void SetLayerRecursively(GameObject gameObject, int newLayer)
    {
        gameObject.layer = newLayer;

        foreach (Transform childTransform in gameObject.transform)
        {
            SetLayerRecursively(childTransform.gameObject, newLayer);
        }
    }


    /// <summary>
    /// Only exactly 1 maps to true; 2 or -1 give false.
    /// </summary>
    public static bool IntToBool(int value)
    {
        return value == 1;
    }

    public static int BoolToInt(bool value)
    {
        return value ? 1 : 0;
    }


    static public bool CheckIfRayPassesThroughObject(Vector3 origin, Vector3 direction, GameObject gameObject)
    {
        RaycastHit hit;
        var ret = false;


        // The ray has no length limit and reports only the nearest hit, so this is true only when
        // the object is the first collider along the ray.
        if (Physics.Raycast(origin, direction, out hit))
        {
            if (hit.transform.gameObject == gameObject)
            {
                ret = true;
            }

        }


        return ret;
    }



    /// <summary>
    /// Calculates the MD5Hash of a string.
    /// </summary>
    /// <param name="input">the string input</param>
    /// <returns>the MD5Hash string</returns>
    public static string CalculateMD5Hash(string input)
    {
        // step 1, calculate MD5 hash from input
        MD5 md5 = MD5.Create();
        // ASCII encoding turns non-ASCII characters into '?' before hashing.
        byte[] inputBytes = Encoding.ASCII.GetBytes(input);
        byte[] hash = md5.ComputeHash(inputBytes);

        // step 2, convert byte array to hex string
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            // "X2" gives two uppercase hex digits per byte, so 32 characters for MD5's 16 bytes.
            sb.Append(hash[i].ToString("X2"));
        }
        return sb.ToString();
    }


}
