using UnityEngine;
using System.Collections.Generic;

public class TrafficPool : MonoBehaviour {

	public static TrafficPool SharedInstance;
	public List<GameObject> pooledObjects;
	public GameObject[] objectsToPool;
	public int amountToPool;

	public GameObject poolStartPos;

	int temp;

	void Awake ()
	{
		// Set in Awake so that tracks calling Shoot from Update can find it; a later pool's Awake
		// replaces it.
		SharedInstance = this;
	}

	void Start ()
	{
		pooledObjects = new List<GameObject>();
		// Prefabs are taken in turn: with 3 prefabs and amountToPool 7 the pool holds A B C A B C
		// A.
		for( int i = 0; i < amountToPool; i++ ) 
		{
			GameObject obj = Instantiate( objectsToPool[temp], transform.position, transform.rotation);
			temp++;
			if (temp >= objectsToPool.Length) 
			{
				temp = 0;
			}
			obj.transform.parent = transform;
			obj.SetActive(false);
			pooledObjects.Add(obj);		
		}
	}

	public GameObject GetPooledObject()
	{
		for (int i = 0; i < pooledObjects.Count; i++)
		{
			if (!pooledObjects [i].activeInHierarchy)
			{
				
				return pooledObjects [i];
			}
		}

		// Returns null when every pooled object is active, and callers then spawn nothing.
		return null;

	}

	public void Shoot ( float moveDelta, float lanePosition )
	{
		GameObject pooledBullet =  GetPooledObject();

		if (pooledBullet != null)
		{
			pooledBullet.transform.localPosition = new Vector3 (lanePosition, poolStartPos.transform.position.y, moveDelta);
			pooledBullet.SetActive(true);
		}
	}

	public void InitialTracks ()
	{
		for (int i = 0; i < 6; i++) {
			
			GameObject pooledBullet =  GetPooledObject();	

			if (pooledBullet != null)
			{
				// Moves six tracks apart along world x by 50, 100, up to 300 from where they sit.
				pooledBullet.transform.position = new Vector3(pooledBullet.transform.position.x + ( (i + 1) * 50), pooledBullet.transform.position.y, pooledBullet.transform.position.z);
				pooledBullet.SetActive(true);				
			}
		}
	}
}
