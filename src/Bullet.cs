/*
 * Moves a fired projectile and resolves its hits. SetBullet sets the owner, weapon stats, sound,
 * velocity and size, then sets start, and the FUpdate coroutine moves the bullet each fixed step.
 * OnTriggerEnter damages players, AI or barrels and plays a sound. It then stops the bullet under
 * the destroy transform with its rendering off and start cleared.
 */
using UnityEngine;
using System.Collections;

public class Bullet : MonoBehaviour {
	[HideInInspector]
	public float Speed = 30f;
	
	[HideInInspector]
	public int Power = 2;
	public float Down=0.7f;
	int weapon=1;

	TrailRenderer TR;
	MeshRenderer MR;
	/// <summary>
	/// vel is the final velocity. Until bmine sets mine, the bullet moves at vel2 instead, which
	/// eases toward vel.
	/// </summary>
	Vector3 vel;
	Vector3 vel2;
	Transform destroy;
	
	public bool start = false;
	public bool mine = false;
	AudioSource AS;
	int owner;
	string ownername;
	// Use this for initialization
	void Start () {
		AS=GetComponent<AudioSource>();
		TR=GetComponent<TrailRenderer>();
		MR=GetComponent<MeshRenderer>();
		StartCoroutine("FUpdate");
	}
	
	IEnumerator FUpdate () {
		while(true){
			if(start){
				if(mine){
					transform.position += vel*Time.fixedDeltaTime;		//이 속도 보다 전진한다.
				}
				else{
					// Each step closes a fixedDeltaTime fraction of the gap. For example, at 0.02
					// a remote bullet starting at 1.5 times vel loses 2% of its excess speed per
					// step.
					vel2=Vector3.Lerp(vel2,vel,Time.fixedDeltaTime);
					transform.position += vel2*Time.fixedDeltaTime;
				}
				if(weapon==11){
					// Grows the bullet 1% per step until scale x reaches 12. Power is that scale
					// rounded plus 3, so scale 5.4 gives Power 8.
					if(transform.localScale.x<12){
						transform.localScale*=1.01f;
						Power=Mathf.RoundToInt (transform.localScale.x)+3;
					}
				}
			}
			yield return new WaitForFixedUpdate();
		}
	}
	
