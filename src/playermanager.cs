using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the player's health, 100 when full; the game is over once it runs out.
/// </summary>
public class playermanager : MonoBehaviour {

    public Slider healthSlider;
    bool dead;

	// Update is called once per frame
	void Update () {
		// Raised once, however long the health stays at 0.
		if (healthSlider.value <= 0 && !dead)
        {
            dead = true;
            MainGameManager.isover = true;
        }
	}
}
