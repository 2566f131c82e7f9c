// Stand-in for the outside iTween plug-in (stubs/Plugins): a plain tweener written from the project's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Each tween is an iTween component on its GameObject. After its delay it takes the current value,
// eases toward the target each frame, then removes itself and sends oncomplete.
public class iTween : MonoBehaviour
{
	/// <summary>
	/// This stub has only these ease names; an iTween name beyond them, such as spring or
	/// easeOutBounce, fails Parse and falls back to easeOutExpo here.
	/// </summary>
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInOutSine, easeOutExpo }
	public enum LoopType { none, loop, pingPong }

	string type;
	Hashtable args;
	bool from, local, running, done;
	float time, delay, elapsed;
	EaseType ease;
	LoopType loop;
	Vector3 start, end;
	Material[] mats;
	Color[] c0, c1;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", false); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", false); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", false); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, "scale", true); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, "color", false); }
	public static void ColorTo(GameObject target, Color color, float time) { ColorTo(target, Hash("color", color, "time", time)); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, "color", false); }
	public static void FadeTo(GameObject target, float alpha, float time) { FadeTo(target, Hash("alpha", alpha, "time", time)); }

	// type matches by its start or by the short names "pos", "rot", "col"; none stops all.
	public static void Stop(GameObject target) { Stop(target, null); }
	public static void Stop(GameObject target, string type)
	{
		foreach (iTween t in target.GetComponents<iTween>())
			if (type == null || t.Is(type)) t.Kill();
	}

	public static int Count(GameObject target)
	{
		int n = 0;
		foreach (iTween t in target.GetComponents<iTween>())
			if (!t.done) n++;
		return n;
	}

	/// <summary>
	/// Draws straight segments between the points, unlike iTween, which draws a smoothed curve
	/// through them.
	/// </summary>
	public static void DrawPath(Vector3[] path, Color color)
	{
		Gizmos.color = color;
		for (int i = 1; i < path.Length; i++)
			Gizmos.DrawLine(path[i - 1], path[i]);
	}

	static void Launch(GameObject target, Hashtable args, string type, bool from)
	{
		iTween t = target.AddComponent<iTween>();
		t.type = type;
		t.from = from;
		t.args = args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		t.time = Num(args["time"], 1f);
		t.delay = Num(args["delay"], 0f);
		t.local = args["islocal"] is bool && (bool)args["islocal"];
		t.ease = Parse(args["easetype"], EaseType.easeOutExpo);
		t.loop = Parse(args["looptype"], LoopType.none);
	}

	static float Num(object o, float fallback) { return o == null ? fallback : Convert.ToSingle(o); }

	static T Parse<T>(object o, T fallback) where T : struct
	{
		T v;
		if (o is T) return (T)o;
		return o != null && Enum.TryParse(o.ToString(), true, out v) ? v : fallback;
	}

	bool Is(string name)
	{
		name = name.ToLowerInvariant();
		return type.StartsWith(name) || name == (type == "move" ? "pos" : type.Substring(0, 3));
	}

	void Kill()
	{
		done = true;
		Destroy(this);
	}

	void Update()
	{
		if (done) return;
		elapsed += Time.deltaTime;
		if (!running)
		{
			if (elapsed < delay) return;
			elapsed -= delay;
			Begin();
		}
		float p = time > 0f ? elapsed / time : 1f;
		if (p < 1f)
		{
			Apply(Ease(p));
			return;
		}
		Apply(1f);
		if (loop != LoopType.none)
		{
			elapsed = time > 0f ? elapsed % time : 0f;
			if (loop == LoopType.pingPong) Swap();
			else Apply(0f);
			return;
		}
		Kill();
		string msg = args["oncomplete"] as string;
		if (msg == null) return;
		GameObject to = args["oncompletetarget"] as GameObject;
		(to != null ? to : gameObject).SendMessage(msg, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
	}

	// A tween replaces the running one of its type when its delay is over.
	void Begin()
	{
		running = true;
		foreach (iTween t in GetComponents<iTween>())
			if (t != this && t.running && !t.done && t.type == type) t.Kill();
		Transform tr = transform;
		if (type == "color")
		{
			List<Material> all = new List<Material>();
			// Only Renderer materials on the object and its children are coloured here; iTween's
			// ColorTo also colours lights and GUI text and textures, reads r, g, b and a keys, and
			// honours includechildren, none of which this stub does.
			foreach (Renderer r in GetComponentsInChildren<Renderer>()) all.AddRange(r.materials);
			mats = all.ToArray();
			c0 = new Color[mats.Length];
			c1 = new Color[mats.Length];
			for (int n = 0; n < mats.Length; n++)
			{
				c0[n] = c1[n] = mats[n].color;
				if (args["color"] is Color) c1[n] = (Color)args["color"];
				object a = args["alpha"] ?? args["amount"];
				if (a != null) c1[n].a = Num(a, 1f);
			}
			return;
		}
		// Only position, scale or rotation and x, y, z are read; a path argument, which iTween's
		// MoveTo follows, is ignored here.
		object v = args[type == "move" ? "position" : type == "scale" ? "scale" : "rotation"];
		Transform vt = v as Transform;
		if (type == "move")
		{
			start = local ? tr.localPosition : tr.position;
			if (vt != null) v = vt.position;
		}
		else if (type == "scale")
		{
			start = tr.localScale;
			if (vt != null) v = vt.localScale;
		}
		else
		{
			start = local ? tr.localEulerAngles : tr.eulerAngles;
			if (vt != null) v = vt.eulerAngles;
		}
		end = v is Vector3 ? (Vector3)v : start;
		end.x = Num(args["x"], end.x);
		end.y = Num(args["y"], end.y);
		end.z = Num(args["z"], end.z);
		if (type == "rotate")
			end = start + new Vector3(Turn(start.x, end.x), Turn(start.y, end.y), Turn(start.z, end.z));
		if (from) Swap();
	}

	static float Turn(float a, float b)
	{
		float d = (b - a) % 360f;
		return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
	}

	void Swap()
	{
		Vector3 v = start; start = end; end = v;
		Color[] c = c0; c0 = c1; c1 = c;
	}

	void Apply(float e)
	{
		if (type == "color")
		{
			for (int i = 0; i < mats.Length; i++)
				if (mats[i] != null) mats[i].color = Color.Lerp(c0[i], c1[i], e);
			return;
		}
		Vector3 v = Vector3.Lerp(start, end, e);
		Transform tr = transform;
		if (type == "scale") tr.localScale = v;
		else if (type == "move")
		{
			if (local) tr.localPosition = v;
			else tr.position = v;
		}
		else if (local) tr.localEulerAngles = v;
		else tr.eulerAngles = v;
	}

	float Ease(float t)
	{
		switch (ease)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return t * (2f - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeOutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
			case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
			case EaseType.easeInOutSine: return 0.5f - 0.5f * (float)Math.Cos(t * Math.PI);
			case EaseType.easeOutExpo: return 1f - (float)Math.Pow(2, -10f * t);
		}
		return t;
	}
}
