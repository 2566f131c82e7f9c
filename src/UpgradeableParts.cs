/// <summary>
/// The body parts that have a stock and an upgraded version (BodyUpgrades, HotSpotButton).
/// </summary>
public enum UpgradeableParts { frontSplitter, hood, spoiler, fuelLid, rearBumper, sideSkirt, sunRoof }
