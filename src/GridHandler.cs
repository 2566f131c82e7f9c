/*
 * Stores grid settings set in the inspector: spacing as a Length, major and minor line colors and
 * widths, step count, size, layer mask, material, camera, canvas and target object. Its only
 * behavior opens help for this type's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class GridHandler : MonoBehaviour {

    public bool m_useImperial = false;
    public bool DEBUG = true;

    public Length m_gridSpacing = new Length(0, Length.Unit_Type.Meter);

    public Color32 m_majorLineColor = Color.white;
    public Color32 m_minorLineColor = Color.grey;

    public float m_majorLineWidth = 2;
    public float m_minorLineWidth = 1;

    public bool m_hideGridOnDisable = true;

    public int m_gridSteps = 10;

    public Vector3 m_minorLineOffset = Vector3.zero;

    public LayerMask m_layerMask;
    public Material m_lineMaterial;
    public Vector2 m_size = new Vector2(10.0f, 10.0f);

    public bool m_createCollision = false;

    public Camera m_camera;
    public Canvas m_canvas;

    public GameObject m_target_object;

    [ContextMenu("Help")]
    void Context_Help()
    {
        HelpSystem.OpenURL(GetType().Name);
    }
}
