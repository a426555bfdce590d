/*
 * Base spell asset with a name, animation override, mana cost and target.
 */
using UnityEngine;

public class Spell : ScriptableObject
{
    public string spellName;
    public AnimatorOverrideController animation;
    public int manaCost;
    public Target target;
}
