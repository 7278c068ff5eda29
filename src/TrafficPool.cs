/*
 * Keeps a fixed pool of track objects, created inactive in Start by cycling through objectsToPool.
 * GetPooledObject returns the first inactive one or null. Shoot places one at a lane x with its z
 * set to the overshoot. InitialTracks activates up to six tracks moved 50 units apart in x.
 * PooledTrack reaches the pool through SharedInstance, set in Awake so it exists before any Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrafficPool : MonoBehaviour {

	public static TrafficPool SharedInstance;
	public List<GameObject> pooledObjects;
	public GameObject[] objectsToPool;
	public int amountToPool;

	public GameObject poolStartPos;

	int prefabIndex;

	void Awake ()
	{
		SharedInstance = this;
	}

	void Start ()
	{
		pooledObjects = new List<GameObject>();
		for( int i = 0; i < amountToPool; i++ ) 
		{
			// With three prefabs and amountToPool 7 the prefab order is 0,1,2,0,1,2,0.
			GameObject obj = Instantiate( objectsToPool[prefabIndex], transform.position, transform.rotation);
			prefabIndex++;
			if (prefabIndex >= objectsToPool.Length) 
			{
				prefabIndex = 0;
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

		// When every object is active, Shoot and InitialTracks skip placement and nothing
		// respawns.
		return null;

	}

	public void Shoot ( float moveDelta, float lanePosition )
	{
		GameObject pooledTrack =  GetPooledObject();

		if (pooledTrack != null)
		{
			pooledTrack.transform.localPosition = new Vector3 (lanePosition, poolStartPos.transform.position.y, moveDelta);
			pooledTrack.SetActive(true);
		}
	}

	public void InitialTracks ()
	{
		for (int i = 0; i < 6; i++) {
			
			GameObject pooledTrack =  GetPooledObject();	

			if (pooledTrack != null)
			{
				// Pass i moves the track (i+1)×50 along x, so 50, 100, … 300.
				pooledTrack.transform.position = new Vector3(pooledTrack.transform.position.x + ( (i + 1) * 50), pooledTrack.transform.position.y, pooledTrack.transform.position.z);
				pooledTrack.SetActive(true);				
			}
		}
	}
}
