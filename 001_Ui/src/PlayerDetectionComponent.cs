/*
 * Relays trigger contacts with the player. While a root-level collider tagged Player stays inside,
 * onFoundPlayer receives its root transform on every physics step; onPlayerExit fires when that
 * collider leaves.
 */
using System;
using UnityEngine;

public class PlayerDetectionComponent : MonoBehaviour
{
    public Action<Transform> onFoundPlayer;
    public Action onPlayerExit;

    private void OnTriggerStay(Collider obj) {
        // Colliders that have a parent are ignored, so child colliders of the player cannot raise
        // either callback.
        if(obj.transform.parent == null) {
            if (obj.tag == Tags.Player.ToString() && onFoundPlayer != null)
            {
                onFoundPlayer(obj.transform.root);
            }
        }
    }

    private void OnTriggerExit(Collider obj)
    {
        if (obj.transform.parent == null)
        {
            if (obj.tag == Tags.Player.ToString() && onPlayerExit != null)
            {
                onPlayerExit();
            }
        }
    }
}
