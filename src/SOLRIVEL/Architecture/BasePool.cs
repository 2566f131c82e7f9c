using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic; // For List<>

namespace SOLRIVEL.Architecture
{
    [System.Serializable]
	public class BasePool : MonoBehaviour 
	{
        public GameObject template;
        public List<GameObject> _available = new List<GameObject>();
        public List<GameObject> _inUse = new List<GameObject>();

        public BasePool(GameObject obj)
        {
            this.name = obj.ToString();
            _available.Add(obj);
        }

        void UpdateObjects(GameObject obj)
        {
            foreach(GameObject go in _available)
            {
                if(go.ToString() == obj.ToString())
                {
                }
            }
            
        }

        public void Setup(GameObject obj)
        {
            this.template = obj;
        }

        public GameObject GetGameObject()
        {
            // The first available entry is always reused first.
            if(_available.Count != 0) // We have available objects
            {
                GameObject po = _available[0]; // Select the available item
                po.SetActive(true); // Activate it
                _inUse.Add(po); // Add it to the in use list
                _available.RemoveAt(0); // Remove the item from the available list
                return po;
            }
            // If no available items we need to create a new object using the template
            GameObject go = Instantiate(template);
            go.name = template.name;
            go.SetActive(true);
            // New objects are parented under the pool.
            go.transform.SetParent(this.transform);
            _inUse.Add(go);
            return go;

        }

        public void ReleaseObject(GameObject po)
        {
            // CleanUp runs while the object is still active, before it moves back to _available.
            CleanUp(po);
            _available.Add(po);
            _inUse.Remove(po);
            // Stays hidden until GetGameObject activates it again.
            po.SetActive(false);
        }

        public void CleanUp(GameObject po)
        {
        }
	}
}
