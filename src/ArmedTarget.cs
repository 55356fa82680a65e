/*
 * Runs an armed enemy that shoots the player and can be hurt or killed by the player. Update faces
 * the player while in a fight, starts firing when the player is in range and either a weapon is
 * exposed or a kill has raised the shared violence flag, and calls Policefire at a limited rate.
 * Trigger callbacks react to bullets, cars, melee hits and the player's vision and range zones.
 * Several timed callbacks started with Invoke undo animation flags later. The static flags are
 * shared by every instance and are also written by BulletHittingAI.
 */
using UnityEngine;

public class ArmedTarget : MonoBehaviour
{
    private Animator anim;

    public GameObject blood;

    private bool infight;

    private GameObject player;

    /// <summary>
    /// Static, so one strike window is shared by all instances; a melee hit counts only while this
    /// is true, and each counted hit clears it.
    /// </summary>
    public static bool animplaying;
    public bool notdead;
    public int aihealth;

    private GameObject bloodclone;

    public static bool weaponexposed;
    public bool PlayerInRange;
    public bool Policeshooting;
    private float nextfire;
    public bool idle;
    /// <summary>
    /// Set by any death of either enemy type and cleared when the player leaves a CharPresent zone;
    /// together with PlayerInRange it makes this enemy shoot.
    /// </summary>
    public static bool voilence;

    public bool fireOrder;
    public float fireRate = 0.5f;
    public GameObject bullet;
    public GameObject bulletHole;
    public float delayTime = 1f;
    private float counter;
    GameObject clone;
    public static bool canfire;
    public GameObject muzzleflash;
    private GameObject playermanger;
    public float speed = 100f;
    private GameObject characterHit;
    AudioClip PistolShoot;
    public GameObject BulletSpawner;
    private AudioSource Source;
    AudioClip policedeath;
    AudioClip Hurt;

    void Start()

    {

        fireOrder = false;
        playermanger = GameObject.FindGameObjectWithTag("PlayerManager");
        PistolShoot = Resources.Load("M9Pistol", typeof(AudioClip)) as AudioClip;
        voilence = false;
        aihealth = 10;
        animplaying = false;
        Source = gameObject.AddComponent<AudioSource>();
        infight = false;
        anim = gameObject.GetComponent<Animator>();

        if (GameObject.FindGameObjectWithTag("Player") != null)
        {
            player = GameObject.FindGameObjectWithTag("Player");
        }

        policedeath = Resources.Load("Edeath", typeof(AudioClip)) as AudioClip;
        Hurt = Resources.Load("Ehurt", typeof(AudioClip)) as AudioClip;
        notdead = true;

        weaponexposed = false;
        Policeshooting = false;
        PlayerInRange = false;
        nextfire = Time.time;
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

        else
        {
            transform.LookAt(null);
        }

        // While this holds, Invoke is scheduled again on every frame, so Policeshooting becomes
        // true three seconds after the first such frame and keeps being set while the condition
        // lasts.
        if ((weaponexposed && PlayerInRange) && notdead || (voilence && PlayerInRange) && notdead)
        {
            idle = false;

            infight = true;
            anim.SetBool("GunFire", true);

            Invoke("waitbeforeShoot", 3f);


        }
        else
        {
            Policeshooting = false;
        }

        // nextfire holds the time of the last shot, so with fireRate 0.5 a shot is fired only
        // after more than half a second has passed since the previous one.
        if (Policeshooting && Time.time > nextfire + fireRate)
        {
            nextfire = Time.time;
            infight = true;
            Policefire();
        }

        // Leaving range or not yet shooting (including the three-second wait) drops the GunFire
        // animation, even though the branch above set it this frame.
        if ((!PlayerInRange || !Policeshooting))
        {
            anim.SetBool("GunFire", false);
        }

        if (idle)
        {
            anim.SetBool("Idle", true);
        }
        else
        {
            anim.SetBool("Idle", false);
        }
    }

    void waitbeforeShoot()
    {
        Policeshooting = true;
    }

    /// <summary>
    /// Called for bullet and car hits and when melee damage has used up health. It clears the
    /// shared combat state, marks the task as done, plays the death effects, and raises the
    /// violence flag so other armed enemies in range start shooting.
    /// </summary>
    public void deathfunction()
    {
        GameManager.incombat = false;
        TasksManager.taskAccomplished = true;
        anim.SetBool("GunFire", false);

        idle = false;
        bloodclone = Instantiate(blood, transform.position, transform.rotation) as GameObject;
        bloodclone.transform.SetParent(transform);
        Destroy(bloodclone, 1f);

        Source.PlayOneShot(policedeath);
        voilence = true;

        anim.SetBool("die", true);

        notdead = false;

    }

    public void OnTriggerEnter(Collider col)

