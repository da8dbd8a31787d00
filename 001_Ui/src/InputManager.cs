/*
 * Scene-wide singleton that holds two input mode flags, touch-for-movement and virtual joysticks,
 * and shows or hides the joystick objects. The first instance to wake becomes Instance. Later ones
 * only log a warning but still run. The static reference is cleared only when that same instance
 * is destroyed.
 */
using UnityEngine;

public class InputManager : MonoBehaviour 
{
    static private InputManager instance = null;

    [SerializeField]
    private GameObject[] joysticks;

    private bool touchForMovementOn = false;
    private bool virtualJoysticksOn = false;

    static public InputManager Instance
    {
        get { return InputManager.instance; }
    }

    public bool VirtualJoysticksOn
    {
        get { return virtualJoysticksOn; }
    }

    public bool TouchForMovementOn
    {
        get { return touchForMovementOn; }
    }

	void Awake ()
    {
        if (InputManager.instance == null)
        {
            InputManager.instance = this;
        }
        else
        {
            Debug.LogWarning("[InputManager] InputManager has multiple instances and it should have only one.", this);
        }

        // Touch movement starts enabled. The joystick flag starts false, but the joystick objects
        // keep their scene active state until TurnVirtualJoysticksOn is called.
        this.TurnTouchForMovementOn(true);
    }

    void OnDestroy()
    {
        if (InputManager.instance == this)
        {
            InputManager.instance = null;
        }
    }

    public void TurnVirtualJoysticksOn(bool joysticksOn)
    {
        this.virtualJoysticksOn = joysticksOn;
        if (this.joysticks != null)
        {
            for (int i = 0; i < this.joysticks.Length; i++)
            {
                // Only the array is null-checked, so every entry must be assigned.
                this.joysticks[i].SetActive(joysticksOn);
            }
        }
    }

    public void TurnTouchForMovementOn(bool touchOn)
    {
        this.touchForMovementOn = touchOn;
    }
}
