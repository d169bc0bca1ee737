/*
 * Scene-wide pools of reusable objects: GetObj and GetSkill return the first inactive instance or,
 * if the pool may grow, a freshly instantiated one. An object counts as free only while inactive,
 * so callers must activate what they take or the next call returns the same object.
 */
using UnityEngine;
using System.Collections.Generic;

public class csObjectPool : MonoBehaviour
{
	private static csObjectPool inst;

	[System.Serializable]
	public class Pool
	{
		public GameObject pooledObject;
		public int pooledAmount;
		public List<Transform> pooledObjects;
		public bool willGrow = true;
	}

	public Pool[] poolList;
	public Pool skill;

	public static csObjectPool Inst{
		get{
			if(inst == null){
				inst = FindObjectOfType<csObjectPool>();
			}
			return inst;
		} 
	}

	void Awake()
	{
		// Only poolList[1] is filled ahead of time, with pooledAmount inactive copies; the other
		// pools start empty and fill only through growth.
		for(int j=0 ; j<poolList[1].pooledAmount ; j++){	//몬스터
			GameObject objs = (GameObject)Instantiate(poolList[1].pooledObject);
			poolList[1].pooledObjects.Add(objs.transform);
			poolList[1].pooledObjects[j].gameObject.SetActive(false);
		}
	}

	public Transform GetObj(int num)
	{
		for(int j=0 ; j<poolList[num].pooledObjects.Count ; j++){
			if(!poolList[num].pooledObjects[j].gameObject.activeSelf){
				return poolList[num].pooledObjects[j];
			}
		}

		if(poolList[num].willGrow){
			GameObject objs = (GameObject)Instantiate(poolList[num].pooledObject);
			poolList[num].pooledObjects.Add(objs.transform);
			return objs.transform;
		}
		
		// Every instance is active and the pool may not grow.
		return null;
	}

	public Transform GetSkill()
	{
		for(int j=0 ; j<skill.pooledObjects.Count ; j++){
			if(!skill.pooledObjects[j].gameObject.activeSelf){
				return skill.pooledObjects[j];
			}
		}
		
		if(skill.willGrow){
			GameObject objs = (GameObject)Instantiate(skill.pooledObject);
			skill.pooledObjects.Add(objs.transform);
			return objs.transform;
		}

		return null;
	}
}
