using UnityEngine;

public class SetVersionTo3DText : MonoBehaviour
{
	// Add this to an empty Game Object just into your main menu scene and it will display your version
	// of the game, defined by the GameManager singleton
	public TextMesh Text3D;
	
	void Start()
	{
		// Needs a GameManager in the scene, or Instance is null and this throws.
		this.Text3D.text = "Version " + Singleton<GameManager>.Instance.version;
	}
}
