/*
 * Shows a timed alert on the attached Text. setText sets the colour, message and duration, then
 * fades the text in, and the coroutine counts the duration down and fades the text out when it
 * runs out.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class AlertText : MonoBehaviour {
	float time;
	/// <summary>
	/// Starts true so nothing fades until setText clears it, and each message fades out only once.
	/// </summary>
	bool end=true;
	// Use this for initialization
	void Start () {
		StartCoroutine("UpdateFrame");
	}

	IEnumerator UpdateFrame(){
		while (true) {
			if(time>0){
				time-=Time.deltaTime;
			}
			else if (!end){
				GetComponent<Text>().CrossFadeAlpha(0,1,false);
				end=true;
			}
			yield return new WaitForFixedUpdate();
		}
	}

	public void setText(string s, int type, float times){
		if(type==1){
			GetComponent<Text>().color = Color.blue;
		}
		else if(type==2){
			GetComponent<Text>().color = Color.red;
		}
		else{
			GetComponent<Text>().color = Color.white;
		}
		time = times;
		end = false;
		GetComponent<Text>().CrossFadeAlpha(1,0.1f,false);
		GetComponent<Text>().text = s;
	}
}
