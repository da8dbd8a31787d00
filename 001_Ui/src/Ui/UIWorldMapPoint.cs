/*
 * One clickable level marker on the world map. UpdateGraphic rebuilds its whole look from stored
 * fields whenever the state, star flags, current flag or next flag changes, so the setters can be
 * called in any order. A click passes the point itself to OnClickAction, which lets one handler
 * serve every marker and read that marker's state and serialized game state.
 */
using System;
using UnityEngine;

namespace Ui
{
	public class UIWorldMapPoint : MonoBehaviour
	{
		[Header("Main Setup")]

		[SerializeField]
		private GameState.STATE gameState;

		[Header("References")]

		[SerializeField]
		private GameObject goSpriteOpen;

		[SerializeField]
		private GameObject goSpriteClosed;

		[SerializeField]
		private GameObject goSpriteCurrentArrows;

		[SerializeField]
		private GameObject goSpriteGlowNext;

		[SerializeField]
		private GameObject goSpriteLockedSymbol;

		[SerializeField]
		private GameObject spriteFristStarReached;

		[SerializeField]
		private GameObject spriteSecondStarReached;

		[SerializeField]
		private GameObject spriteThirdStarReached;

		public Action<UIWorldMapPoint> OnClickAction;

		private MapPointDomain.MapPointState mapPointState;
		private bool isCurrent;
		private bool isNext;
		private bool fristStarReached;
		private bool secondStarReached;
		private bool thirdStarReached;

		public void SetMapPointState(MapPointDomain.MapPointState mapPointState, bool fristStarReached, bool secondStarReached, bool thirdStarReached)
		{
			this.mapPointState = mapPointState;
			this.fristStarReached = fristStarReached;
			this.secondStarReached = secondStarReached;
			this.thirdStarReached = thirdStarReached;

			UpdateGraphic();
		}

		public MapPointDomain.MapPointState GetMapPointState()
		{
			return mapPointState;
		}

		public GameState.STATE GetGameState()
		{
			return gameState;
		}

		public void OnClick()
		{
			if (OnClickAction != null)
			{
				OnClickAction(this);
			}
		}

		private void UpdateGraphic()
		{
			// The open, closed and locked sprites each show only for their matching state. The
			// glow for the next point is hidden when the point is also current, so with both flags
			// true only the arrows show.
			goSpriteOpen.SetActive(mapPointState == MapPointDomain.MapPointState.Open);
			goSpriteClosed.SetActive(mapPointState == MapPointDomain.MapPointState.Closed);
			goSpriteLockedSymbol.SetActive(mapPointState == MapPointDomain.MapPointState.Locked);
			goSpriteCurrentArrows.SetActive(isCurrent);
			goSpriteGlowNext.SetActive(isNext && !isCurrent);

			// Star sprites are optional references; a marker without one simply skips that star.
			if (spriteFristStarReached != null)
			{
				spriteFristStarReached.SetActive(fristStarReached);
			}
			if (spriteSecondStarReached != null)
			{
				spriteSecondStarReached.SetActive(secondStarReached);
			}
			if (spriteThirdStarReached != null)
			{
				spriteThirdStarReached.SetActive(thirdStarReached);
			}
		}

		public void SetCurrent(bool isCurrent)
		{
			this.isCurrent = isCurrent;
			UpdateGraphic();
		}

		public void SetNext(bool isNext)
		{
			this.isNext = isNext;
			UpdateGraphic();
		}
	}
}
