/*
 * Spell asset type that adds nothing to the Spell base fields.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Utility Spell", menuName = "Spell/Utility Spell")]
public class UtilitySpell : Spell
{
}
