// Stand-in for the outside gestures package's TBDragOrbit (stubs/Plugins): an orbit camera written from the project's calls.
using UnityEngine;

// Orbits its own transform around target: distance, yaw and pitch ease toward the ideal values,
// which are kept inside the distance and pitch limits.
public class TBDragOrbit : MonoBehaviour
{
	const float speed = 5f;

	public Transform target;
	public float distance = 10f;
	public float yaw;
	public float pitch;
	public float minDistance = 1f;
	public float maxDistance = 30f;
	public float minPitch = -20f;
	public float maxPitch = 80f;
	public float idealDistance;
	public float idealYaw;
	public float idealPitch;

	void Start()
	{
		idealDistance = distance;
		idealYaw = yaw;
		idealPitch = pitch;
	}

	void LateUpdate()
	{
		if (target == null) return;
		idealDistance = Mathf.Clamp(idealDistance, minDistance, maxDistance);
		idealPitch = Mathf.Clamp(idealPitch, minPitch, maxPitch);
		float k = Time.deltaTime * speed;
		distance = Mathf.Lerp(distance, idealDistance, k);
		yaw = Mathf.Lerp(yaw, idealYaw, k);
		pitch = Mathf.Lerp(pitch, idealPitch, k);
		Quaternion rot = Quaternion.Euler(pitch, yaw, 0f);
		transform.position = target.position + rot * new Vector3(0f, 0f, -distance);
		transform.rotation = rot;
	}
}
