/*
 * Lets the user pick up a target object and carry it relative to a camera. Picking up records the
 * target's horizontal bearing, distance and facing in the camera's local frame; while the object
 * is held, LateUpdate turns these back through the camera's current orientation, casts a ray
 * straight down from offset_ray_height at that spot, and moves the target onto whatever
 * collision_layer surface it hits. Dropping just stops the updates. Other public methods set
 * scale, single axes or world height, restore the pose captured in Start, or save and load the
 * pose through PlayerPrefs.
 */
using UnityEngine;

using UnityEngine.UI;

/*
 * Set the Target Object's position by Raycasting to the ground from above.
 * 
 * Save the distance of the Target Object from the Camera to play with.
 * 
 */
public class ItemPlacement : MonoBehaviour {
    public bool DEBUG = false;

    public bool load_saved_on_start;

    //Object to move
    public GameObject target_obj;
    public GameObject target_world;
    //Camera to use
    public GameObject camera_obj;

    //Hold offset to get the rotation right
    public Vector3 target_obj_offset = Vector3.zero;

    public Vector3 target_obj_direction = Vector3.zero;
    public Vector3 target_obj_forward = Vector3.zero;

    //Save distance
    public float target_obj_distance;

    //Layer mask to RayCast against
    public LayerMask collision_layer;
    //Height to start the RayCast from.
    public float offset_ray_height = 5f;

    public bool is_holding_obj;

    //Button to update
    public GameObject button_obj;
    public Sprite pickup_image;
    public Sprite drop_image;

    public Vector3 initial_position = Vector3.zero;
    public Quaternion initial_rotation = Quaternion.identity;

    public Vector3 initial_offset = Vector3.zero;

    //Driver Cam Position
    public Vector3 drivercam_position = new Vector3(0.415f, -1.1f, 0.3f);
    public Quaternion drivercam_rotation = Quaternion.identity;

    public string extra_debuginfo = string.Empty;

    void Start() {
        //Get Camera
        if(camera_obj == null) {
            // Without an assigned camera this falls back to Camera.main, so the scene then needs a
            // camera tagged MainCamera.
            camera_obj = Camera.main.gameObject;
        }

        //Check Layer Mask
        if(collision_layer.value == 0) {
            Debug.LogWarning("No collision layer set.", this.gameObject);
        }

        //Check for target
        if (target_obj != null)
        {
            // This pose is captured once and is what ResetTargetPosition restores.
            initial_position = target_obj.transform.position;
            initial_rotation = target_obj.transform.rotation;

            //Get initial offset
            initial_offset = target_obj.transform.position - target_obj.transform.position.ZeroY();



        }
        else
        {
            Debug.LogError("Target Object has not been assigned.", this.gameObject);
        }
        

        //Load Saved Position if wanted
        if (this.load_saved_on_start)
            this.LoadPosition();
    }

    /***
     * Update Target Position while holding it
     */
    public void LateUpdate() {
        // Running in LateUpdate places the target after this frame's Update calls, so camera
        // motion made there is already applied.
        if(is_holding_obj) {
            this.UpdateTargetPosition();
        }
    }


    /***
     * Pickup the Target Object or Drop it.
     * Allows for placement of the Target beforehand by lining up the Camera
     */
    public void PickupDropTarget() {
        string dbg = string.Format("PickupDropTarget( {0} ): ", target_obj.name);


        // Dropping only clears the flag; the target keeps the last pose UpdateTargetPosition gave
        // it.
        if (this.is_holding_obj) {
            dbg += "Drop";
            UpdateButtonText(this.button_obj, "PickUp Item", pickedup: false);
            this.is_holding_obj = false;
        } else {
            dbg += "Pickup";

            // Bearing and distance are measured between the ZeroY() forms of both positions, the
            // same form UpdateTargetPosition builds from.
            Vector3 pos = target_obj.transform.position.ZeroY();
            Vector3 c_pos = camera_obj.transform.position.ZeroY();
            target_obj_offset = pos - c_pos;
            target_obj_direction = this.target_obj_offset.normalized;
            target_obj_distance = Vector3.Distance(pos, c_pos);

            // Facing and bearing are kept in camera-local space so they turn with the camera: if
            // it later yaws 90 degrees, the target swings 90 degrees around it at the same
            // distance and turns by the same amount.
            target_obj_forward = camera_obj.transform.InverseTransformDirection(target_obj.transform.forward);


            //Relative to Camera
            this.target_obj_direction = camera_obj.transform.InverseTransformDirection(this.target_obj_direction);

            UpdateButtonText(this.button_obj, "Drop Item", pickedup: true);
            this.is_holding_obj = true;

        }


        if (this.DEBUG) {
            Debug.Log(dbg, this.gameObject);
        }
    }

