/*
 * Holds the menu title: Start caches the child UILabel and drops the title 250 units below its
 * scene position, and Show only replaces the label text.
 */
using UnityEngine;

public class MainMenuTitle : MonoBehaviour {

    private Vector3 StartPosition;
    private Vector3 EndPosition;
    private UILabel label;

    // Use this for initialization
    void Start () {
        label = GetComponentInChildren<UILabel>();
        StartPosition = transform.localPosition;
        transform.localPosition = new Vector3(0, StartPosition.y - 250, 0);
        EndPosition = transform.localPosition;

    }

    public void Hide()
    {
    }

    public void Show(string title)
    {
        label.text = title;
    }
}
