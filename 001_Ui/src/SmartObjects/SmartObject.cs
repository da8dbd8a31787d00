/*
 * Remembers which object is interacting between Interact and EndInteraction. The interactor is set
 * before OnFreeInteraction runs, so its handlers can read it through GetInteractor.
 */
using System;
using UnityEngine;

namespace SmartObjects
{
    /// <summary>
    /// An object a character interacts with: Interact raises OnFreeInteraction, EndInteraction raises OnEndInteraction.
    /// </summary>
    public class SmartObject : MonoBehaviour
    {
        public Action OnFreeInteraction;
        public Action OnEndInteraction;

        private GameObject interactor;

        public GameObject GetInteractor()
        {
            return this.interactor;
        }

        public void Interact(GameObject interactor)
        {
            this.interactor = interactor;
            if (this.OnFreeInteraction != null)
            {
                this.OnFreeInteraction();
            }
        }

        public void EndInteraction()
        {
            if (this.OnEndInteraction != null)
            {
                this.OnEndInteraction();
            }
            // Cleared only after the OnEndInteraction handlers run, so they can still read the
            // interactor.
            this.interactor = null;
        }
    }
}
