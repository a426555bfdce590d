/*
 * Enemy attack asset with three damage values, a heal amount, accuracy, free-text element and
 * target strings, and an animation override.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New attack", menuName = "Enemy/EnemyAttack")]
public class EnemyAttack : ScriptableObject
{
    public string atttackName;
    public int physicalDamage;
    public int heatDamage;
    public int coldDamage;
    public int heal;
    public int accuracy;
    public string element;
    public string target;
    public AnimatorOverrideController animation;
}
