/*
 * Jitters the object's local position by up to 0.05 per axis around its start point each frame,
 * recolouring its Light from cols.
 */
using UnityEngine;

public class FlickerLight : MonoBehaviour
{
    public Color[] cols;

    Vector3 startPosition;


    // Use this for initialization
    void Start()
    {
        startPosition = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        transform.localPosition = new Vector3(startPosition.x + RandomOffset(), startPosition.y + RandomOffset(), startPosition.z + RandomOffset());
    }

    float RandomOffset()
    {
        // Called three times per frame, so only the last colour pick stays; cols must not be
        // empty.
        GetComponent<Light>().color = cols[Random.Range(0, cols.Length)];
        return Random.Range(-0.05f, 0.05f);
    }

}
