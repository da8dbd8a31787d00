using System;
using UnityEngine;

/// <summary>
/// Weapon part of an item definition; Durability is the number of hits before it breaks (0 = never).
/// </summary>
[Serializable]
public class WeaponData
{
    [SerializeField]
    private float damage;
    [SerializeField]
    private float defense;
    [SerializeField]
    private float range;
    [SerializeField]
    private int durability;

    public float Damage { get { return this.damage; } }
    public float Defense { get { return this.defense; } }
    public float Range { get { return this.range; } }
    public int Durability { get { return this.durability; } }
}
