/*
 * Generic singleton base for MonoBehaviours: Instance finds the one T in the scene or creates a
 * GameObject carrying it, while Awake registers the first live instance and removes later
 * duplicates. _instance and _container are static per closed type Model<T>, so all instances of
 * one T share them. OnDestroy clears them so the next Instance call rebuilds, and
 * OnApplicationQuit stops that rebuilding. Setup and Tick are empty hooks for subclasses.
 */
using UnityEngine;
using SOLRIVEL;

namespace SOLRIVEL.MVC{
	public class Model<T> : MonoBehaviour where T : MonoBehaviour{
		private static object _lock = new object();
		private static bool _application_is_quitting = false;
		private static T _instance;
		private static GameObject _container;

        public static bool DEBUG = false;
        public bool m_debug = false;
		
		public static T Instance
		{
			get
			{
				// Once the application quits this flag stays set, so Instance returns null from
				// then on instead of creating a new object.
				if(_application_is_quitting)
				{
					return null;
				}
				
				lock(_lock)
				{
					if (_instance == null)
					{
						_instance = (T)FindObjectOfType(typeof(T));
						// With duplicates present it logs and returns whichever one
						// FindObjectOfType picked, without setting _container.
						if (FindObjectsOfType(typeof(T)).Length > 1){
							Debug.LogError("[" + typeof(T).Name + "] Something went really wrong - there should never be more than 1 singleton.");
							return _instance;
						}
						if (_instance == null)
						{
							_container = new GameObject();
							_instance = _container.AddComponent<T>();
							
							_container.name = typeof(T).ToString() + "(singleton)";
							
							if (DEBUG) Debug.Log("["+typeof(T).Name+"]: Needed in the scene, '" + _container.name + "' created.", _container); 
						}
						else
						{
							_container = _instance.gameObject;
                            if (DEBUG) Debug.Log("["+typeof(T).Name+"] Using instance already created: " + _container.name, _container);
						}
					}
					
					return _instance;
				}
			}
		}
		
		public static GameObject Container{
			get{
				return _container;
			}
		}

		private void SetupSingleton(){
			if (_instance == null){
				_instance = this as T;
				_container = this.gameObject;
			}
			else if (_instance != this){
				// In play mode the duplicate's whole GameObject is destroyed; in the editor it is
				// only reported.
				if (Application.isPlaying){
					Debug.LogError ("["+typeof(T).Name+"] Cannot have two instances of this singleton, deleting new object '"+this.gameObject.name+"'.", this.gameObject);
					Destroy(this.gameObject);
				}
				else {
					Debug.LogError ("["+typeof(T).Name+"] Cannot have two instances of this singleton, Please remove this component.", this.gameObject);
				}
				return;
			}
		}
		
		public virtual void Setup(){}
		
		public virtual void Tick( float timeTick) {}
		
		public virtual void OnDestroy(){
			// A destroyed duplicate leaves the instance alone; a destroyed instance is found or
			// made again by the next call to Instance.
			if (_instance == this){
				_instance = null;
				_container = null;
			}
			
			StopAllCoroutines();
		}
		
		void OnApplicationQuit(){
			_application_is_quitting = true;
		}
		
		/// <summary>
		/// Subclasses overriding Awake must call base.Awake, or the component never registers
		/// itself as the instance.
		/// </summary>
		public virtual void Awake(){
			SetupSingleton();
		}
	}
}
