/*
 * Holds a scale factor, default one, hidden from the Inspector.
 */
using UnityEngine;

public class ImageRatio : MonoBehaviour
{

	[HideInInspector] public float image_scale = 1f;
}
