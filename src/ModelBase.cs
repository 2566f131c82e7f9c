/*
 * Draws editor gizmos for a model: a wire base box with a direction arrow, an optional
 * CharacterController capsule and optional bounds. The base and capsule are drawn with the
 * transform's matrix, so they follow its position, rotation and scale. The matrix is then set to
 * identity for the bounds, and the original gizmo color is restored at the end.
 */
using UnityEngine;

public class ModelBase : MonoBehaviour 
{
	public bool m_showBase = true;
	public Vector3 m_baseSize = new Vector3 (2, 0.1f, 2);
	public Color m_baseColor = new Color (0, 1, 0, 0.5f);

	public bool m_showDirection = true;
	public Color m_baseDirColor = new Color (0, 1, 1, 0.5f);

	public bool m_showBounds = false;
	public BoundsType m_boundsType = BoundsType.size;
	public bool m_includeChildren = true;
	public Color m_boundsColor = new Color (1, 1, 0, 0.5f);

	public bool m_showChrCtrl = false;

	public CharacterController m_charController;
	public Vector3 m_headOffset = Vector3.zero;

    [ContextMenu("Help")]
    void Context_Help()
    {
        HelpSystem.OpenURL(GetType().Name);
    }

	void OnDrawGizmos ()
	{
		if(enabled == false) { return; }

		//This allows the handles to be draw in the correct coordinate space
		Color origColor = Gizmos.color;
		Gizmos.matrix = transform.localToWorldMatrix;

		if(m_showBase)
		{
			Gizmos.color = m_baseColor;
			Gizmos.DrawWireCube (Vector3.zero, m_baseSize);

			if (m_showDirection)
			{
				Gizmos.color = m_baseDirColor;

				// With the default 2 by 2 base, width is 0.8 and offset 0.9, so the arrow's base
				// spans x from -0.8 to 0.8 near the front edge and its tip sits at z 1.7.
				float width = m_baseSize.x / 2 * 0.8f;
				float offset = m_baseSize.z / 2 - 0.1f;

				Gizmos.DrawLine(new Vector3(-(width), 0, offset), new Vector3((width), 0, offset));
				Gizmos.DrawLine(new Vector3(-(width), 0, offset), new Vector3(0, 0, offset + 0.8f));
				Gizmos.DrawLine(new Vector3((width),  0, offset), new Vector3(0, 0, offset + 0.8f));
			}
		}

		if(m_showChrCtrl)
		{
			// A missing controller turns the flag off, so the warning is logged once instead of on
			// every redraw.
			if(m_charController == null) { m_charController = GetComponent<CharacterController>(); }
			if(m_charController == null) { 
				m_showChrCtrl = false; Debug.LogWarning("Unable to find CharacterController component. Disabling.", gameObject); 
			}
			else
			{
				Gizmos.color = new Color (0, 1, 0, 0.5f);

				// Sphere centres sit height/2 - radius from the centre. For example, height 2 and
				// radius 0.5 put them at ±0.5, and the box between them is 1 tall.
				Vector3 capsuleStart = m_charController.center + new Vector3(0, m_charController.height/2 - m_charController.radius, 0);
				Gizmos.DrawWireSphere (capsuleStart, m_charController.radius);

				Vector3 capsuleEnd = m_charController.center - new Vector3(0, m_charController.height/2 - m_charController.radius, 0);
				Gizmos.DrawWireSphere (capsuleEnd, m_charController.radius);

				Gizmos.DrawWireCube (m_charController.center, new Vector3(m_charController.radius * 2, m_charController.height - m_charController.radius * 2, m_charController.radius * 2));
			}
		}

		Gizmos.matrix = Matrix4x4.identity;

		if (m_showBounds)
		{
			Gizmos.color = m_boundsColor;

			Vector3 bounds_pivot = gameObject.GetBounds (BoundsType.center, m_includeChildren);
			Vector3 bounds_size = gameObject.GetBounds (m_boundsType, m_includeChildren);			
			Gizmos.DrawWireCube (bounds_pivot, bounds_size);
		}	

		Gizmos.color = origColor;
	}
}
