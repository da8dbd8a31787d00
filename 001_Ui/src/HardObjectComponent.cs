/*
 * Holds a damage amount set in the inspector, one by default, returned by getDamageValue.
 */
using UnityEngine;

public class HardObjectComponent : MonoBehaviour
{

    [SerializeField]
    private int damageValue = 1;

    public int getDamageValue()
    {
        return this.damageValue;
    }

}
