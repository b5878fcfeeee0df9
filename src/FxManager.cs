/*
 * Keeps one object pool per effect prefab under Resources Effect/PS, keyed by prefab name. Play_Fx
 * pops and activates an instance, and PushGO deactivates it and returns it to the same pool,
 * either at once or after a delay. Pools are filled only by LoadFx.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FxManager : MonoBehaviour {
	
	static volatile FxManager instance = null;
	
	List<GameObject> fxObjects = new List<GameObject>();
	Object [] fxData = null;
	Dictionary<string, ObjectPool<GameObject>> fxLocalRes = new Dictionary<string, ObjectPool<GameObject>>();
	
	/// <summary>
	/// Finds an existing FxManager in the scene first. Only when none exists does it create one and
	/// call Init, so a manager already placed in the scene is not loaded by this getter.
	/// </summary>
	public static FxManager Instance
	{
		get {
			if(instance == null)
			{
				instance = FindObjectOfType(typeof(FxManager)) as FxManager;

				if(instance == null)
				{
					GameObject container = new GameObject("FxManager");
					instance = container.AddComponent(typeof(FxManager)) as FxManager;
					instance.Init();
				}
			}

			return instance;
		}
	}
	
	internal void Init() {
		LoadFx();
	}
	
	public FxManager() {
		
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	void Awake() {
		
	}

	void OnApplicationQuit()
	{
		instance = null;
	}
	
	/// <summary>
	/// Instances built by the pool start inactive and are parented under GameManager's objectPool
	/// object.
	/// </summary>
	ObjectPool<GameObject> CreatePool(Object obj, short cnt=30)
	{
		return new ObjectPool<GameObject>(cnt,
		                                  () => {
			
			GameObject go = GameObject.Instantiate(obj) as GameObject;
			go.transform.parent = GameManager.Instance.objectPool.transform;
			go.SetActive(false);
			return go;
		});
	}
	
	public void LoadFx() {
		fxData = Resources.LoadAll("Effect/PS/", typeof(GameObject));
		foreach(Object obj in fxData)
		{
			ObjectPool<GameObject> pool = null;
			// Boss death gets 1 instance, the listed effects 5 or 15, and all others 30. A
			// duplicate prefab name would make Add throw.
			switch(obj.name)
			{
			case "FX_BossDeath":
				pool = CreatePool(obj, 1);
				break;
			case "FX_HiddenJewel":
			case "FX_UseArtifact":
			case "FX_Artifact":
			case "FX_Jump":
			case "FX_Lightning":
				pool = CreatePool(obj, 5);
				break;
			case "FX_Heal":
			case "FX_Explosion":
				pool = CreatePool(obj, 15);
				break;
			default:
				pool = CreatePool(obj, 30);
				break;
			}
			fxLocalRes.Add(obj.name, pool);
		}
	}
	
	public GameObject Play_Fx(string name, Vector3 pos) {		
		// An unknown name throws from the dictionary lookup, so the name must match a prefab
		// loaded by LoadFx.
		GameObject fx = fxLocalRes[name].pop();
		pos.Set(pos.x, pos.y, pos.z);
		fx.transform.position = pos;
		fx.SetActive(true);
		return fx;
	}
	
	public GameObject Play_Fx(string name) {
		GameObject fx = fxLocalRes[name].pop();
		fx.SetActive(true);
		return fx;
	}

	public void PushGO(string name, GameObject obj)
	{
		obj.SetActive(false);
		fxLocalRes[name].push(obj);
	}

	/// <summary>
	/// Must be run with StartCoroutine, with the same name used in Play_Fx so the object returns to
	/// its own pool.
	/// </summary>
	public IEnumerator PushGO(string name, GameObject obj, float waitSecond)
	{
		
		yield return new WaitForSeconds(waitSecond);
		obj.SetActive(false);
		fxLocalRes[name].push(obj);
		
	}

	public void DestroyFx()
	{
		for(int i=fxObjects.Count-1; i>=0; i--)
		{
			GameObject fx = fxObjects[i];
			Destroy(fx);
			fxObjects.Remove(fx);
		}
	}
}
