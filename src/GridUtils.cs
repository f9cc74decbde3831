/*
 * Turns a world position into grid indices for 7-unit cells offset by 5 cells, with z flipped, so
 * the world origin gives (5, 5).
 */
using UnityEngine;

public class GridUtils {
    public static Vector2 WorldToGrid(Vector3 pos) {
        pos /= 7f;
        pos.x += 5;
        pos.z += 5;

        pos.z = 10 - pos.z;

        Vector2 gridPos = new Vector2(Mathf.Floor(pos.x), Mathf.Floor(pos.z));

        return gridPos;
    }
}
