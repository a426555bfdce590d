/*
 * Persistent singleton exposing three spell assets; the first instance survives scene loads, later
 * copies are destroyed, and PlayerData.Start reads the spells.
 */
using UnityEngine;

public class GlobalSpellList : MonoBehaviour
{
    public static GlobalSpellList Instance;

    public Spell fireball;
    public Spell thunder;
    public Spell heal; 
    
    void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }
}
