/*
 * Window identifiers; the values count up from 0 in declaration order, so inserting a member
 * shifts those after it.
 */
namespace Ui
{
	public enum UIEnumIdentifier
	{
		UIMainMenuWindow,
		UIOptionsWindow,
		UINotifyWindow,
		UIPauseWindow,
		UIOfferWindow,
		UIVictoryWindow,
		UITimedRewardWindow,
		UIWorldMapLevelDetailWindow,
		UIWorldMapUnlockLevel,
		UIWorldMapEnoughKeyWindow,
		UIWorldMapLevelBlockedWindow
	}
}
