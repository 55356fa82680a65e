/*
 * Handles the player's trigger contacts and attack actions. OnTriggerEnter reacts by collider tag:
 * hand hits during combat cost 1 health, and both hand hits and fast AI cars play the hurt
 * animation and sound. Cash pickups add 100 to the saved "Cash" value, hearts refill health, and
 * food or water zones show a prompt that OnTriggerExit hides again. The punch, stab and bat
 * methods set an animator bool and the static animplaying flags, and every action schedules aimoff
 * through Invoke to clear them after a delay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    Animator anim;
    public GameObject Player;
    public GameObject PlayerMang;
    /// <summary>
    /// Static and shared across instances; hand collider hits only cost health while it is true,
    /// and Start clears it.
    /// </summary>
    public static bool incombat;
    /// <summary>
    /// Static and not assigned in this class; gunfire dereferences it.
    /// </summary>
    public static ArmouryInterface armoury;
    GameObject carFaced;
    /// <summary>
    /// Hidden heart pickups in the order they were taken; each reappearHeart call restores the
    /// oldest, so every enqueue is paired with one 20 s Invoke.
    /// </summary>
    Queue<GameObject> hearts = new Queue<GameObject>();
    AudioSource Source;
    AudioClip swooshSound;
    AudioClip hurtsound;
    AudioClip cashsound;

    public Text Cashtext;
    public GameObject TakeFood;
    public GameObject drinkit;


    // Use this for initialization
    void Start() {
        // The cash animator stays off until a cash pickup enables it; aimoff turns it off again.
        Cashtext.GetComponent<Animator>().enabled = false;
        Source = gameObject.GetComponent<AudioSource>();
        incombat = false;
        anim = GetComponent<Animator>();
        swooshSound = Resources.Load("swoosh", typeof(AudioClip)) as AudioClip;
        hurtsound = Resources.Load("hurtmp3", typeof(AudioClip)) as AudioClip;
        cashsound = Resources.Load("MoneyCollect", typeof(AudioClip)) as AudioClip;
    }

    void OnTriggerEnter(Collider col)
    {
        if(col.tag == "handcol" && incombat)
        {
            // Each hand hit lowers the slider by 1, e.g. 100 to 99, reading and writing through
            // the same playermanager component.
            PlayerMang.GetComponent<playermanager>().healthSlider.value = PlayerMang.GetComponent<playermanager>().healthSlider.value - 1;
            anim.SetBool("hurt", true);
            Source.PlayOneShot(hurtsound);
            // Half a second later aimoff clears hurt, along with every other action bool.
            Invoke("aimoff", 0.5f);

        }
        

        if (col.tag == "Cash")
        {
            // GetInt returns 0 for a missing key, so a first pickup with no save gives 100.
            PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 100);
            Cashtext.text = "" + PlayerPrefs.GetInt("Cash");
            Source.PlayOneShot(cashsound);
            Cashtext.GetComponent<Animator>().enabled = true;
            // After 2 s aimoff switches the cash text animator off again, resetting the attack
            // bools at the same time.
            Invoke("aimoff", 2f);

            Destroy(col.gameObject);

        }


        // Sets health to 100 and hides the pickup for 20 s; the hearts taken come back in turn.
        if(col.tag == "HeartBeat")
        {
            PlayerMang.GetComponent<playermanager>().healthSlider.value = 100;
            hearts.Enqueue(col.gameObject);
            col.gameObject.SetActive(false);
            Invoke("reappearHeart", 20f);
        }
        // Only cars faster than 10 trigger this, and unlike hand hits this path leaves health
        // unchanged; speed is read from the car controller on the collider or a parent.
        if (col.tag == "AICar" && col.gameObject.GetComponentInParent<RCC_CarControllerV3>().speed > 10)
        {
            anim.SetBool("hurt", true);
            Source.PlayOneShot(hurtsound);
            Invoke("aimoff", 0.5f);

        }

        // Food and water are exclusive branches, mirroring the exit handler that hides the same
        // prompt.
        if( col.tag == "Food")
        {
            TakeFood.SetActive(true);
        }
        else if (col.tag == "Water")
        {
            drinkit.SetActive(true);
        }
    }

    void reappearHeart()
    {
        // Dequeue takes the earliest hidden heart, the one whose 20 s delay ran out first.
        hearts.Dequeue().SetActive(true);
    }


    public void gunfire()
    {
        // Opens the shot through the shared shoot flag and asks the armoury to run its reduceammo
        // function by name.
        shoot.canfire = true;
        armoury.runFucntion("reduceammo");

    }


    public void punch()
    {
        // The static animplaying flags stay true until aimoff runs 0.5 s later.
        BulletHittingAI.animplaying = true;
        ArmedTarget.animplaying = true;
        anim.SetBool("punch", true);
        Source.PlayOneShot(swooshSound);
        Invoke("aimoff", 0.5f);
    }

    public void stabbing()
    {
        BulletHittingAI.animplaying = true;
        ArmedTarget.animplaying = true;
        anim.SetBool("knifeStab", true);
        Source.PlayOneShot(swooshSound);

        Invoke("aimoff", 0.5f);
    }
    public void batHiting()
    {
        BulletHittingAI.animplaying = true;
        ArmedTarget.animplaying = true;
        anim.SetBool("batHit", true);
        Source.PlayOneShot(swooshSound);

        // The bat swing holds its flags for 1 s, twice as long as punch and stab.
        Invoke("aimoff", 1);
    }


    /// <summary>
    /// Shared reset for every delayed action; since it clears all bools at once, an earlier Invoke
    /// can end an action started after it.
    /// </summary>
    void aimoff()
    {
        BulletHittingAI.animplaying = false;
        ArmedTarget.animplaying = false;
        anim.SetBool("Aim", false);
        anim.SetBool("punch", false);
        anim.SetBool("knifeStab", false);
        anim.SetBool("batHit", false);
        anim.SetBool("hurt", false);
        Cashtext.GetComponent<Animator>().enabled = false;

    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag == "Food")
        {
            TakeFood.SetActive(false);
        }
        else if (col.tag == "Water")
        {
            drinkit.SetActive(false);
        }
    }
}
