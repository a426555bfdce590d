/*
 * Enumerations naming consumable kinds, potion kinds, and who a consumable targets.
 */
using UnityEngine;

public enum ConsumableType{
    Potion,
    Scroll,
}

public enum PotionType{
    HealthPotion,
    ManaPotion,
    HybridPotion,
}

public enum Target{
    enemy,
    self,
}
