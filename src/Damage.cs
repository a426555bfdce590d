/*
 * Bundles one hit's damage into six integer parts by type, which the battle's resistance checks
 * reduce separately.
 */
using UnityEngine;

public class Damage
{
    public int PhysicalDamage { get; set; }
    public int HeatDamage { get; set; }
    public int ColdDamage { get; set; }
    public int EnergyDamage { get; set; }
    public int BioDamage { get; set; }
    public int MindDamage { get; set; }

    /// <summary>
    /// Stores the six values unchanged, in the order physical, heat, cold, energy, bio, mind.
    /// </summary>
    public Damage(int physicalDamage, int heatDamage, int coldDamage, int energyDamage, int bioDamage, int mindDamage)
    {
        PhysicalDamage = physicalDamage;
        HeatDamage = heatDamage;
        ColdDamage = coldDamage;
        EnergyDamage = energyDamage;
        BioDamage = bioDamage;
        MindDamage = mindDamage;
    }
}