    {
        if (notdead)
        {

            if (col.tag == "bullet")
            {
                Source.PlayOneShot(Hurt);
                // The Hurt clip plays first, then deathfunction plays the death clip, so a bullet
                // kills in one hit.
                deathfunction();
            }
            else if (col.tag == "AICar")
            {
                deathfunction();
            }


            if (col.tag == "Player")
            {
                infight = true;
                anim.SetBool("AIPunch", true);

            }



            if (col.tag == "PlayerVision")
            {
                idle = true;
                infight = true;
            }

            if (col.tag == "CharPresent")
            {
                PlayerInRange = true;
            }

            // Health is checked before this hit's damage is applied; hurtfalse subtracts 2 half a
            // second later. Starting from 10, the sixth counted strike is the one that kills: 10,
            // 8, 6, 4, 2, then 0 fails the check.
            if (col.tag == "strikeWeapon" && animplaying)
            {
                idle = false;
                anim.SetBool("AIPunch", false);
                anim.SetBool("GunFire", false);
                Source.PlayOneShot(Hurt);

                anim.SetBool("gethurt", true);
                infight = true;
                bloodclone = Instantiate(blood, transform.position, transform.rotation) as GameObject;
                bloodclone.transform.SetParent(transform);
                Invoke("hurtfalse", 0.5f);
                Destroy(bloodclone, 1f);
                animplaying = false;

                if (aihealth < 1)
                {
                    deathfunction();
                }
            }


        }
    }

    public void OnTriggerExit(Collider col)

    {
        if (col.tag == "Player")
        {
            // Enemies tagged PatrolPolice keep their current pose instead of going idle.
            if (gameObject.tag != "PatrolPolice")
            {
                idle = true; //stop punching if player runs away

            }

            GameManager.incombat = false;
            // Two seconds later backtonormal clears the punch animation.
            Invoke("backtonormal", 2f);



        }

        if (col.tag == "PlayerVision")
        {

            infight = false;


        }

        if (col.tag == "CharPresent")
        {

            voilence = false;
            PlayerInRange = false;
        }
    }

    void backtonormal()

    {

        anim.SetBool("AIPunch", false);

    }

    /// <summary>
    /// Runs 0.5 seconds after a counted strike. It ends the hurt pose, resumes punching and applies
    /// the 2 points of damage.
    /// </summary>
    void hurtfalse()

    {
        GameManager.incombat = true;
        anim.SetBool("gethurt", false);
        anim.SetBool("AIPunch", true);
        aihealth = aihealth - 2;

    }

    /// <summary>
    /// Fires a physical bullet along the spawner's local right axis at speed. Damage is decided
    /// separately by a 1000-unit raycast along the same axis.
    /// </summary>
    public void Policefire()
    {
        clone = Instantiate(bullet, BulletSpawner.transform.position, BulletSpawner.transform.rotation) as GameObject;
        Instantiate(muzzleflash, BulletSpawner.transform.position, BulletSpawner.transform.rotation);


        clone.GetComponent<Rigidbody>().velocity = BulletSpawner.transform.TransformDirection(new Vector3(speed, 0, 0));

        Source.PlayOneShot(PistolShoot);
        counter = 0;

        RaycastHit hit;
        Ray ray = new Ray(BulletSpawner.transform.position, BulletSpawner.transform.right);

        Vector3 forword = BulletSpawner.transform.TransformDirection(Vector3.right * 10);
        Debug.DrawRay(BulletSpawner.transform.position, forword, Color.blue);


        if (Physics.Raycast(ray, out hit, 1000f))
        {
            if (hit.collider.gameObject.tag != "AICharacter" && hit.collider.gameObject.tag != "Player")

            {
                // FromToRotation turns the decal's right axis onto the surface normal, matching
                // the axis the bullet travels along.
                Instantiate(bulletHole, hit.point, Quaternion.FromToRotation(Vector3.right, hit.normal));

            }
            else
            {

                GameObject cloneblood = Instantiate(blood, hit.point, Quaternion.FromToRotation(Vector3.right, hit.normal)) as GameObject;
                cloneblood.transform.SetParent(hit.collider.gameObject.transform);

                // Only a hit on the Player does damage. It lowers the player manager's health
                // slider by 10 and keeps the player's hurt animation on for one second.
                if (hit.collider.gameObject.tag == "Player")

                {

                    print("working");
                    // Kept so stophurt can reset the animator of the character that was hit.
                    characterHit = hit.collider.gameObject;

                    hit.collider.gameObject.GetComponent<Animator>().SetBool("hurt", true);
                    Source.PlayOneShot(Hurt);

                    playermanger.GetComponent<playermanager>().healthSlider.value -= 10;
                    Invoke("stophurt", 1f);
                }

                Destroy(cloneblood, 1f);
            }
        }
    }

    void stophurt()
    {
        characterHit.GetComponent<Animator>().SetBool("hurt", false);
    }
}
