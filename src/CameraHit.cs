/*
 * Each frame, casts a ray from the screen centre against m_layerMaskView. On a hit it places a red
 * marker on the surface, aligned with the surface normal, and writes the hit details to m_hitInfo.
 * Taps arrive from SOLRIVEL.Input_Touch and cast a ray from the tap point against m_layerMaskTap.
 * A tap hit updates a second, cyan marker and m_hitInfo2, and toggles any InteractiveItem on the
 * object it hits. Tapping a UI element that is not a Text reports that element and skips the ray.
 * TossBall launches balls from the camera, reusing a pool of at most m_maxBalls.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

/*
	http://docs.unity3d.com/ScriptReference/Camera.html
	http://docs.unity3d.com/ScriptReference/RenderTexture.html
*/

public class CameraHit : MonoBehaviour
{
	public bool DEBUG = false;

	public LayerMask m_layerMaskView;
	public LayerMask m_layerMaskTap;
	public Camera 	m_camera = null;
	public UnityEngine.UI.Text m_hitInfo = null;
	public UnityEngine.UI.Text m_hitInfo2 = null;
	public GameObject m_hitNormal = null;
	public GameObject m_hitNormal2 = null;
	public GameObject m_ballPrefab = null;
	/// <summary>
	/// Infinity lets the rays reach any distance.
	/// </summary>
	public float m_distance = Mathf.Infinity;
	public bool m_useHitIndicators = true;

	public List<GameObject> m_balls = new List<GameObject>();
	public int m_maxBalls = 10;
	/// <summary>
	/// Holds the pool slot to launch next. It is -1 until the first ball is made.
	/// </summary>
	public int m_ballIndex = -1;

	void Start()
	{
		Initialize();
		// Taps reach OnTap only through this subscription, made once here while a camera was found
		// and released when this component goes.
		if(this.enabled) SOLRIVEL.Input_Touch.OnTap += OnTap;
	}

	void OnDestroy()
	{
		SOLRIVEL.Input_Touch.OnTap -= OnTap;
	}

	void Initialize()
	{
		// The camera is looked up only when none was assigned. Failing to find one disables the
		// component, so Update never runs, and it also skips the tap subscription in Start.
		if(m_camera == null)
		{
			m_camera = this.GetComponent<Camera>();
			if(m_camera == null)
			{
				Debug.LogError("Unable to find camera!", gameObject);
				this.enabled = false;
			}
		}

		if(m_useHitIndicators)
		{
			if(m_hitNormal == null)
			{
				m_hitNormal = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
				m_hitNormal.name = "Hit Normal";
				// The built-in Ignore Raycast layer keeps the markers out of casts unless a mask
				// includes that layer.
				m_hitNormal.layer = LayerMask.NameToLayer("Ignore Raycast");
				m_hitNormal.GetComponent<MeshRenderer>().material.color = Color.red;
			}
			
			if(m_hitNormal2 == null)
			{
				m_hitNormal2 = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
				m_hitNormal2.name = "Hit Normal 2";
				m_hitNormal2.layer = LayerMask.NameToLayer("Ignore Raycast");
				m_hitNormal2.GetComponent<MeshRenderer>().material.color = Color.cyan;
				// The tap marker starts hidden. UpdateNormal shows it on the first tap that hits
				// something.
				m_hitNormal2.SetActive(false);
			}
		}		
	}

	public void OnLevelWasLoaded()
	{
		if(DEBUG){
			Debug.Log(GetType().Name + ".OnLevelLoaded()", gameObject);
		}
		// Initialize runs again after a level load and creates markers only where the references
		// are null.
		Initialize();
	}

	void Update()
	{
		Ray ray = m_camera.ScreenPointToRay(new Vector3(Screen.width/2, Screen.height/2, 0));
		RaycastHit hit = new RaycastHit();
		
		if(Physics.Raycast(ray, out hit, m_distance, m_layerMaskView.value))
		{
			UpdateNormal(m_hitNormal, hit.point, hit.normal);
			UpdateHitInfo(m_hitInfo, hit);
		}
		else
		{
			// A miss clears the text but leaves the marker where the last hit put it.
			UpdateHitInfo(m_hitInfo);
		}
	}
	
