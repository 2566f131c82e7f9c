/*
 * Base MonoBehaviour for input components. It holds a DEBUG flag and a target object, and declares
 * empty virtual Awake, OnLoaded, OnEnable and OnDisable hooks for subclasses.
 */
using UnityEngine;
namespace SOLRIVEL
{
    public class Input_Base : MonoBehaviour
    {
        public bool DEBUG = false;
        public GameObject m_targetObject;

        public virtual void Awake()
        {
        }

        public virtual void OnLoaded()
        {
        }

        public virtual void OnEnable()
        {
            
        }

        public virtual void OnDisable()
        {
            
        }

    }
}
