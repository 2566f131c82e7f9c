using UnityEngine;

/// <summary>
/// Short forms of the iTween calls, with a delay.
/// </summary>
public static class iTweenExtensions
{
	public static void ScaleTo( this GameObject obj, Vector3 scale, float time, float delay )
	{
		iTween.ScaleTo( obj, iTween.Hash( "scale", scale, "time", time, "delay", delay ) );
	}

	// Starts at scale and tweens back to the current scale.
	public static void ScaleFrom( this GameObject obj, Vector3 scale, float time, float delay )
	{
		iTween.ScaleFrom( obj, iTween.Hash( "scale", scale, "time", time, "delay", delay ) );
	}

	public static void FadeTo( this GameObject obj, float alpha, float time, float delay )
	{
		iTween.FadeTo( obj, iTween.Hash( "alpha", alpha, "time", time, "delay", delay ) );
	}
}
