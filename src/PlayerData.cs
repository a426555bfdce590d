/*
 * Scene-persistent singleton that holds the player's stats, inventories, equipment, world
 * position, encounter, dialogue and trader data. The first Awake becomes Instance and survives
 * scene loads, and later copies are destroyed. Start adds three spells from GlobalSpellList, so
 * that singleton must exist first. SavePlayer pushes a component's stats into Instance, and
 * quitting empties both inventory assets and the equipment.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerData : MonoBehaviour
{
    public static PlayerData Instance;

    public InventoryObject consumeableInventory;
    public InventoryObject equipmentInventory;

    public EquipmentSystem playerEquipment;

    public float playerWorldPositionX;
    public float playerWorldPositionY;
    public string playerDirection;
    /// <summary>
    /// Set by SaveWorldPosition to show that the two coordinates hold a stored position.
    /// </summary>
    public bool positionSaved = false;

    public bool escaped = false;

    public bool isMoving = false;
    public bool stopMoving = false;

    public Enemy enemyEncounter;
    public string enemyEncounterID;
    [SerializeField] public Vector2 enemyPosition;

    public bool battleWon = false;
    public Transform movePoint;

    public List<DialogueNPC> dialogueOptions;
    public List<DialoguePlayer> playerAnswers;

    //Trader
    public List<InventorySlot> npcItems;
    public Sprite npcSprite;
    public bool isTrader;
    public string npcUniqueID;

    public int Gold = 100;
    public int playerMaxHealth = 10;
    public int playerCurrentHealth = 10;
    /// <summary>
    /// Unity does not serialize auto-properties, so these values do not appear in the Inspector and
    /// start from their initializers.
    /// </summary>
    public int Evasion { get; set; } = 10;
    public int CurrentMana { get; set; } = 10;
    public int MaxMana { get; set; } = 10;
    public int CurrentLevel { get; set; } = 1;
    public int MaxExp { get; set; } = 100;
    public int CurrentExp { get; set; } = 0;

    //Spell List
    public List<Spell> spellList = new List<Spell>();
    
    //Skills
    public int Strenght { get; set; } = 1;
    public int Persception { get; set; } = 1;
    public int Agility { get; set; } = 1;
    public int Intelligence { get; set; } = 1;
    public int Charisma { get; set; } = 1;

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

    void Start()
    {
        // On the kept object Instance is this, so these copies are self-assignments.
        playerMaxHealth = Instance.playerMaxHealth;
        playerCurrentHealth = Instance.playerCurrentHealth;
        Evasion = Instance.Evasion;
        CurrentLevel = Instance.CurrentLevel;
        CurrentExp = Instance.CurrentExp;
        MaxExp = Instance.MaxExp;
        movePoint = Instance.movePoint;
        // Throws if GlobalSpellList.Instance is not set yet.
        spellList.Add(GlobalSpellList.Instance.fireball);
        spellList.Add(GlobalSpellList.Instance.thunder);
        spellList.Add(GlobalSpellList.Instance.heal);
    }

    void OnApplicationQuit()
    {
        // In the editor, ScriptableObject assets keep runtime changes after play mode, so this
        // stops items and gear from carrying into the next session.
        consumeableInventory.Container.Items.Clear();
        equipmentInventory.Container.Items.Clear();
        playerEquipment.Clear();
    }

    //Saving PlayerData
    public void SavePlayer()
    {
        // Copies this component's stats into Instance and does nothing on Instance itself.
        // spellList is shared by reference, not copied.
        Instance.playerMaxHealth = playerMaxHealth;
        Instance.playerCurrentHealth = playerCurrentHealth;
        Instance.Evasion = Evasion;
        Instance.spellList = spellList;
        Instance.CurrentLevel = CurrentLevel;
        Instance.CurrentExp = CurrentExp;
        Instance.MaxExp = MaxExp;
        Instance.MaxMana = MaxMana;
        Instance.CurrentMana = CurrentMana;
        Instance.movePoint = movePoint;
    }

    public void ResetPlayer()
    {
        // Restores the field initializer values and sets escaped; gold, evasion, spells and
        // position stay as they are.
        Instance.playerCurrentHealth = 10;
        Instance.playerMaxHealth = 10;
        Instance.CurrentLevel = 1;
        Instance.CurrentExp = 0;
        Instance.MaxExp = 100;
        Instance.CurrentMana = 10;
        Instance.MaxMana = 10;
        Instance.escaped = true;
    }

    public void SetEscaped(bool b)
    {
        escaped = b;
    }

    public void SaveWorldPosition(float posX, float posY)
    {
        playerWorldPositionX = posX;
        playerWorldPositionY = posY;
        // Lets readers tell a stored position apart from the default zero coordinates.
        positionSaved = true;
    }

    //Exp & Level
    public void updateMaxExp()
    {
        // Grows linearly with level: at level 3, MaxExp becomes 300. Call it after changing
        // CurrentLevel.
        MaxExp = 100 * CurrentLevel;
    }

    //Dialogue
    
    public void CurrentDialogue(List<DialogueNPC> options, List<DialoguePlayer> answers)
    {
        // Stores the list references, so later changes to the caller's lists show up here.
        dialogueOptions = options;
        playerAnswers = answers;
    }
}
