/// <summary>
/// The quick tutorial's items, by their index in QuickTutorialManager.items.
/// </summary>
public enum Tuto
{
	OPEN_MISSION_CENTER = 0,
	SELECT_THEATER = 1,
	LAUNCH_CHAPTER = 2,
	NAVIGATION = 3,
	SATELLITE_VIEW = 5,
	XKEYSCORE_FUNCTIONALITY = 6
}
