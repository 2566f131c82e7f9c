using UnityEngine;

/// <summary>
/// Simple class that opens the company website. 
/// </summary>
public class OpenWebsite : MonoBehaviour
{	
	/// <summary>
	/// Public method that can be assigned to UI.Button's OnClick
	/// </summary>
	public void Open()
	{
		//Open our website page in their set browser.
		Application.OpenURL("http://www.studio.example/");
	}
}//End of Class.
