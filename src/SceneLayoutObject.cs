/*
 * Records a scene object's name, transform, parent name and material names for XML serialization,
 * and rebuilds a bare GameObject from that record. The GameObject constructor captures the state.
 * Create makes an empty, unparented object with the saved name and transform, and sets
 * is_collision when the name carries one of four prefixes.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("scene_layout_object")]
public class SceneLayoutObject
{
    [XmlElement] public string name = string.Empty;
    [XmlElement] public Vector3 position = Vector3.zero;
    [XmlElement] public Vector3 rotation = Vector3.zero;
    [XmlElement] public Vector3 scale = Vector3.zero;
    [XmlElement] public string parent_name = string.Empty;
    [XmlElement] public string mesh_name = string.Empty;
    [XmlElement] public string model_name = string.Empty;
    [XmlElement] public string[] material_names;

    [XmlIgnore] public GameObject gameObject;
    [XmlIgnore] public bool is_collision;

    public SceneLayoutObject(GameObject target_obj)
    {
        this.name = target_obj.name;
        // Position and rotation are in world space and scale is lossyScale. Create writes this
        // scale to localScale on an object with no parent, so the saved world scale is reproduced.
        this.position = target_obj.transform.position;
        this.rotation = target_obj.transform.rotation.eulerAngles;
        this.scale = target_obj.transform.lossyScale;
        if (target_obj.transform.parent != null)
        {
            this.parent_name = target_obj.transform.parent.gameObject.name;
        }
        else
        {
        }
        
        // Without a MeshRenderer, material_names stays null. This constructor does not set
        // mesh_name or model_name.
        MeshRenderer mr = target_obj.GetComponent<MeshRenderer>();
        
        if (mr != null)
        {
            this.material_names = new string[mr.sharedMaterials.Length];
            for (int i = 0; i < mr.sharedMaterials.Length; ++i)
            {
                this.material_names[i] = mr.sharedMaterials[i].name;
            }
        }
    }

    public SceneLayoutObject()
    { }

    public GameObject Create()
    {
        GameObject go = new GameObject();
        go.name = this.name;
        go.transform.position = this.position;
        go.transform.rotation = Quaternion.Euler(rotation);
        go.transform.localScale = this.scale;

        // ToLower makes the prefix test case-insensitive, so "UC_Wall" and "uc_wall" both set
        // is_collision. Create never clears the flag.
        if (name.ToLower().StartsWith("uc_") || name.ToLower().StartsWith("us_") || name.ToLower().StartsWith("up_") || name.ToLower().StartsWith("um_"))
        {
            this.is_collision = true;
        }

        return go;
    }	

}
