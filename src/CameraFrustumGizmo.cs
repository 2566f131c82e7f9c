/*
 * Draws the attached camera's view volume as a coloured wireframe in the scene view. OnDrawGizmos
 * fetches the Camera on its first call and records success in initialized. It then works in a
 * space placed at the object's position and rotation. In that space it draws a box for an
 * orthographic camera or a frustum for a perspective one. Afterwards it puts back the gizmo colour
 * and matrix it found.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraFrustumGizmo : MonoBehaviour
{
    public Camera target_camera = null;
    public bool initialized = false;
    public Color camera_frustrum_color = Color.green;

    void Start()
    {
    }

    [ContextMenu("Help")]
    void Context_Help()
    {
        HelpSystem.OpenURL(GetType().Name);
    }

    public void InitializeGizmo()
    {
        target_camera = GetComponent<Camera>();
        if(target_camera == null)
        {
            Debug.LogError("Error grabbing camera component.", gameObject);            
            return;
        }
        initialized = true;
    }

    public void OnDrawGizmos()
    {
        if(enabled == false)
        {
            return;
        }
        // Setup is lazy, so the gizmo also works when InitializeGizmo was never called. If the
        // camera lookup fails, initialized stays false and every draw retries.
        if(initialized == false)
        {
            InitializeGizmo();
        }
        if(initialized == false)
        {
            return;
        }
        Color old_gizmo_color = Gizmos.color;

        Gizmos.color = camera_frustrum_color;

        Matrix4x4 oldMat = Gizmos.matrix;
        // Scale is fixed at one, so the object's own scale has no effect on the drawn volume.
        // Position and rotation still apply.
        Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);

        if (target_camera.orthographic)
        {
            float cam_distance = target_camera.farClipPlane - target_camera.nearClipPlane;
            // The box spans near to far along local z. For example, near 0.3 and far 1000 give a
            // depth of 999.7 centred at z 500.15.
            float cam_center = (target_camera.farClipPlane + target_camera.nearClipPlane) / 2;
            // Height is twice orthographicSize and width is that height times aspect. For example,
            // size 5 and aspect 1.6 give a box 16 wide and 10 high.
            Gizmos.DrawWireCube(new Vector3(0, 0, cam_center), new Vector3(target_camera.orthographicSize * 2 * target_camera.aspect, target_camera.orthographicSize * 2, cam_distance));
        }
        else
        {
            float aspect_ratio = target_camera.aspect;
            Gizmos.DrawFrustum(Vector3.zero, target_camera.fieldOfView, target_camera.farClipPlane, target_camera.nearClipPlane, aspect_ratio);
        }

        // Restoring the saved matrix and colour stops this gizmo's settings from affecting gizmos
        // drawn after it.
        Gizmos.matrix = oldMat;
        Gizmos.color = old_gizmo_color;
    }
}
