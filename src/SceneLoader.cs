/*
 * Holds lists of layout records, model records and scene GameObjects, and declares no methods.
 */
using UnityEngine;

using System.Xml.Serialization;

using System.Collections.Generic;

public class SceneLoader : MonoBehaviour
{
    public bool DEBUG = false;

    public List<SceneLayoutObject> m_sceneLayoutObjects = new List<SceneLayoutObject>();
    public List<ModelMeshObject> m_modelObjects = new List<ModelMeshObject>();
    public List<GameObject> m_sceneObjects = new List<GameObject>();
}