	public void OnTriggerEnter(Collider coll) {
		if (start){
			if (coll.CompareTag("Player")) {
				Player_Controller p=coll.transform.GetComponent<Player_Controller> ();
				// A bullet never hits its own shooter.
				if(p.PID==owner){
					return;
				}
				if(AS.isPlaying){
					AS.Stop();
				}
				AS.clip=SoundManager.SM.Impact;
				AS.Play();
				// Only the client owning the hit player applies damage; other clients only play
				// the sound.
				if(coll.transform.GetComponent<PhotonView>().isMine && p.Alive){
					p.GM.HPHitm (Power);			//플레이어 체력 깍는 RPC 를 모두에게 전송 - > 체력이 변하면서 다죽어있으면 광고까지 RPC로 날림.
					p.hptime=12;
					p.LastHitOwner = owner;
					// For owner -1 the stored name is passed. Otherwise the killer's name comes
					// from the child of PM whose PID matches; if none matches, dead is not called.
					if(p.HP<=0){
						if(owner==-1){
							p.dead (owner,ownername);		//자신이 죽었다고 알림.
						}
						else{
							int childCount=GameManager.GM.PM.childCount;
							for (int i=0;i<childCount;i++){
								Player_Controller p3=GameManager.GM.PM.GetChild (i).GetComponent<Player_Controller> ();
								
								if(p3.PID==owner){
									p.dead (owner,p3.name);		//자신이 죽었다고 알림.
									break;
								}
							}
						}
					}
				}
			} else if (coll.CompareTag ("Aiget")) {
				GameManager GM= GameObject.Find ("GameManager").GetComponent<GameManager> ();
				// Goes on only if this client fired the bullet or the owner is negative.
				if (GM.MyID != owner){
					if(owner >= 0){
						return;
					}
				}
				Ai mo= coll.transform.parent.GetComponent<Ai> ();
				// A dead AI does not stop the bullet.
				if (! mo.Alive){
					return;
				}
				object[] obj = new object[2];
				obj [0] = Power;
				obj [1] = owner;
				// With a negative owner only the master client applies damage. The shooter instead
				// sends the hit to the master by RPC.
				if (owner < 0) {
					if(PhotonNetwork.isMasterClient){
						mo.shot(obj);
					}
				}
				else if (GM.MyID == owner) {
					mo.pv.RPC("shot",PhotonTargets.MasterClient,obj);
				}
				if(AS.isPlaying){
					AS.Stop();
				}
				AS.clip=SoundManager.SM.Impact;
				AS.Play();
			} else if(coll.CompareTag ("Barrel")){
				if(AS.isPlaying){
					AS.Stop();
				}
				AS.clip=SoundManager.SM.Bullet_dirt;
				AS.Play();
				coll.GetComponent<Barrel> ().hit(Power, owner);
			} else if(coll.CompareTag ("Untagged")){
				if(AS.isPlaying){
					AS.Stop();
				}
				AS.clip=SoundManager.SM.Bullet_dirt;
				AS.Play();
			} else if (coll.CompareTag ("Sword")) {
				// Reverses x and z and keeps y. The bullet keeps flying.
				vel = new Vector3(vel.x*-1,vel.y,vel.z*-1);
				return;
			}
			else{
				// Other tags are ignored and the bullet flies on.
				return;
			}
			transform.parent=destroy;
			MR.enabled=false;
			TR.Clear();
			TR.enabled=false;
			start=false;
			vel = Vector3.zero;
		}
	}

	/// <summary>
	/// Uses scale 1.
	/// </summary>
	public void SetBullet(int Wepon, Transform bg, int o,int b, string s,bool isMine){
		SetBullet (Wepon, bg, o, b, s, 1, isMine);
	}
	/// <summary>
	/// Arms the bullet where it stands, at the given scale.
	/// </summary>
	public void SetBullet(int Wepon, Transform bg, int o,int b, string s, float scale,bool isMine){
		SetBullet (Wepon, bg, o, transform.position,transform.rotation, b, s, scale,isMine);
	}

