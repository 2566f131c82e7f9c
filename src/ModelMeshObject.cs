/*
 * Describes one model asset for XML serialization. Name, asset name, path and guid are written as
 * elements, while the mesh, collider and used arrays are marked XmlIgnore and exist only in
 * memory.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("model_mesh_object")]
public class ModelMeshObject
{
    [XmlIgnore]
    public Mesh[] meshes;

    [XmlIgnore]
    public bool[] colliders;

    [XmlIgnore]
    public bool[] used;

    [XmlElement]
    public string name = string.Empty;

    [XmlElement]
    public string asset_name = string.Empty;

    [XmlElement]
    public string asset_path = string.Empty;

    [XmlElement]
    public string guid = string.Empty;

    public ModelMeshObject(string model_name, string asset_path, string guid)
    {
        this.name = this.asset_name = model_name;
        this.asset_path = asset_path;
        this.guid = guid;
    }

    /// <summary>
    /// XmlSerializer needs a parameterless constructor to create instances when reading XML.
    /// </summary>
    public ModelMeshObject()
    {

    }
}
