/*
 * Empty MonoBehaviour base class; PlatformVibrationComponent derives from it and adds all
 * behaviour.
 */
using UnityEngine;

public abstract class AbstractHazard : MonoBehaviour {

}
