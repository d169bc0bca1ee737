/*
 * On every enable, the coin tweens for one second to the shared csCoinDestination.desti and then
 * disables itself, so a reused coin repeats the flight.
 */
using UnityEngine;
using System.Collections;
using Hashtable = System.Collections.Hashtable;

public class csCoin : MonoBehaviour
{
	private GameObject go;
	public tk2dSpriteAnimator anim;
	
	private void Awake () {
		go = gameObject;
	}
	private void OnEnable () {
		LeanTween.moveLocal(go, csCoinDestination.desti, 1f).setOnComplete(End);
	}

	private void End () {
		gameObject.SetActive(false);
	}
	
	private void SetAnim (string str) {
		anim.Play(str);
	}
}
