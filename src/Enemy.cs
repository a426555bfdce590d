/*
 * Enemy definition asset with sprite, name, combat stats, experience reward and up to four
 * attacks; currentHealth sits on the asset object, so every reference to it sees the same value.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New enemy", menuName = "Enemy/Enemy")]
public class Enemy : ScriptableObject
{
    public Sprite sprite;
    public string EnemyName;
    public int maxHealth;
    public int currentHealth;
    public int evasion;
    public int speed;
    public int armor;
    public int heatResistance;
    public int coldResistance;
    public int exp;
    public EnemyAttack attack1;
    public EnemyAttack attack2;
    public EnemyAttack attack3;
    public EnemyAttack attack4;
}
