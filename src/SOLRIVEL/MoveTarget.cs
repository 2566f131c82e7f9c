/*
 * Moves a CharacterController across the ground plane, relative to the camera of an Input_Camera,
 * using held keys or on-screen button callbacks. Each Update first builds a local direction in
 * m_moveDirection, then turns it into a flat world direction through the camera's transform. It
 * scales that direction by a speed that ramps up and down over time and passes the result to Move.
 * The Button handlers edit the same m_moveDirection and flags that Update_GetMovementDirection
 * reads, so the keyboard and GUI paths share state.
 */
using System.Reflection;

using UnityEngine;

namespace SOLRIVEL {
public class MoveTarget : MonoBehaviour {
	public bool DEBUG;
	public Input_Camera m_inputCamera;
	public GameObject m_cameraObject;
	public CharacterController m_chrController;

	/// <summary>
	/// Set while any key is held, and cleared once a frame has no key held and no GUI button flag
	/// set.
	/// </summary>
	public bool m_AnyKeyDown;
	/// <summary>
	/// Stays true after an OnUp handler until a frame with no key held recomputes it from the four
	/// m_GUI flags.
	/// </summary>
	public bool m_buttonDown;
	/// <summary>
	/// Ramps between 0 and m_speed in Apply_Speed.
	/// </summary>
	public float m_currentSpeed;
	public bool m_GUIUp;
	public bool m_GUIDown;
	public bool m_GUILeft;
	public bool m_GUIRight;
	/// <summary>
	/// When set, Apply_Movement pins the world y position to m_heightValue after each move,
	/// discarding any vertical motion.
	/// </summary>
	public bool m_forceHeight;

	public KeyCode[] m_moveForward = new KeyCode[] {
		KeyCode.UpArrow,
		KeyCode.W
	};

	public KeyCode[] m_moveBackward = new KeyCode[] {
		KeyCode.DownArrow,
		KeyCode.S
	};

	public KeyCode[] m_moveLeft = new KeyCode[] {
		KeyCode.LeftArrow,
		KeyCode.A
	};

	public KeyCode[] m_moveRight = new KeyCode[] {
		KeyCode.RightArrow,
		KeyCode.D
	};

	public Vector3 m_moveDirection = Vector3.zero;
	public Vector3 m_targetMoveDirection = Vector3.zero;
	public float m_speed = 1.0f;
	public float m_acceleration = 1.0f;

	public float m_heightValue = 0.58f;

	[ContextMenu("Help")]
	public void Context_Help() {
		HelpSystem.OpenURL(GetType().Name);
	}

	/// <summary>
	/// A missing Input_Camera returns at once because the camera lookup needs it. The other two
	/// checks only disable the component, so both problems get logged in one run. A disabled
	/// component receives no Update.
	/// </summary>
	void Start () {
		// Check for an Input_Camera ref.
		if(m_inputCamera == null) {
			Debug.LogWarning(string.Format("[ {0} ] {1}(): Unable to find Input_Camera component.",
				name, MethodInfo.GetCurrentMethod().Name), gameObject);
			enabled = false;
			return;
		}

		// Check for Camera.
		m_cameraObject = m_inputCamera.m_targetCamera != null ? m_inputCamera.m_targetCamera.gameObject : null;
		if(m_cameraObject == null) {
			Debug.LogWarning(string.Format("[ {0} ] {1}(): Unable to find camera associated with this Input_Camera.",
				name, MethodInfo.GetCurrentMethod().Name), gameObject);
			enabled = false;
		}

		// Check for Character Controller.
		m_chrController = GetComponent<CharacterController>();
		if(m_chrController == null) {
			Debug.LogWarning(string.Format("[ {0} ] {1}(): Unable to find Character Controller.",
				name, MethodInfo.GetCurrentMethod().Name), gameObject);
			enabled = false;
		}
	}

