// The showroom host: plays Unity's part. It builds the scene, runs frames and reads typed commands, one a line:
//   click NAME     the mouse goes down and up over NAME's collider (through InputHandler4's raycast)
//   wait SECONDS   runs frames for that long
//   show NAME      active or not, position, scale and materials of NAME
//   quit
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Host.BeginScene();
		ShowroomScene.Build();
		Host.EndScene();
		Host.Step();
		string line;
		while (!Host.quitRequested && (line = System.Console.ReadLine()) != null) {
			string[] words = line.Trim().Split(new[] { ' ' }, 2);
			string arg = words.Length > 1 ? words[1].Trim() : "";
			if (words[0] == "quit") break;
			else if (words[0] == "click") System.Console.WriteLine(Click(arg) ? "> clicked " + arg : "> no active collider named " + arg);
			else if (words[0] == "wait") Host.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
			else if (words[0] == "show") System.Console.WriteLine("> " + Show(arg));
			else if (words[0] != "") System.Console.WriteLine("> commands: click NAME, wait SECONDS, show NAME, quit");
		}
	}

	// The mouse over the object's collider, as seen by the first of InputHandler4's cameras whose mask holds its layer;
	// down for a frame, then up for a frame.
	public static bool Click(string name)
	{
		GameObject obj = GameObject.Find(name);
		if (obj == null || obj.GetComponent<Collider>() == null) return false;
		foreach (InputCameraItem item in InputHandler4.Instance.cameras)
			if (item.HasLayer(obj.layer)) {
				Input.mousePosition = item.GetCamera().WorldToScreenPoint(obj.GetComponent<Collider>().bounds.center);
				break;
			}
		Input.SetMouseButton(0, true);
		Host.Step();
		Input.SetMouseButton(0, false);
		Host.Step();
		return true;
	}

	// The object named so, active or not.
	public static GameObject Find(string name)
	{
		foreach (GameObject obj in Resources.FindObjectsOfTypeAll(typeof(GameObject)))
			if (obj.name == name) return obj;
		return null;
	}

	public static string Show(string name)
	{
		GameObject obj = Find(name);
		if (obj == null) return "nothing named " + name;
		string text = name + ": " + (obj.activeInHierarchy ? "active" : "inactive") + ", position " + obj.transform.position.ToString("F2") + ", scale " + obj.transform.localScale.ToString("F2");
		Renderer r = obj.GetComponent<Renderer>();
		if (r != null)
			foreach (Material m in r.sharedMaterials)
				text += ", material " + (m == null ? "none" : m.name + " " + m.color.ToString("F2"));
		return text;
	}
}
