/*
 * Drives a character's NavMeshAgent and Animator for death, resurrection and parry, and passes
 * long-range weapon requests on as events for other components to act on. Both components are
 * looked up in Awake and either may be missing; each method skips the part whose component is
 * absent.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Moves and animates a character through its NavMeshAgent and Animator.
/// </summary>
public class AbstractCharacterController : MonoBehaviour
{
    public Action OnRessurect;
    public Action OnLongRangePreparationAction;
    public Action OnClearLongRangeWeapon;

    private NavMeshAgent navMeshAgent;
    private Animator animator;

    public NavMeshAgent NavMeshAgent { get { return this.navMeshAgent; } }

    /// <summary>
    /// The Animator is searched on this object and its children, the agent only on this object.
    /// </summary>
    protected virtual void Awake()
    {
        this.navMeshAgent = this.GetComponent<NavMeshAgent>();
        this.animator = this.GetComponentInChildren<Animator>();
    }

    public void Die()
    {
        if (this.navMeshAgent != null)
        {
            this.navMeshAgent.isStopped = true;
        }
        if (this.animator != null)
        {
            this.animator.SetBool("Dead", true);
        }
    }

    public void Ressurect()
    {
        if (this.navMeshAgent != null)
        {
            this.navMeshAgent.isStopped = false;
        }
        if (this.animator != null)
        {
            this.animator.SetBool("Dead", false);
        }
        // Raised after the agent and Animator are restored, so listeners such as
        // CharacterComponent's health refill see a character already moving again.
        if (this.OnRessurect != null)
        {
            this.OnRessurect();
        }
    }

    public void PrepareLongRangeWeapon()
    {
        if (this.OnLongRangePreparationAction != null)
        {
            this.OnLongRangePreparationAction();
        }
    }

    public void ClearLongRangeWeapon()
    {
        if (this.OnClearLongRangeWeapon != null)
        {
            this.OnClearLongRangeWeapon();
        }
    }

    public void PlayParryAnimation()
    {
        if (this.animator != null)
        {
            this.animator.SetTrigger("Parry");
        }
    }
}
