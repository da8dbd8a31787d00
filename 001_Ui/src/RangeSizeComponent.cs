/*
 * Scales a mesh to the owning character's attack reach and tints it red while the locked enemy
 * stands inside that reach. Awake takes the parent components and subscribes to weapon and
 * long-range events. Melee weapon changes set the melee reach, long-range preparation switches to
 * bow reach, and clearing the long-range weapon hides the mesh. Update grows the scale toward the
 * reach and tracks lock-target changes.
 */
using UnityEngine;

public class RangeSizeComponent : MonoBehaviour
{
	private CharacterComponent characterComponent;

	private AbstractCharacterController characterController;

	private MeshRenderer meshRenderer;

	private float attackRange;

	private float sqrAttackRange;

	private CharacterComponent lockCharacterComponent;

	private EnemyComponent lockEnemyComponent;

	private bool isEnemyOnRange;

	const float SCALE_SPEED = 2;

	/// <summary>
	/// The setter caches the square so Update can compare against sqrMagnitude without a square
	/// root, for example 3.5 gives 12.25; assign through this property so both fields stay in step.
	/// </summary>
	float AttackRange
	{
		set
		{
			this.sqrAttackRange = value * value;
			this.attackRange = value;
		}

		get
		{
			return attackRange;
		}
	}

	const float RANGED_ATTACK_REACH_ADJUSTMENT = 2;

	const float MELEE_ATTACK_STEP_ADJUSTMENT = 1.5f;

	void Awake()
	{
		this.meshRenderer = this.GetComponent<MeshRenderer>();
		this.characterComponent = this.GetComponentInParent<CharacterComponent>();
		this.characterController = this.GetComponentInParent<AbstractCharacterController>();

		if (this.characterComponent != null)
		{
			// Sets the range at once from the current melee weapon; a null weapon hides the mesh
			// until one is set.
			this.UpdateRangeSize(this.characterComponent.GetCurrentMeleeWeapon());
			this.characterComponent.OnNewMeleeWeaponSet += UpdateRangeSize;

			if (this.characterController != null)
			{
				this.characterController.OnLongRangePreparationAction += OnLongRangePreparation;

				this.characterController.OnClearLongRangeWeapon += OnUnprepareLongRangeWeapon;
			}
		}
	}

	void UpdateRangeSize(WeaponBase weapon)
	{
		this.UpdateRangeSize(weapon, false);
	}

	void UpdateRangeSize(WeaponBase weapon, bool isBow)
	{
		if (weapon != null)
		{
			if (isBow)
			{
				// The weapon argument only decides null or not; reach is read from the available
				// long-range weapon's data plus 2, so a range of 10 gives 12.
				this.AttackRange = this.characterComponent.GetLongRangeWeaponAvailable().Item.WeaponData.Range + RANGED_ATTACK_REACH_ADJUSTMENT;
			}
			else
			{
				// Melee reach plus 1.5, so an attack range of 2 gives 3.5.
				this.AttackRange = this.characterComponent.GetMeleeAttackRange() + MELEE_ATTACK_STEP_ADJUSTMENT;
			}

			this.meshRenderer.enabled = true;

		}
		else
		{
			this.meshRenderer.enabled = false;
		}
	}

	void OnUnprepareLongRangeWeapon()
	{
		UpdateRangeSize(null);
	}

	void OnLongRangePreparation()
	{
		this.UpdateRangeSize(this.characterComponent.GetLongRangeWeaponAvailable(), true);
	}

	void Update()
	{
		if (this.meshRenderer.enabled)
		{
			// Each frame closes a fraction of the gap to the reach; at 60 fps the factor is about
			// 0.033.
			this.transform.localScale = Vector3.Lerp(this.transform.localScale, Vector3.one * this.attackRange, SCALE_SPEED * Time.deltaTime);

			if (this.characterComponent.LockTarget != null)
			{
				// On a new lock target, the old enemy's indicator is switched off and the in-range
				// flag reset, so the new target gets its own enter transition.
				if (this.lockCharacterComponent != this.characterComponent.LockTarget)
				{
					this.lockCharacterComponent = this.characterComponent.LockTarget;

					if (this.lockEnemyComponent != null)
					{
						this.lockEnemyComponent.ChangeLockTargetIndicatorState(false);
						this.isEnemyOnRange = false;
					}

					this.lockEnemyComponent = this.lockCharacterComponent as EnemyComponent;
				}

				if (this.lockEnemyComponent != null)
				{
					if ((this.lockEnemyComponent.transform.position - this.transform.position).sqrMagnitude < this.sqrAttackRange)
					{
						// The flag limits colour and indicator calls to the moments the enemy
						// enters or leaves the reach rather than every frame.
						if (isEnemyOnRange == false)
						{
							this.meshRenderer.material.SetColor("_Color", Color.red);
							this.isEnemyOnRange = true;

							this.lockEnemyComponent.ChangeLockTargetIndicatorState(true);
						}
					}
					else if (isEnemyOnRange)
					{
						this.meshRenderer.material.SetColor("_Color", Color.white);
						this.isEnemyOnRange = false;
						this.lockEnemyComponent.ChangeLockTargetIndicatorState(false);
					}
				}
				else
				{
					// A locked target that is not an enemy never counts as in range.
					this.isEnemyOnRange = false;
					this.meshRenderer.material.SetColor("_Color", Color.white);
				}
			}
			else
			{
				this.isEnemyOnRange = false;
				this.meshRenderer.material.SetColor("_Color", Color.white);
			}
		}
	}
}
