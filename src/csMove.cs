/*
 * Walks a unit to its grid cell when enabled, then registers it in the grid and tells whichever
 * battle manager exists that it is ready.
 */
using UnityEngine;
using System.Collections;

public class csMove : MonoBehaviour
{
	csUnit unitSc;

	void Awake()
	{
		unitSc = GetComponent<csUnit>();
	}
	
	void OnEnable()
	{
		StartCoroutine("Move");
	}

	IEnumerator Move()
	{
		// Waits to the end of the frame, then holds while time runs below half speed before
		// starting the 2-second tween.
		yield return new WaitForEndOfFrame();
		while(Time.timeScale < 0.5f){
			yield return null;
		}

		LeanTween.move(gameObject, csGrid.Inst.GridVecs[unitSc.loc], 2f).setUseEstimatedTime(false)
			.setEase(csBattleStat.Inst.easeMoveType).setOnComplete(ReadyToBattle);
	}

	void ReadyToBattle()
	{ 
		csGrid.Inst.GridUnits[unitSc.loc] = unitSc; //움직임 다하면 논리적 위치와 실제 grid[]를 일치
		if(csBattleManager.Inst){
			csBattleManager.Inst.ReadyToBattle();
		}else if(csSpecial.Inst){
			csSpecial.Inst.ReadyToBattle();
		}
	}
}