	void Update() {
		// Get the key directions on the target's local coordinate system.
		Update_GetMovementDirection();

		if(m_moveDirection != Vector3.zero) {
			// Example: W and D held give (1, 0, 1). After turning into camera space, the y part is
			// dropped so a tilted camera doesn't push into or off the ground. Normalizing keeps
			// the diagonal at length 1 instead of about 1.41.
			m_targetMoveDirection = m_cameraObject.transform.TransformDirection(m_moveDirection);
			m_targetMoveDirection.y = 0.0f;
			m_targetMoveDirection = m_targetMoveDirection.normalized;
		} else {
			m_targetMoveDirection = Vector3.zero;
		}

		// Apply speed.
		Apply_Speed();

		// Apply movement.
		Apply_Movement();

		Debug_DisplayDirection();
	}

	/// <summary>
	/// With m_acceleration 1 and frames of 0.02 seconds, speed rises 0.02 per frame and reaches an
	/// m_speed of 1 after about a second. With no input it falls twice as fast, reaching 0 in about
	/// half a second. The direction is zero then, so the object does not glide.
	/// </summary>
	void Apply_Speed() {
		// Increase current speed to target direction.
		if(m_targetMoveDirection.sqrMagnitude > 0.0f) {
			m_currentSpeed += m_acceleration * Time.deltaTime;
		} else {
			m_currentSpeed -= m_acceleration * Time.deltaTime * 2.0f;
		}

		// Clamp current speed to [0, m_speed]
		m_currentSpeed = Mathf.Clamp(m_currentSpeed, 0.0f, m_speed);

		// Apply speed.
		m_targetMoveDirection *= m_currentSpeed;
	}

	void Apply_Movement() {
		// Move takes a displacement, so the per-second velocity is scaled by the frame time here.
		m_chrController.Move(m_targetMoveDirection * Time.deltaTime);
		if(m_forceHeight) {
			gameObject.transform.position = new Vector3(
				gameObject.transform.position.x,
				m_heightValue,
				gameObject.transform.position.z);
		}
	}

