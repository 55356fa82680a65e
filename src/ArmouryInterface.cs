using UnityEngine;

/// <summary>
/// The player's armoury: keeps the saved bullets of the weapon in hand.
/// </summary>
public class ArmouryInterface : MonoBehaviour {

    // Prefix of the weapon's saved keys, as "Pistol" for "PistolBullets".
    public string weapon;

	// Use this for initialization
	void Start () {
        GameManager.armoury = this;
	}

    public void runFucntion(string functionName)
    {
        SendMessage(functionName);
    }

    void reduceammo()
    {
        PlayerPrefs.SetInt(weapon + "Bullets", PlayerPrefs.GetInt(weapon + "Bullets") - 1);
    }
}
