/*
 * Keeps, for each prefab in objectPrefabs, a list of inactive instances parented under this
 * object. pooledObjects[i] belongs to objectPrefabs[i], so one index serves both. CustomStart must
 * run before any lookup: it creates amountToBuffer[i] copies for each prefab, or
 * defaultBufferAmount when the array is shorter. The getters take the first entry, and if that
 * empties the list they add a fresh copy. PoolObject matches by name, which is why every instance
 * is renamed to its prefab's name.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour {
	public GameObject[] objectPrefabs;
	// These ids are the index into the prefabs array
	#region BaseObject
	[System.Serializable]
	public class BaseObject {
		public BaseObject(GameObject _go, bool _alive){
			obj = _go;
			alive = _alive;
		}
		public GameObject obj;
		public bool alive;
	}
	
	[System.Serializable]
	public class PooledObject {
		public List<BaseObject> objects;
	}
	#endregion

	public List<PooledObject> pooledObjects;
	public int[] amountToBuffer;
	public int defaultBufferAmount = 3;
	protected GameObject containerObject;

	// Initialize the object pool - should be called right at the beginning, ie:
	// On awake or start using the references in the inspector
	
	public void CustomStart () {
		containerObject = this.gameObject;
		// The capacity equals the prefab count, and GetPoolSize reads it back.
		pooledObjects = new List<PooledObject>(objectPrefabs.Length);
		
		int ctr = 0;
		foreach(GameObject prefab in objectPrefabs) {
			PooledObject pooledObject = new PooledObject(); 
			pooledObject.objects = new List<BaseObject>();
			pooledObjects.Add(pooledObject);
			
			int bufferAmount;
			
			if(ctr < amountToBuffer.Length)
				bufferAmount = amountToBuffer[ctr];
			else
				bufferAmount = defaultBufferAmount;
			
			for(int i=0; i<bufferAmount; i++) {
				GameObject newObj = Instantiate(prefab) as GameObject;
				newObj.name = prefab.name;
				newObj.transform.SetParent(transform);
				PoolObject(newObj);
			}
			
			ctr++;
		}
	}

	#region GetObject
	/// <summary>
	/// When the list is empty, onlyPooled false returns a new instance that is neither parented nor
	/// pooled, while onlyPooled true adds a copy and retries. An unknown name returns null.
	/// </summary>
	public GameObject GetObjectForType(string objectType, bool onlyPooled) {
		for(int i=0; i<objectPrefabs.Length; i++) {
			GameObject prefab = objectPrefabs[i];
			
			if(prefab.name == objectType) {
				if(pooledObjects[i].objects.Count > 0) {
					BaseObject pooledObject = pooledObjects[i].objects[0];
					pooledObjects[i].objects.RemoveAt(0);
					if(pooledObjects[i].objects.Count == 0)
						CopyPrefab(prefab);

					pooledObject.obj.hideFlags = HideFlags.None;
					return pooledObject.obj;
				}
				else {
					if(!onlyPooled) {
						GameObject newObj = GameObject.Instantiate(objectPrefabs[i]) as GameObject;
						newObj.name = prefab.name;
						return newObj;
					}
					else {
						CopyPrefab(objectPrefabs[i]);
						return GetObjectForType(objectType, onlyPooled);
					}
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Unlike the name overload, this returns null for an empty list and leaves hideFlags alone.
	/// </summary>
	public GameObject GetObjectForType(int _index) {
		
		GameObject prefabObject = objectPrefabs[_index];
		if(pooledObjects[_index].objects.Count > 0) {
			BaseObject pooledObject = pooledObjects[_index].objects[0];
			pooledObjects[_index].objects.RemoveAt(0);
			if(pooledObjects[_index].objects.Count == 0)
				CopyPrefab(prefabObject);
			return pooledObject.obj;
		}
		return null;
	}

	/// <summary>
	/// Returns the prefab asset, not a pooled instance.
	/// </summary>
	public GameObject PeekAtPool(string _name){
		for(int i=0; i<objectPrefabs.Length; i++) {
			GameObject prefab = objectPrefabs[i];
			
			if(prefab.name == _name) {
				return prefab;
			}
		}
		return null;
	}
	public bool GetAliveStatus(string _name){
		for(int i=0; i<pooledObjects.Count; i++) {
			// Looks only at the first entry of each list. An empty list is skipped.
			if(pooledObjects[i].objects.Count > 0 && pooledObjects[i].objects[0].obj.name == _name){
				return true;
			}
		}
		return false;
	}
	#endregion
	#region PooleObject
	/// <summary>
	/// The loop does not stop at the first match, so if two prefabs share a name the object is
	/// added to both lists.
	/// </summary>
	public void PoolObject(GameObject obj) {
		for(int i=0; i<objectPrefabs.Length; i++) {
			if(objectPrefabs[i].name == obj.name) {
				obj.SetActive(false);
				BaseObject pooledObject = new BaseObject(obj, true);
				pooledObjects[i].objects.Add(pooledObject);
			}
		}
	}

	public void CopyPrefab(GameObject _objectPrefab){
		GameObject newObj = Instantiate(_objectPrefab) as GameObject;
		newObj.name =  _objectPrefab.name;
		newObj.transform.SetParent(transform);
		PoolObject(newObj);
	}

	/// <summary>
	/// With 4 prefabs this returns 3, the last valid index, which MoveIndex uses as its upper
	/// bound.
	/// </summary>
	public int GetPoolSize(){
		return pooledObjects.Capacity - 1;
	}

	#endregion
}
