/*
 * When the GameAction on this object activates, enables each behaviour in the enable list,
 * disables each in the disable list, then reports the action done; Awake fetches the GameAction
 * before Start subscribes.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(GameAction))]
[AddComponentMenu("GameActions/CustomAction/EnableDisableCollidersGameAction")]
public class EnableDisableCollidersGameAction : MonoBehaviour
{
	private GameAction gameAction;

	[SerializeField]
	private Behaviour[] monoBehavioursToEnable;

	[SerializeField]
	private Behaviour[] monoBehavioursToDisable;

	private void Awake()
	{
		this.gameAction = this.GetComponent<GameAction>();
	}

	private void Start()
	{
		this.gameAction.OnActivate += this.ObjectOnActivated;
	}

	private void ObjectOnActivated(GameAction obj)
	{
		Array.ForEach<Behaviour>(this.monoBehavioursToEnable, delegate(Behaviour item)
		{
			item.enabled = true;
		});
		// Disabling runs after enabling, so a behaviour listed in both arrays ends up disabled.
		Array.ForEach<Behaviour>(this.monoBehavioursToDisable, delegate(Behaviour item)
		{
			item.enabled = false;
		});
		this.gameAction.Done();
	}
}
