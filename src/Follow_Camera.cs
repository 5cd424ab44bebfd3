/*
 * Keeps the camera vogan+vogan2 high and 0.75 of that behind the target on z. For example, 50 and
 * 0 give y 50 and z 37.5 back.
 */
using UnityEngine;

public class Follow_Camera : MonoBehaviour {
	public Transform Target;
	public float vogan = 4.5f;
	public float vogan2 = 0;
	
	// Update is called once per frame
	void Update () {
		if(Target==null){
			// With no target, vogan becomes 50 and a missing Player is retried next frame.
			try{
				vogan = 50;
				Target=GameObject.FindGameObjectWithTag("Player").transform;
			}
			catch (System.Exception) {
			}
		}
		else{
			transform.position=new Vector3(Target.position.x,vogan+vogan2,Target.position.z-(vogan+vogan2)*0.75f);
		}
	}
}
