/*
 * Runs an unarmed bystander enemy that punches the player when touched, takes melee damage and
 * dies from bullets or fast cars. A death turns off its seekAIChar movement, drops a cash object
 * one unit above it, and raises ArmedTarget's shared violence flag. After 60 seconds reappear
 * restores it.
 */
using UnityEngine;

public class BulletHittingAI : MonoBehaviour
{
    private Animator anim;

    public GameObject blood;

    private bool infight;

    private GameObject player;
    public static bool animplaying;
    public bool notdead;
    public int aihealth;
    private GameObject bloodclone;

    public static bool weaponexposed;
    public bool idle;
    public GameObject cash;
    GameObject cashclone;
    private AudioSource Source;
    AudioClip death;
    AudioClip Hurt;
    /// <summary>
    /// Offset for the dropped cash, one unit above the body.
    /// </summary>
    Vector3 plusPos = Vector3.up;

    void Start()

    {
        aihealth = 10;
        animplaying = false;
        Source = gameObject.AddComponent<AudioSource>();
        Source.playOnAwake = false;
        infight = false;
        anim = GetComponent<Animator>();

        if (GameObject.FindGameObjectWithTag("Player") != null)
        {
            player = GameObject.FindGameObjectWithTag("Player");
        }
        notdead = true;

        death = Resources.Load("Edeath", typeof(AudioClip)) as AudioClip;
        Hurt = Resources.Load("Ehurt", typeof(AudioClip)) as AudioClip;



    }


    void Update()

    {
        if (infight)
        {
            if (player != null)
            {

                gameObject.transform.LookAt(player.transform);
            }
            else
            {
                player = GameObject.FindGameObjectWithTag("Player");
            }

        }


        // Update only ever sets Idle to true; nothing in this class sets it back to false.
        if (idle)
        {
            anim.SetBool("Idle", true);
        }
    }

    public void AIdeathfunction()
    {
        GameManager.incombat = false;
        // Sets the static violence flag on ArmedTarget.
        ArmedTarget.voilence = true;
        idle = false;
        anim.SetBool("die", true);
        gameObject.GetComponent<seekAIChar>().enabled = false;
        Source.PlayOneShot(death);
        cashclone = Instantiate(cash, gameObject.transform.position + plusPos, gameObject.transform.rotation) as GameObject;
        notdead = false;
        Invoke("reappear", 60f);

    }

    public void OnTriggerEnter(Collider col)

    {
        if (notdead)
        {
            if (col.tag == "bullet")
            {
                // Setting IdleAI before the death call makes the seekAIChar component stop before
                // it is disabled.
                gameObject.GetComponent<seekAIChar>().IdleAI = true;
                AIdeathfunction();
            }



            if (col.tag == "PlayerVision")
            {
                gameObject.GetComponent<seekAIChar>().IdleAI = true;

            }

            if (col.tag == "Player")
            {

                idle = false;
                infight = true;
                GameManager.incombat = true;
                anim.SetBool("AIPunch", true);

            }

            if (col.tag == "AICar" || col.tag == "ParkedCar")
            {
                // Both moving and parked cars kill only when the car's Rigidbody is moving at 5
                // units per second or faster.
                if (col.gameObject.GetComponentInParent<Rigidbody>().velocity.magnitude >= 5)
                {
                    gameObject.GetComponent<seekAIChar>().IdleAI = true;
                    AIdeathfunction();
                }


            }

            // With 3 damage per counted strike, health goes 10, 7, 4, 1, and the fifth strike sees
            // a value below 1 and kills.
            if (col.tag == "strikeWeapon" && animplaying)
            {
                idle = false;
                anim.SetBool("gethurt", true);
                Source.PlayOneShot(Hurt);
                bloodclone = Instantiate(blood, transform.position, transform.rotation) as GameObject;
                bloodclone.transform.SetParent(transform);
                Invoke("hurtfalse", 0.5f);
                Destroy(bloodclone, 1f);
                animplaying = false;

                if (aihealth < 1)
                {
                    AIdeathfunction();
                }
            }

        }
    }

    /// <summary>
    /// Reverses AIdeathfunction: it restores full health, ends the death animation, removes the
    /// dropped cash and turns movement back on.
    /// </summary>
    public void reappear()
    {
        aihealth = 10;

        notdead = true;

        anim.SetBool("die", false);
        Destroy(cashclone);
        gameObject.GetComponent<seekAIChar>().enabled = true;

    }

    public void OnTriggerExit(Collider col)

    {
        if (col.tag == "Player")
        {
            GameManager.incombat = false;

            Invoke("backtonormal", 0.5f);

        }

        if (col.tag == "PlayerVision")
        {
            idle = false;
            // Leaving the player's vision lets seekAIChar move again.
            gameObject.GetComponent<seekAIChar>().IdleAI = false;
        }
    }

    void backtonormal()
    {
        infight = false;
        anim.SetBool("AIPunch", false);
    }

    void hurtfalse()
    {

        anim.SetBool("gethurt", false);
        aihealth = aihealth - 3;
    }

}