    /***
     * Toggle Debug printouts
     */
    public void ToggleDebug(bool value) {
        this.DEBUG = value;
    }

    public void ScaleObject(float value) {
        // Uniform scale: a value of 2 gives (2, 2, 2), whatever the previous scale was.
        target_obj.transform.localScale = new Vector3(value, value, value);
    }

    /// <summary>
    /// Moves target_world, not target_obj, changing only its world y.
    /// </summary>
    public void SetWorldHeight(float value) {
        Vector3 pos = target_world.transform.position;
        pos.y = value;
        target_world.transform.position = pos;
    }

    /// <summary>
    /// These axis setters work in world space; while the object is held, the next LateUpdate
    /// overwrites the position whenever its raycast hits.
    /// </summary>
    public void SetTargetX(float value) {
        Vector3 pos = target_obj.transform.position;
        pos.x = value;
        target_obj.transform.position = pos;
    }

    public void SetTargetY(float value) {
        Vector3 pos = target_obj.transform.position;
        pos.y = value;
        target_obj.transform.position = pos;
    }

    public void SetTargetZ(float value) {
        Vector3 pos = target_obj.transform.position;
        pos.z = value;
        target_obj.transform.position = pos;
    }

    void OnGUI() {
        // The overlay also shows extra_debuginfo, which SavePosition and LoadPosition set.
        if (DEBUG && this.target_obj != null) {
            string dbg = string.Empty;

            dbg += "Target Position: " + target_obj.transform.position + "\n";
            dbg += "Target Rotation: " + target_obj.transform.rotation.eulerAngles + "\n";

            dbg += this.extra_debuginfo + "\n";


            GUILayout.Label(dbg);
        }
    }



    public void ResetTargetPosition()
    {
        target_obj.transform.position = initial_position;
        target_obj.transform.rotation = initial_rotation;
    }


    public void SetDriverCamPosition()
    {
        // drivercam_position is applied as a world position, not relative to the camera.
        target_obj.transform.position = this.drivercam_position;
        target_obj.transform.rotation = this.drivercam_rotation;
    }



