/*
 * Scene singleton, found lazily on first use, that exposes its own transform as cached in Awake.
 */
using UnityEngine;

public class csPanelHolder : MonoBehaviour
{
	private Transform tf;
	private static csPanelHolder inst;

	public static csPanelHolder Inst{
		get{ 
			if(inst == null){
				inst = FindObjectOfType<csPanelHolder>();
			} 
			return inst;
		}
	}

	void Awake()
	{
		tf = transform;
	}

	public Transform GetPanelHolderTf()
	{
		return tf;
	}
}
