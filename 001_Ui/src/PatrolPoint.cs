/*
 * Inspector-set data for one patrol stop: how long to wait there and whether to match its
 * orientation.
 */
using UnityEngine;

public class PatrolPoint : MonoBehaviour 
{
	//Attributes:
    [SerializeField]
    private float waitTime;
    [SerializeField]
    private bool matchOrientation;

    //Properties:
    public float WaitTime { get { return this.waitTime; } }
    public bool MatchOrientation { get { return this.matchOrientation; } }
}