	void UpdateNormal(GameObject target_obj, Vector3 position, Vector3 normal)
	{
		if(target_obj == null)
		{
			return;
		}

		target_obj.SetActive(true);
		// Setting up aligns the cylinder's axis with the normal. Its centre is then pushed 0.125
		// units along that axis from the hit point, and the scale makes it thin.
		target_obj.transform.up = normal;
		target_obj.transform.position = position + target_obj.transform.up * 0.25f/2;
		target_obj.transform.localScale = new Vector3(0.01f, 0.25f, 0.01f);

	}

	void UpdateHitInfo(UnityEngine.UI.Text infotext)
	{
		if(infotext == null)
		{
			return;
		}
		
		// The millisecond timestamp changes on every call, so the text shows how recent the info
		// is even when the same object keeps being hit.
		infotext.text = "Hit Info: " + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "\n";
		infotext.text += "Object: <null>" + "\n";

	}

	void UpdateHitInfo(UnityEngine.UI.Text infotext, GameObject obj)
	{
		if(infotext == null)
		{
			return;
		}
		
		infotext.text = "Hit Info: " + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "\n";
		infotext.text += "Object: " + obj.name + "\n";
		infotext.text += "Layer: " + LayerMask.LayerToName(obj.layer) + "\n";
	}

	void UpdateHitInfo(UnityEngine.UI.Text infotext, RaycastHit hit)
	{
		if(infotext == null)
		{
			return;
		}

		infotext.text = "Hit Info: " + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "\n";
		infotext.text += "Collider: " + hit.collider.name + "\n";
		infotext.text += "GameObject: " + hit.collider.gameObject.name + "\n";
		infotext.text += "Layer: " + LayerMask.LayerToName(hit.collider.gameObject.layer) + "\n";
	}

	public void OnTap(SOLRIVEL.TouchItem touchitem)
	{
		if(DEBUG) Debug.Log("OnTap( " + touchitem + " )");

		// A tap on a UI Text element falls through to the world raycast below. A tap on any other
		// UI element stops here.
		if(touchitem.over_ui && touchitem.target_object != null)
		{
			if(touchitem.target_object.GetComponent<UnityEngine.UI.Text>() == null)
			{
				UpdateHitInfo(m_hitInfo2, touchitem.target_object);
				return;
			}
		}

		Ray ray = m_camera.ScreenPointToRay(new Vector3(touchitem.position.x, touchitem.position.y, 0));
		RaycastHit hit = new RaycastHit();
		
		if(Physics.Raycast(ray, out hit, m_distance, m_layerMaskTap.value))
		{
			UpdateNormal(m_hitNormal2, hit.point, hit.normal);
			UpdateHitInfo(m_hitInfo2, hit);

			InteractiveItem interactive_item = hit.collider.gameObject.GetComponent<InteractiveItem>();
			if(interactive_item != null)
			{
				interactive_item.ToggleState();
			}
		}
	}

	public void TossBall()
	{
		// Below the limit, each toss creates a ball and selects it. At the limit, the pool is
		// reused in a cycle. With m_maxBalls 3, tosses one to three create Ball 0 to Ball 2, the
		// index wraps to 0, and toss four relaunches Ball 0.
		if(m_balls.Count < m_maxBalls)
		{
			GameObject new_ball = Instantiate(m_ballPrefab) as GameObject;
			new_ball.name = "Ball " + m_balls.Count;
			m_balls.Add(new_ball);
			m_ballIndex = m_balls.Count-1;
		}

		if(DEBUG)
		{
			Debug.Log("TossBall( " + m_ballIndex + " )");
		}

		var target_ball = m_balls[m_ballIndex];
		target_ball.transform.position = transform.position;
		// VelocityChange ignores mass. Because transform.forward has length one, each toss adds 1
		// unit per second along the camera's view direction.
		target_ball.GetComponent<Rigidbody>().AddForce(transform.forward, ForceMode.VelocityChange);

		m_ballIndex = m_ballIndex + 1;
		if(m_ballIndex >= m_balls.Count)
		{
			m_ballIndex = 0;
		}
	}
	
}