	/// <summary>
	/// Three cases: keys held, GUI buttons only, or nothing. Keys add onto any held GUI direction,
	/// clamped to [-1, 1] per axis. Opposite keys cancel, so up and down together leave z at 0.
	/// </summary>
	void Update_GetMovementDirection() {
		// If any key is pressed, get the direction.
		if(Input.anyKey) {
			m_AnyKeyDown = true;
			// Keys give the direction afresh each frame, unless a GUI button holds its own.
			if(!m_buttonDown) { m_moveDirection = Vector3.zero; }

			if(IsKeyDown(m_moveForward)) {
				m_moveDirection.z = Mathf.Clamp(m_moveDirection.z + 1.0f, -1.0f, 1.0f);
			}

			if(IsKeyDown(m_moveBackward)) {
				m_moveDirection.z = Mathf.Clamp(m_moveDirection.z - 1.0f, -1.0f, 1.0f);
			}

			if(IsKeyDown(m_moveLeft)) {
				m_moveDirection.x = Mathf.Clamp(m_moveDirection.x - 1.0f, -1.0f, 1.0f);
			}

			if(IsKeyDown(m_moveRight)) {
				m_moveDirection.x = Mathf.Clamp(m_moveDirection.x + 1.0f, -1.0f, 1.0f);
			}
		}
		// If any GUI key is pressed, get the direction.
		else if(m_buttonDown) {
			// Once all four flags are false, the direction is zeroed.
			m_buttonDown = (m_GUIUp || m_GUIDown || m_GUILeft || m_GUIRight);

			if(!m_buttonDown) {
				m_targetMoveDirection = m_moveDirection = Vector3.zero;
			}
		}
		// If any key was down last frame, zero out the direction.
		else if(!Input.anyKey) {
			m_AnyKeyDown = false;
			m_targetMoveDirection = m_moveDirection = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Returns true if any bound key is held; an empty array gives false.
	/// </summary>
	bool IsKeyDown(KeyCode[] keys) {
		for(int i = 0; i < keys.Length; i++) {
			if(Input.GetKey(keys[i])) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Draws the local input direction in green slightly below the object, and the speed-scaled
	/// world direction in magenta.
	/// </summary>
	void Debug_DisplayDirection() {
		if(!DEBUG)
			return;

		if(m_moveDirection != Vector3.zero) {
			var drawpos = transform.position;
			drawpos.y -= 0.2f;
			drawpos.DrawNormal(m_moveDirection, Vector3.up, Color.green, 0.0f, 0.2f);
		}

		if(m_targetMoveDirection != Vector3.zero) {
			transform.position.DrawNormal(m_targetMoveDirection, Vector3.up, Color.magenta, 0.0f, 0.2f);
		}
	}

	// OnCallback
	public void Button_Forward_OnDown() {
		if(DEBUG) {
			Debug.LogWarning(string.Format("[ {0} ] {1}()",
				name, MethodInfo.GetCurrentMethod().Name), gameObject);
		}

		// Each OnDown adds one step on its axis and the matching OnUp takes it back. Pressing
		// forward then backward gives a z of 0, and then releasing forward leaves -1.
		m_moveDirection.z = Mathf.Clamp(m_moveDirection.z + 1.0f, -1.0f, 1.0f);
		m_buttonDown = true;
		m_GUIUp = true;
	}

	public void Button_Forward_OnUp() {
		if(DEBUG) {
			Debug.LogWarning(string.Format("[ {0} ] {1}()",
				name, MethodInfo.GetCurrentMethod().Name), gameObject);
		}

		m_moveDirection.z = Mathf.Clamp(m_moveDirection.z - 1.0f, -1.0f, 1.0f);
		// m_buttonDown is left set here; Update_GetMovementDirection clears it.
		m_GUIUp = false;
	}

	// OnCallback
	public void Button_Backward_OnDown() {
		if(DEBUG) {
			Debug.LogWarning(string.Format("[ {0} ] {1}()",
				name, MethodInfo.GetCurrentMethod().Name), gameObject);
		}

		m_moveDirection.z = Mathf.Clamp(m_moveDirection.z - 1.0f, -1.0f, 1.0f);
		m_buttonDown = true;
		m_GUIDown = true;
	}

	public void Button_Backward_OnUp() {
		if(DEBUG) {
			Debug.LogWarning(string.Format("[ {0} ] {1}()",
				name, MethodInfo.GetCurrentMethod().Name), gameObject);
		}

		m_moveDirection.z = Mathf.Clamp(m_moveDirection.z + 1.0f, -1.0f, 1.0f);
		m_GUIDown = false;
	}

	// OnCallback
	public void Button_Left_OnDown() {
		if(DEBUG) {
			Debug.LogWarning(string.Format("[ {0} ] {1}()",
				name, MethodInfo.GetCurrentMethod().Name), gameObject);
		}

		m_moveDirection.x = Mathf.Clamp(m_moveDirection.x - 1.0f, -1.0f, 1.0f);
		m_buttonDown = true;
		m_GUILeft = true;
	}

	public void Button_Left_OnUp() {
		if(DEBUG) {
			Debug.LogWarning(string.Format("[ {0} ] {1}()",
				name, MethodInfo.GetCurrentMethod().Name), gameObject);
		}

		m_moveDirection.x = Mathf.Clamp(m_moveDirection.x + 1.0f, -1.0f, 1.0f);
		m_GUILeft = false;
	}

	// OnCallback
	public void Button_Right_OnDown() {
		if(DEBUG) {
			Debug.LogWarning(string.Format("[ {0} ] {1}()",
				name, MethodInfo.GetCurrentMethod().Name), gameObject);
		}

		m_moveDirection.x = Mathf.Clamp(m_moveDirection.x + 1.0f, -1.0f, 1.0f);
		m_buttonDown = true;
		m_GUIRight = true;
	}

	public void Button_Right_OnUp() {
		if(DEBUG) {
			Debug.LogWarning(string.Format("[ {0} ] {1}()",
				name, MethodInfo.GetCurrentMethod().Name), gameObject);
		}

		m_moveDirection.x = Mathf.Clamp(m_moveDirection.x - 1.0f, -1.0f, 1.0f);
		m_GUIRight = false;
	}
}
}
