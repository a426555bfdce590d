/*
 * Spell asset with a single heal amount, zero by default.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Heal Spell", menuName = "Spell/Heal Spell")]
public class HealSpell : Spell
{
    [Header("Heal")]
    public int heal = 0;
}
