using UnityEngine;
using UnityEngine.UI;

public class makeMapObject : MonoBehaviour {

	public Image image;

	// Use this for initialization
	void Start () {
		// Registers this object with its icon on the minimap.
		MiniMapController.RegisterMapObject (gameObject, image);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Unregisters on disable, so the minimap never keeps an icon for a hidden pickup.
	/// </summary>
	void OnDisable()
	{
		MiniMapController.RemoveMapObject (gameObject);
	}
}
