using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The car: the menus raise these events, and the car applies the four materials to its own renderers.
/// BodyUpgrades components listen to the part events. Empty delegates let callers raise them without a
/// null check.
/// </summary>
public class CarManager : UnitySingleton<CarManager> {

	public delegate void MaterialChangeDelegate(Material material);
	public delegate void PartChangeDelegate(bool upgraded);

	public static MaterialChangeDelegate colorChangeEvent = delegate(Material m) {};
	public static MaterialChangeDelegate hoodColorChangeEvent = delegate(Material m) {};
	public static MaterialChangeDelegate seatColorChangeEvent = delegate(Material m) {};
	public static MaterialChangeDelegate dashColorChangeEvent = delegate(Material m) {};

	public static PartChangeDelegate frontSplitterChangeEvent = delegate(bool b) {};
	public static PartChangeDelegate hoodChangeEvent = delegate(bool b) {};
	public static PartChangeDelegate spoilerChangeEvent = delegate(bool b) {};
	public static PartChangeDelegate fuelLidChangeEvent = delegate(bool b) {};
	public static PartChangeDelegate rearBumperChangeEvent = delegate(bool b) {};
	public static PartChangeDelegate sideSkirtChangeEvent = delegate(bool b) {};
	public static PartChangeDelegate sunRoofChangeEvent = delegate(bool b) {};

	public GameObject leftDoor;
	public List<Renderer> bodyRenderers = new List<Renderer>();
	public List<Renderer> hoodRenderers = new List<Renderer>();
	public List<Renderer> seatRenderers = new List<Renderer>();
	public List<Renderer> dashRenderers = new List<Renderer>();

	void Start() {
		colorChangeEvent -= BodyColorChange;
		colorChangeEvent += BodyColorChange;
		hoodColorChangeEvent -= HoodColorChange;
		hoodColorChangeEvent += HoodColorChange;
		seatColorChangeEvent -= SeatColorChange;
		seatColorChangeEvent += SeatColorChange;
		dashColorChangeEvent -= DashColorChange;
		dashColorChangeEvent += DashColorChange;
	}

	// The static events outlive the car, so it lets go of its handlers when it goes.
	public override void OnDestroy() {
		base.OnDestroy();
		colorChangeEvent -= BodyColorChange;
		hoodColorChangeEvent -= HoodColorChange;
		seatColorChangeEvent -= SeatColorChange;
		dashColorChangeEvent -= DashColorChange;
	}

	void BodyColorChange(Material material) { SetMaterial(bodyRenderers, material); }
	void HoodColorChange(Material material) { SetMaterial(hoodRenderers, material); }
	void SeatColorChange(Material material) { SetMaterial(seatRenderers, material); }
	void DashColorChange(Material material) { SetMaterial(dashRenderers, material); }

	void SetMaterial(List<Renderer> renderers, Material material) {
		foreach (Renderer part in renderers) {
			part.sharedMaterial = material;
		}
	}
}
