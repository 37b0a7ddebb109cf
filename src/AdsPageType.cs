/// <summary>
/// The screen that asks for rotation ads; ads are skipped for ingame and none.
/// </summary>
public enum AdsPageType
{
	none,
	menu,
	ingame,
	prelf,
	lf,
	lc,
	upgradeOrLevelSelection
}
