using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Input Camera Item to assign an unique camera. Used for serialization.
/// </summary>
[XmlRoot ("input_camera_item")]
[System.Serializable]
public class InputCameraItem
{
	/// <summary>
	/// The id of the camera specified.
	/// </summary>
	[XmlElement]
	public int id;

	/// <summary>
	/// Reference to wanted Camera.
	/// </summary>
	[XmlElement]
	public Camera camera;

	/// <summary>
	/// What to allow to call functions, etc.
	/// </summary>
	[XmlElement]
	public LayerMask mask; //Default.

	/// <summary>
	/// Maximum distance to check for.
	/// </summary>
	[XmlElement]
	public float distance = Mathf.Infinity; //Default.

	/// <summary>
	/// Initializes a new instance of the <see cref="InputCameraItem"/> class.
	/// </summary>
	public InputCameraItem(Camera new_camera, LayerMask new_mask, float new_distance = Mathf.Infinity)
	{
		// XmlSerializer needs the public parameterless constructor below; this one is for use from
		// code.
		camera = new_camera;
		mask = new_mask;
		distance = new_distance;
	}//End of Constructors.
	
	/// <summary>
	/// Initializes a new instance of the <see cref="InputCameraItem"/> class.
	/// </summary>
	public InputCameraItem()
	{}//End of Constructors.

	/// <summary>
	/// Gets the camera.
	/// </summary>
	/// <returns>The camera.</returns>
	public Camera GetCamera()
	{
		return this.camera;
	}//End of GetCamera().

	/// <summary>
	/// Sets the camera to use for raycasting, etc. Can accept gameObject.
	/// </summary>
	/// <returns>The camera.</returns>
	/// <param name="new_camera_obj">New camera object.</param>
	public Camera SetCamera(GameObject new_camera_obj)
	{
		// If the object has no Camera component, the current camera is kept and returned
		// unchanged.
		if(new_camera_obj.GetComponent<Camera>() != null)
		{
			this.camera = new_camera_obj.GetComponent<Camera>();
		}

		return this.camera;
	}//End of SetCamera().
	
	/// <summary>
	/// Sets the camera.
	/// </summary>
	/// <returns>The camera.</returns>
	/// <param name="new_camera">New camera.</param>
	public Camera SetCamera(Camera new_camera)
	{
		this.camera = new_camera;
		return this.camera;
	}//End of SetCamera().
	
	/// <summary>
	/// Gets the mask.
	/// </summary>
	/// <returns>The mask.</returns>
	public LayerMask GetMask()
	{
		return this.mask;
	}//End of GetMask().
	
	/// <summary>
	/// Sets the LayerMask.mask to the new value by name.
	/// </summary>
	/// <returns>The mask.</returns>
	/// <param name="new_mask_name">New mask name.</param>
	public LayerMask SetMask(string new_mask_name)
	{
		// NameToLayer yields a layer index, which is passed on to SetMask(int) as is.
		return this.SetMask(LayerMask.NameToLayer(new_mask_name));
	}//End of SetMask().

	/// <summary>
	/// Sets the LayerMask.mask to the new value.
	/// </summary>
	/// <returns>The mask.</returns>
	/// <param name="new_mask_value">New mask value.</param>
	public LayerMask SetMask(int new_mask_value)
	{
		this.mask.value = this.mask.AddLayerMask(new_mask_value);
		return this.mask;
	}//End of SetMask().
	
	/// <summary>
	/// Sets the distance of the raycast.
	/// </summary>
	/// <param name="new_distance">New distance.</param>
	public void SetDistance(float new_distance)
	{
		this.distance = new_distance;

		// Zero is treated as no limit, so SetDistance(0) stores Infinity. Negative values are kept
		// as given.
		if(this.distance == 0.0f)
		{
			this.distance = Mathf.Infinity;
		}
	}//End of SetDistance().
	
	/// <summary>
	/// Gets the distance.
	/// </summary>
	/// <returns>The distance.</returns>
	public float GetDistance()
	{
		return this.distance;
	}//End of GetDistance().

	/// <summary>
	/// Adds the layer.
	/// </summary>
	/// <returns>The layer value.</returns>
	/// <param name="layer_name">Layer name.</param>
	public int AddLayer(string layer_name)
	{
		// The name is resolved to a layer index before its bit is set.
		return this.AddLayer(LayerMask.NameToLayer(layer_name));
	}//End of AddLayer().

	/// <summary>
	/// Adds the layer.
	/// </summary>
	/// <returns>The layer.</returns>
	/// <param name="new_layer">New layer.</param>
	public int AddLayer(int new_layer)
	{
		// Layer index to mask bit: layer 8 gives 1 << 8 = 256. LayerMask converts to and from int,
		// so the bitwise operators apply.
		int layerBit = (1 << new_layer);
		this.mask = (this.mask | layerBit);

		// Returns the full mask after the change, not the layer index.
		return this.mask;
	}//End of AddLayer().

	/// <summary>
	/// Removes the layer.
	/// </summary>
	/// <returns>The layer value.</returns>
	/// <param name="layer_name">Layer name.</param>
	public int RemoveLayer(string layer_name)
	{
		return this.RemoveLayer(LayerMask.NameToLayer(layer_name));
	}//End of RemoveLayer().

	/// <summary>
	/// Removes the layer.
	/// </summary>
	/// <returns>The layer.</returns>
	/// <param name="remove_layer">Remove layer.</param>
	public int RemoveLayer(int remove_layer)
	{
		int layerBit = (1 << remove_layer);
		// Clears only this layer's bit, e.g. mask 768 (layers 8 and 9) minus layer 8 leaves 512.
		this.mask = (this.mask & ~layerBit);

		return this.mask;
	}//End of RemoveLayer().

	/// <summary>
	/// Removes all layers.
	/// </summary>
	/// <returns>The all layers.</returns>
	public int RemoveAllLayers()
	{
		// A zero mask selects no layers.
		this.mask = 0;

		return this.mask;
	}//End of RemoveAllLayers().

	/// <summary>
	/// Determines whether this instance has layer the specified layer_name.
	/// </summary>
	/// <returns><c>true</c> if this instance has layer the specified layer_name; otherwise, <c>false</c>.</returns>
	/// <param name="layer_name">Layer name.</param>
	public bool HasLayer(string layer_name)
	{
		return this.HasLayer(LayerMask.NameToLayer(layer_name));
	}//End of HasLayer().

	/// <summary>
	/// Determines whether this instance has layer the specified layer_to_check.
	/// </summary>
	/// <returns><c>true</c> if this instance has layer the specified layer_to_check; otherwise, <c>false</c>.</returns>
	/// <param name="layer_to_check">Layer to check.</param>
	public bool HasLayer(int layer_to_check)
	{
		int layerBit = (1 << layer_to_check);
		// True when this layer's bit is set; all other bits are ignored.
		bool has_layer = ((this.mask & layerBit) != 0);

		return has_layer;
	}//End of HasLayer().
	
}//End of Class.

/// <summary>
/// Input Camera Attribute. A camera property for use with Input.cs and other scripts that need to use multiple cameras.
/// </summary>
public class InputCameraAttribute : PropertyAttribute
{
	/// <summary>
	/// Initializes a new instance of the <see cref="InputCameraAttribute"/> class.
	/// </summary>
	public InputCameraAttribute()
	{}//End of Constructor.
}//End of Class.