    public Vector3 UpdateTargetPosition()
	{
		// Stays zero on a miss, so a miss and a hit exactly at the world origin return the same
		// value. Below, the stored bearing is turned back to world space and re-normalized after
		// ZeroY() so it has length 1 before scaling by target_obj_distance.
		Vector3 hitpoint = Vector3.zero;

		//Object is above forward head above the target


		//Relative to Camera
		Vector3 direction = camera_obj.transform.TransformDirection(this.target_obj_direction).ZeroY().normalized;

		if(DEBUG) {
			Vector3_Extensions.DrawNormal(camera_obj.transform.position.ZeroY(), direction * this.target_obj_distance, Vector3.up, Color.blue, 0f, 0.2f);
		}														  

		//Down from above the car
		Vector3 origin = camera_obj.transform.position.ZeroY() + direction * this.target_obj_distance;
		// The ray starts at a fixed world height with no length limit below it, so only surfaces
		// under offset_ray_height can be hit.
		origin.y = offset_ray_height;
		Ray ray = new Ray(origin, Vector3.down);
		RaycastHit hit = new RaycastHit();
		// On a miss nothing moves and the target keeps its previous pose.
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, collision_layer.value)) {


			hitpoint = hit.point;

            this.target_obj.transform.position = hit.point;

			if (DEBUG)
			{
				float ray_dist = Vector3.Distance(ray.origin, hit.point);
				Vector3_Extensions.DrawNormal(ray.origin, ray.direction * ray_dist, Color.red, 0f, 0.2f);
                Vector3_Extensions.DrawNormal(hit.point, hit.normal, Color.red, 0f, 0.2f);
            }

            // Facing is rebuilt from the stored camera-local forward, so the target keeps the same
            // heading relative to the camera.
            Vector3 forward = camera_obj.transform.TransformDirection(this.target_obj_forward).ZeroY().normalized;
            this.target_obj.transform.forward = forward;

        }else {
			if(DEBUG) {
				Vector3_Extensions.DrawNormal(ray.origin, ray.direction, Color.green, 0f, 0.2f);
			}
		}

		return hitpoint;
	}



	public RaycastHit GetGroundHit(Vector3 origin, Vector3 direction, int layermask) {

		Ray ray = new Ray(origin, direction);
		return this.GetGroundHit(ray, layermask);
	}

	public RaycastHit GetGroundHit(Ray ray, int layermask) {
		RaycastHit hit = new RaycastHit();
		// The bool result of Raycast is dropped; on a miss this returns a default RaycastHit with
		// a null collider.
		Physics.Raycast(ray, out hit, Mathf.Infinity, layermask);

		return hit;
	}


	public void UpdateButtonText(GameObject target_button_obj, string new_text, bool pickedup = true)
	{
		if (target_button_obj == null)
		return;

		// Text is searched in children but Image only on the button itself; each is skipped if
		// absent, so a button with a label but no image still gets its text.
		Text txt = target_button_obj.GetComponentInChildren<Text>();
		if (txt != null)
		txt.text = new_text;

		Image img = target_button_obj.GetComponent<Image>();

		if (img == null)
		return;

		// Sprites change only when both images are set.
		if(pickup_image == null || drop_image == null)
		return;

		// pickedup true means the item is now held, so the button shows the drop sprite for the
		// next action.
		if(pickedup) {
			img.sprite = this.drop_image;
		}else {
			img.sprite = this.pickup_image;
		}
	}

    public void SavePosition()
    {
        PlayerPrefs.SetFloat("item_pos_x", this.target_obj.transform.position.x);
        PlayerPrefs.SetFloat("item_pos_y", this.target_obj.transform.position.y);
        PlayerPrefs.SetFloat("item_pos_z", this.target_obj.transform.position.z);

        // Rotation is stored as three Euler angles and rebuilt with Quaternion.Euler on load.
        PlayerPrefs.SetFloat("item_rot_x", this.target_obj.transform.rotation.eulerAngles.x);
        PlayerPrefs.SetFloat("item_rot_y", this.target_obj.transform.rotation.eulerAngles.y);
        PlayerPrefs.SetFloat("item_rot_z", this.target_obj.transform.rotation.eulerAngles.z);

        // Writes the six values to disk now instead of waiting for Unity's automatic write.
        PlayerPrefs.Save();

        this.extra_debuginfo = "Saved item placement.";
    }


    public void LoadPosition()
    {
        Debug.Log("Load Item Position");

        Vector3 pos = new Vector3();
        Vector3 rot = new Vector3();

        // Missing keys read as 0, so with no save the target goes to the world origin with zero
        // rotation.
        pos.x = PlayerPrefs.GetFloat("item_pos_x", 0);
        pos.y = PlayerPrefs.GetFloat("item_pos_y", 0);
        pos.z = PlayerPrefs.GetFloat("item_pos_z", 0);

        rot.x = PlayerPrefs.GetFloat("item_rot_x", 0);
        rot.y = PlayerPrefs.GetFloat("item_rot_y", 0);
        rot.z = PlayerPrefs.GetFloat("item_rot_z", 0);
        
        target_obj.transform.position = pos;
        target_obj.transform.rotation = Quaternion.Euler(rot);


        extra_debuginfo = "Loaded stored item placement.";
    }

}
