/*
 * Spell asset carrying six damage values, each zero by default, plus an accuracy value.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Damage Spell", menuName = "Spell/Damage Spell")]
public class DamageSpell : Spell
{
    [Header("Damage")]
    public int physicalDamage = 0;
    public int heatDamage = 0;
    public int coldDamage = 0;
    public int energyDamage = 0;
    public int bioDamage = 0;
    public int mindDamage = 0;
    public int accuracy;
}
