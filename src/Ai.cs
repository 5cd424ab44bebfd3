/*
 * Drives a networked bot. The master client runs its wandering, chasing, firing and timed death in
 * FixedUpdate, while RPCs replicate shots, damage, score and kills to every client. Start reads
 * the bot's name and starting weapon from the Photon instantiation data. WeaponSetting picks both
 * the visible hand model and the fire rate, magazine and reload values. Damage in shot turns the
 * bot on its attacker and, at zero HP, broadcasts kill once; score gains drive levelup, which
 * raises HP and enlarges the model. Fired bullets reuse objects parked under Bullet_Gabage before
 * new ones are instantiated.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Ai : MonoBehaviour
{
    public Transform target;

    public string Name = "Jessi";
    public int Weapon = 1;
    private Animator ani;
    private NavMeshAgent nma;
    public PhotonView pv;

    public Transform shotpoint;
    public Transform BG;
    public Transform BS;
    /// <summary>
    /// Shared timer for health regeneration, the delay before a dead bot is destroyed, the fire
    /// interval and the reload wait, so each reset affects all four uses.
    /// </summary>
    float st;
    float Wepon_Rapid = 0.5f; int Wepon_Reload = 8; float Wepon_Reload_time = 2.5f;
    /// <summary>
    /// shotCount starts at 6, so the first magazine is shorter than later ones, which start from 0.
    /// </summary>
    int shotCount = 6; bool reload = false;
    Vector3 wanderPos;
    public TextMesh NamePan;
    Transform shootEff;
    ParticleSystem PS;
    public int score = 0;
    [HideInInspector]
    public GameManager GM;

    /// <summary>
    /// While a target is held this counts down from 60; with no target it counts up toward the next
    /// random retarget every 2 seconds.
    /// </summary>
    float targetTime = 10.0f;

    int Level = 1; int exp = 0; int NeedExp = 50;
    public int HP = 10; public int MAXHP = 10;
    public GameObject[] HandWeapon = new GameObject[4];
    public bool Alive = true;
    Vector3 latestCorrectPos;
    Vector3 onUpdatePos;
    float fraction = 0;

    float wanderRange = 50;
    float wanderTime = 0;

    /// <summary>
    /// Seconds since the last score gain; FixedUpdate marks the bot dead once this passes 120.
    /// </summary>
    public float bb3 = 0;
    int targetid = 0;
    void Start()
    {

        nma = GetComponent<NavMeshAgent>();
        ani = GetComponent<Animator>();

        pv = GetComponent<PhotonView>();
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        ani.SetInteger("WeaponType_int", 1);
        ani.SetFloat("Speed_f", 1f);
        BG = GameObject.Find("Bullet_Gabage").transform;
        BS = GameObject.Find("Bullets").transform;
        // instantiationData must hold the name string at index 0 and the weapon number at index 1.
        Name = (string)pv.instantiationData[0];
        name = Name;
        NamePan.text = Name;
        shootEff = transform.FindChild("Shoot_eff");
        PS = shootEff.GetComponent<ParticleSystem>();

        wanderPos = new Vector3(transform.position.x + Random.Range(-wanderRange, wanderRange), 0, transform.position.z + Random.Range(-wanderRange, wanderRange));

        WeaponSetting((int)pv.instantiationData[1]);
        ani.SetFloat("Speed_f", 1f);

    }

    private void WeaponChange(int j)
    {
        // Assumes HandWeapon has four entries; an index outside 0..3 hides every model and leaves
        // shotpoint unchanged.
        for (int i = 0; i < 4; i++)
        {
            if (i == j)
            {
                HandWeapon[i].SetActive(true); shotpoint = HandWeapon[i].transform;
            }
            else
            {
                HandWeapon[i].SetActive(false);
            }

        }
    }

    private void WeaponSetting(int weapon)
    {
        // Weapon numbers 1 to 4 map to hand slots 0 to 3; any other value changes nothing.
        if (weapon == 1)
        {
            WeaponChange(0); Weapon = 1;

            Wepon_Rapid = 0.6f; Wepon_Reload = 8; Wepon_Reload_time = 2f;
        }
        else if (weapon == 2)
        {
            WeaponChange(1); Weapon = 2;
            Wepon_Rapid = 0.3f; Wepon_Reload = 15; Wepon_Reload_time = 2f;
        }
        else if (weapon == 3)
        {
            WeaponChange(2); Weapon = 3;
            Wepon_Rapid = 1.0f; Wepon_Reload = 3; Wepon_Reload_time = 1.5f;
        }
        else if (weapon == 4)
        {
            WeaponChange(3); Weapon = 4;
            Wepon_Rapid = 0.4f; Wepon_Reload = 24; Wepon_Reload_time = 2.5f;
        }
    }

    private void hpup()
    {
        HP += 1;
        if (HP > MAXHP)
        {
            HP = MAXHP;
        }
    }


    [PunRPC]
    public void scoreup(int s)
    {
        // Resetting the idle timer keeps a scoring bot from being marked dead by FixedUpdate.
        score += s; exp += s; bb3 = 0;
        if (exp >= NeedExp)
        {
            levelup();
        }

    }
    /// <summary>
    /// Recurses while leftover experience still covers the next threshold: Level 1 with NeedExp 50
    /// and exp 120 becomes Level 2, exp 70, NeedExp 100, and stops. Scale grows 0.03 per level
    /// below 20, 0.02 up to 40 and 0.01 beyond, so Level 25 gives 0.6 + 0.1 = 0.7 and a scale of
    /// 1.7.
    /// </summary>
    void levelup()
    {
        Level += 1; HP += 1; MAXHP += 1;
        exp = exp - NeedExp;
        NeedExp = Level * 50;
        float a = 0;
        if (Level < 20)
        {
            a = Level * 0.03f;
        }
        else if (Level < 40)
        {
            a = 20 * 0.03f + (Level - 20) * 0.02f;
        }
        else
        {
            a = 20 * 0.03f + 20 * 0.02f + (Level - 40) * 0.01f;
        }
        transform.localScale = new Vector3(1 + a, 1 + a, 1 + a);
        if (exp >= NeedExp)
        {
            levelup();
        }
    }

    [PunRPC]
    public void ShootRPCAI(object[] i)
    {
        GameObject bullet = null;
        // The spawn point is offset along the bot's facing by its x scale, so it moves outward as
        // the bot grows.
        Vector3 position = shotpoint.position + transform.forward * transform.localScale.x;
        // Brings this client's weapon in line with the sender's before spawning, so the hand model
        // and bullet type agree.
        if ((int)i[0] != Weapon)
        {
            WeaponSetting((int)i[0]);
        }
        if ((int)i[0] == 3)
        {
            for (int j = 0; j < 6; j++)
            {
                // Pellet j reuses a pooled bullet only while the pool holds at least 6 - j, and
                // each reuse shrinks the pool once reparented to BS; with 3 pooled, pellets 0 to 2
                // are instantiated and pellets 3 to 5 are reused.
                if (BG.childCount >= 6 - j)
                {
                    bullet = BG.GetChild(0).gameObject;
                    bullet.transform.rotation = transform.rotation;
                    bullet.transform.position = position;
                    bullet.GetComponent<Bullet>().SetBullet((int)i[0], BG, (int)i[1], j, Name,false);
                }
                else
                {
                    bullet = (GameObject)Instantiate(Resources.Load("Bullet") as GameObject, position, transform.rotation);
                    bullet.GetComponent<Bullet>().SetBullet((int)i[0], BG, (int)i[1], j, Name,false);
                }
                bullet.transform.parent = BS;
            }
        }
        else
        {
            if (BG.childCount > 0)
            {
                bullet = BG.GetChild(0).gameObject;
                bullet.transform.rotation = transform.rotation;
                bullet.transform.position = position;
                bullet.GetComponent<Bullet>().SetBullet((int)i[0], BG, (int)i[1], 0,Name,false);
            }
            else
            {
                bullet = (GameObject)Instantiate(Resources.Load("Bullet") as GameObject, position, transform.rotation);
                bullet.GetComponent<Bullet>().SetBullet((int)i[0], BG, (int)i[1], 0, Name,false);
            }
        }
        // Moving the bullet under BS also takes it out of BG, so the next shot cannot pick the
        // same object.
        bullet.transform.parent = BS;
        shootEff.position = position;
        PS.Play();
    }

    public void TargetUser(int o)
    {
         // Skipped when o equals targetid; otherwise the first player whose view is owned by o
         // becomes the target for 60 seconds, and an unknown id leaves the target as it was.
         if(targetid != o)
        {
            for (int i = 0; i < GM.PM.childCount; i++)
            {
                Player_Controller d = GM.PM.GetChild(i).GetComponent<Player_Controller>();
                if (d.pv.ownerId == o)
                {
                    target = GM.PM.GetChild(i);
                    targetTime = 60;                    
                    return;
                }
            }
        }
    }

    public void TargetRandom()
    {
        // Integer Random.Range excludes its upper bound, so this is an even choice between a
        // player and a bot; if the chosen group is empty the target stays unset.
        if (Random.Range(1, 3) == 1)
        {
            if (GM.PM.childCount > 0)
            {
                target = GM.PM.GetChild(Random.Range(0, GM.PM.childCount));
                targetTime = 60;
            }
        }
        else
        {
            if (GM.AM.childCount > 0)
            {
                target = GM.AM.GetChild(Random.Range(0, GM.AM.childCount));
                targetTime = 60;
            }
        }
    }
    [PunRPC]
    public void shot(object[] i)
    {
        // i[0] is the damage and i[1] the attacker's owner id; the bot turns on its attacker even
        // when the hit is not lethal.
        HP -= (int)i[0]; TargetUser((int)i[1]);
        // The Alive check means only the first lethal hit sends kill.
        if (HP <= 0 && Alive)
        {
            Alive = false;
            pv.RPC("kill", PhotonTargets.All, new object[] { (int)i[1] });
        }

    }

    [PunRPC]
    public void kill(int ow)
    {

        ani.SetBool("Death_b", true);
        Alive = false;
        // Only the killer's client shows the streak text and gains experience of 50 plus 80% of
        // the bot's score, so a score of 100 gives 130.
        if (GM.MyID == ow)
        {
            GM.setKilltime();
            GM.setKillcount();
            StringBuilder s = new StringBuilder();
            StringBuilder s2 = new StringBuilder();
            s.Append("\n");
              // A count of 1 adds no streak label, leaving only the newline after the name.
              if(GM.killcount>=6) {
                s.Append("Crazy Kill!");
            } else    if(GM.killcount==5) {
                s.Append("Penta  Kill!");
            } else if(GM.killcount==4) {
                s.Append("Quadra  Kill!");
            } else if(GM.killcount==3) {
                s.Append("Triple Kill!");
            } else if(GM.killcount==2) {
                s.Append("Double Kill!");
            }
            s2.Append("You Killed ");
            s2.Append(Name);
            s2.Append(  s.ToString() );

          
            
            GM.AlretText.GetComponent<AlertText>().setText(s2.ToString(), 1, 3);
            GM.addExp(50 + (int)(score * 0.8));
        }
    }


    void FixedUpdate()
    {
        // Runs on every client before the master check, so each copy sits under AIManager.
        if (transform.parent == null)
        {
            transform.parent = GameObject.Find("AIManager").transform;
        }
        // Only the master client simulates the bot; other clients act only through its RPCs.
        if (!PhotonNetwork.isMasterClient)
        {
            return;
        }

        bb3 += Time.fixedDeltaTime;
        if (bb3 > 120)
        {
            Alive = false; bb3 = 0;
        }
        try
        {
            st += Time.fixedDeltaTime;
            // Regeneration needs six seconds of st with no shot in between; firing resets st every
            // interval, so a bot that is shooting does not heal.
            if (st > 6f)
            {
                hpup(); st = 0;
            }
            if (!Alive)
            {

                // st may already exceed 3 when the bot dies, in which case it is destroyed on the
                // first step after death.
                if (st > 3)
                {
                    st = 0;
                    if (PhotonNetwork.isMasterClient)
                    {
                        PhotonNetwork.Destroy(gameObject);
                    }
                }
                nma.speed = 0;
            }
            else if (target != null)
            {
                // Dropping the target after 60 seconds hands control to the random retarget branch
                // on the next step.
                targetTime -= Time.deltaTime;
                if (targetTime <= 0)
                {
                    target = null;
                    return;
                }
                // Chases only when farther than 3 units, not reloading and with no wander spell
                // running; otherwise it heads for a random nearby point, so it strafes while
                // reloading or at close range.
                if (Vector3.Distance(target.transform.position, transform.position) > 3f && reload == false && wanderTime <= 0)
                {
                    wanderPos = new Vector3(transform.position.x + Random.Range(-wanderRange, wanderRange), 0, transform.position.z + Random.Range(-wanderRange, wanderRange));
                    nma.SetDestination(target.position);
                }
                else
                {
                    wanderTime -= Time.fixedDeltaTime;
                    if (Vector3.Distance(wanderPos, transform.position) < 2)
                    {
                        wanderPos = new Vector3(transform.position.x + Random.Range(-wanderRange, wanderRange), 0, transform.position.z + Random.Range(-wanderRange, wanderRange));
                        // wanderTime counts down only in this branch, so once set the bot wanders
                        // for 0.5 to 3 seconds before chasing again.
                        wanderTime = Random.Range(0.5f, 3f);
                    }
                    nma.SetDestination(wanderPos);
                }

                GameObject bullet = null;
                if (reload)
                {
                    // st was reset at the last shot, so the reload wait counts from that shot.
                    if (st > Wepon_Reload_time)
                    {
                        shotCount = 0; reload = false;
                    }
                }
                else
                {
                    if (st > Wepon_Rapid)
                    {
                        st = 0;
                        shotCount += 1;
                        ani.SetBool("Shoot_b", true);
                        object[] o =
                        {
                             Weapon,-1
                        };
                        // Sent to all clients including this one, so the master also spawns its
                        // bullet through ShootRPCAI; -1 is passed as the second bullet value.
                        pv.RPC("ShootRPCAI", PhotonTargets.All, o);
                        // With Wepon_Reload 8 and a count starting at 0, the ninth shot brings
                        // shotCount to 9 and starts the reload.
                        if (shotCount > Wepon_Reload)
                        {
                            reload = true;
                        }
                    }
                }
            }
            else
            {
                targetTime += Time.fixedDeltaTime;
                if(targetTime > 2)
                {
                    // After a timeout targetTime is near zero, so a retarget follows about 2
                    // seconds later; at spawn it is 10, so the first untargeted step retargets at
                    // once.
                    targetTime = 0;
                    TargetRandom();
                }
                wanderTime -= Time.fixedDeltaTime;
                if (Vector3.Distance(wanderPos, transform.position) < 2)
                {
                    wanderTime = Random.Range(0.5f, 3f);
                    wanderPos = new Vector3(transform.position.x + Random.Range(-wanderRange, wanderRange), 0, transform.position.z + Random.Range(-wanderRange, wanderRange));
                }
                // While wanderTime stays negative a new point is drawn every step, until the bot
                // comes within 2 units of one and the timer resets.
                if (wanderTime < 0)
                {
                    wanderPos = new Vector3(transform.position.x + Random.Range(-wanderRange, wanderRange), 0, transform.position.z + Random.Range(-wanderRange, wanderRange));
                }
                nma.SetDestination(wanderPos);
            }

        }
        catch (System.Exception e)
        {
            // Exceptions are logged and swallowed, so the next physics step still runs.
            Debug.LogException(e);
        }
    }











}