	void bmine(){
		mine = true;
	}
	public void SetBullet(int Wepon, Transform bg, int o, Vector3 pos, Quaternion rot, int b, string s, float scale,bool isMine){
		mine = false;
		ownername=s;
		owner=o;
		destroy=bg;
		weapon=Wepon;
		transform.position = pos;
		transform.rotation = rot;
		// Components are fetched here because SetBullet may run before Start has cached them.
		if(MR==null){
			MR=GetComponent<MeshRenderer>();
		}
		if(TR==null){
			TR=GetComponent<TrailRenderer>();
		}
		MR.enabled = true;
		TR.Clear();
		TR.enabled=true;
		if(AS==null){
			AS=GetComponent<AudioSource>();
		}
		AS.volume = 1f;
		// Weapon numbers not listed keep the Power, Speed and Down left from the last use or the
		// field defaults.
		if(Wepon==1){
			Power=3;
			Speed=35;
			Down=0.6f;
			AS.clip=SoundManager.SM.W1;
			AS.Play();
		}
		else if(Wepon==2){
			Power=2;
			Speed=36f;
			Down=0.7f;
			AS.clip=SoundManager.SM.W2;
			AS.Play();
		}
		else if(Wepon==3){
			Power=2;
			Speed=38f;
			Down=0.7f;
			AS.clip=SoundManager.SM.W3;
			AS.Play();
		}
		else if(Wepon==4){
			Power=4;
			Speed=52f;
			Down=0.8f;
			AS.clip=SoundManager.SM.W4;
			AS.Play();
		}
		else if(Wepon==5){
			Power=11;
			Speed=85f;
			Down=0.5f;
			AS.clip=SoundManager.SM.W5;
			AS.Play();
		}
		else if(Wepon==6){
			Power=2;
			Speed=50f;
			Down=1.9f;
			AS.clip=SoundManager.SM.W6;
			AS.Play();
		}
		else if(Wepon==7){
			Power=17;
			Speed=40f;
			Down=0f;
			AS.clip=SoundManager.SM.W7;
			AS.Play();
		}
		else if(Wepon==9){
			Power=5;
			Speed=60f;
			Down=2f;
			AS.clip=SoundManager.SM.W9;
			AS.Play();
		}
		else if(Wepon==10){
			Power=9;
			Speed=70f;
			Down=0.3f;
			AS.clip=SoundManager.SM.W10;
			AS.Play();
		}

		else if(Wepon==11){
			Power=5;
			Speed=28f;
			Down=-0.02f;
			AS.clip=SoundManager.SM.W11;
			AS.volume=0.7f;
			AS.Play();
		}
		// Only the drop is scaled; Speed is not.
		Down *= scale;
		if(Wepon==3){
			 // Adds a sideways speed of b-2. For example, b=2 flies straight and b=0 drifts 2
			 // units per second left.
			 vel =transform.forward*Speed+new Vector3(0,-Down,0)+transform.right*(b-2);		//속도 xyz 설정, 발사 방향은 b 값에 따라 옆으로 벌어짐.
			mine = false;
			// Both cases set mine after GameManager.GM.ping2 seconds. A local bullet eases up from
			// zero, a remote one down from 1.5 times vel.
			if(isMine){
				Invoke ("bmine", GameManager.GM.ping2);
				vel2 = Vector3.zero;
			} else {
				Invoke ("bmine", GameManager.GM.ping2);
				vel2 =transform.forward*Speed * 1.5f+new Vector3(0,-Down * 1.5f,0)+transform.right*(b-2);
			}
		}
		else{
			// Down is a constant downward speed, for example (0,-0.6,0) with weapon 1. The
			// negative Down of weapon 11 makes it rise slightly.
			vel =transform.forward*Speed+new Vector3(0,-Down,0);		//속도 xyz 설정.
			mine = false;
			if(isMine){
				Invoke ("bmine", GameManager.GM.ping2);
				vel2 = Vector3.zero;
			} else {
				Invoke ("bmine", GameManager.GM.ping2);
				vel2 =transform.forward*Speed * 1.5f+new Vector3(0,-Down * 1.5f,0);
			}
		}
		if(Wepon==7){
			// Weapon 7 at Power 17 and scale 1 gives 0.725 across and 2.34 long.
			transform.localScale=new Vector3 ((0.3f+Power*0.025f)*scale,(0.3f+Power*0.025f)*scale,(0.3f+Power*0.12f)*scale);		//탄환 크기 파워에 따라 증가.
		}
		else if(Wepon==6){
			// Size is scaled by (1+scale)/2, so scale 3 gives a factor of 2.
			transform.localScale=new Vector3 ((0.3f+Power*0.125f)*((1+scale)*0.5f),(0.3f+Power*0.125f)*((1+scale)*0.5f),(0.3f+Power*0.125f)*((1+scale)*0.5f));		//탄환 크기 파워에 따라 증가.
		}
		else{
			// Weapon 1 at Power 3 and scale 1 gives 0.675 on each axis.
			transform.localScale=new Vector3 ((0.3f+Power*0.125f)*scale,(0.3f+Power*0.125f)*scale,(0.3f+Power*0.125f)*scale);		//탄환 크기 파워에 따라 증가.
		}
		TR.startWidth=transform.localScale.x*0.5f;
		start = true;		//쏘기 시작함.
	}
	
}
