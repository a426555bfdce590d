/*
 * Runs a turn-based fight between the player and one enemy. Start copies the encounter's enemy
 * stats, creates spell and item buttons, and sums armor from equipment. After that, Update
 * refreshes the labels, redraws turn order, refreshes item counts and starts BattleSystem every
 * frame while both sides live. Button handlers only set flags and fields, and BattleSystem
 * consumes those flags to play one round of player action and enemy response. The resistance
 * checks leave their result in the shared damageAfterRes field, so each check must run just before
 * its value is read. Winning, dying or escaping writes back to PlayerData and loads another scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class Battle : MonoBehaviour
{
    //Player
    int playerMaxHealth = PlayerData.Instance.playerMaxHealth;
    int playerCurrentHealth = PlayerData.Instance.playerCurrentHealth;
    int playerEvasion = PlayerData.Instance.Evasion;
    /// <summary>
    /// Fixed speed that Initiative compares with the enemy's speed.
    /// </summary>
    int playerSpeed = 10;
    int playerMaxMana = PlayerData.Instance.MaxMana;
    /// <summary>
    /// Local mana pool. Spending or restoring it also writes the new value to
    /// PlayerData.Instance.CurrentMana. maxMana holds the same value as playerMaxMana and is the
    /// one the label shows.
    /// </summary>
    int currentMana = PlayerData.Instance.CurrentMana;
    int maxMana = PlayerData.Instance.MaxMana;
    /// <summary>
    /// Set in Start from the main-hand weapon, or to 1 physical damage at 90 accuracy when no
    /// weapon is equipped.
    /// </summary>
    Damage playerAttackDamage;
    int playerAccuracy;
    /// <summary>
    /// Armor and resistances start at zero and are raised by GetResistance from the equipped items.
    /// </summary>
    int playerArmor;
    int playerHeatResistance;
    int playerColdResistance;
    int playerEnergyResistance;
    int playerBioResistance;
    int playerMindResistance;
    public AnimatorOverrideController attackAnimation;
    public List<int> test;
    /// <summary>
    /// Flat amount taken off a blocked enemy hit. BlockCheckPlayer sets it from the off-hand's
    /// blockValue.
    /// </summary>
    public int damageBlocked;

    //Enemy
    string enemyID;
    Enemy enemy;
    string enemyName;
    int enemyMaxHealth;
    int enemyCurrentHealth;
    int enemyEvasion;
    int enemySpeed;
    int enemyArmor;
    int enemyHeatResistance;
    int enemyColdResistance;
    int enemyEnergyResistance;
    int enemyBioResistance;
    int enemyMindResistance;
    int enemyExp;
    /// <summary>
    /// Copied in Start. EnemyAttackSelect only ever chooses between attack1 and attack2.
    /// </summary>
    EnemyAttack enemyAttack1;
    EnemyAttack enemyAttack2;
    EnemyAttack enemyAttack3;
    EnemyAttack enemyAttack4;
    EnemyAttack selectedEnemyAttack;

    //Spell
    List<Spell> spellList = PlayerData.Instance.spellList;
    int spellAccuracy;
    Damage spellDamage;
    string spellName;
    /// <summary>
    /// Holds the spell's target enum as text. PlayerAttack branches on the exact strings "enemy"
    /// and "self".
    /// </summary>
    string spellTarget;
    string spellDamageType;
    int manaCost;
    bool isHeal;
    int heal;
    AnimatorOverrideController spellAnimation;

    //Damage and Resistance
    int damageAfterRes;

    //Items
    public Dictionary<InventorySlot, GameObject> inventoryButtonList = new Dictionary<InventorySlot, GameObject>();
    public GameObject itemButtonPrefab;
    /// <summary>
    /// Inventory whose slots become item buttons; item uses remove units from it directly.
    /// </summary>
    InventoryObject potionInventory = PlayerData.Instance.consumeableInventory;
    /// <summary>
    /// Set by an item click so the next PlayerAttack returns without acting, since the item has
    /// already taken effect.
    /// </summary>
    bool isItem;
    
    //UI
    string playerHealthText;
    string enemyHealthText;
    /// <summary>
    /// 0 means the player acts first in a round and 1 means the enemy does. Initiative sets it.
    /// </summary>
    int firstTurn;
    public GameObject playerHealthUI;
    public GameObject enemyHealthUI;
    public GameObject manaUI;
    public GameObject actionTextPanel;
    public GameObject actionText;
    public GameObject enemySpriteAnimation;
    public GameObject playerSpriteAnimation;
    public GameObject buttons;
    public GameObject enemyNameUI;
    public GameObject spellButtonPrefab;
    public GameObject magicWindow;
    public GameObject panelToAttachSpellButtonsTo;
    public GameObject itemWindow;
    public GameObject itemPanel;
    public GameObject itemAnimation;


    //Button
    bool attackButtonClicked;
    bool spellButtonClicked;
    bool itemButtonClicked;
    bool attackIsSpell;
    /// <summary>
    /// Reset at the start of each round. BlockCheckPlayer then sets it before EnemyAttack reads it.
    /// </summary>
    bool enemyAttackBlocked;

    //Enemy Sprite
    public GameObject enemySprite;

    private void Start()
    {
        // enemyID is used after a win to tag the matching world object as dead.
        enemyID = PlayerData.Instance.enemyEncounterID;
        enemy = PlayerData.Instance.enemyEncounter;
        enemySprite.GetComponent<Image>().sprite = enemy.sprite;
        enemyName = enemy.EnemyName;
        enemyMaxHealth = enemy.maxHealth;
        enemyCurrentHealth = enemy.currentHealth;
        enemyEvasion = enemy.evasion;
        enemySpeed = enemy.speed;
        enemyArmor = enemy.armor;
        enemyHeatResistance = enemy.heatResistance;
        enemyColdResistance = enemy.coldResistance;
        enemyExp = enemy.exp;
        enemyAttack1 = enemy.attack1;
        enemyAttack2 = enemy.attack2;
        enemyAttack3 = enemy.attack3;
        enemyAttack4 = enemy.attack4;

        //List With all Spell Buttons
        for (int i = 0; i < PlayerData.Instance.spellList.Count; i++)
        {
            GameObject spellButton = Instantiate(spellButtonPrefab);
            spellButton.transform.SetParent(panelToAttachSpellButtonsTo.transform, false);

            var text = spellButton.transform.GetChild(0).GetComponent<Text>();
            text.text = PlayerData.Instance.spellList[i].spellName;
            // Captured in a fresh local on each pass, so each listener passes its own spell's
            // asset name rather than the last one in the loop.
            var copyName = PlayerData.Instance.spellList[i].name;
            spellButton.GetComponent<Button>().onClick.AddListener(delegate { SpellButtonOnClick(copyName); });
        }

        if (PlayerData.Instance.playerEquipment.mainHandItem == null)
        {
            playerAttackDamage = new Damage(1, 0, 0, 0, 0, 0);
            playerAccuracy = 90;
        }
        else
        {
            // With a weapon equipped, damage and accuracy come from the equipment's own getters.
            playerAttackDamage = PlayerData.Instance.playerEquipment.GetMainHandDamage();
            playerAccuracy = PlayerData.Instance.playerEquipment.GetMainHandAccuracy();
        }

        GetResistance();

        ItemButtonCreation();
    }

    /// <summary>
    /// Runs once per frame. UIText goes first, so the labels show values as they stood after the
    /// previous frame.
    /// </summary>
    private void Update()
    {
        UIText();

        // Runs every frame. With equal speeds the coin flip is redrawn each frame, and a round
        // uses whatever the latest draw was.
        Initiative(); //Determine who goes first

        UpdateInventoryDisplay(); //Updates Items

        // A new BattleSystem coroutine starts every frame while both sides live. StartCoroutine
        // runs it up to its first yield at once, so in the frame a flag is set the first instance
        // plays the round and clears the flags. Instances started in later frames find no flag and
        // end immediately.
        if (enemyCurrentHealth > 0 && playerCurrentHealth > 0)
        {
            StartCoroutine(BattleSystem());
        }

    }

    /// <summary>
    /// Adds armor plus heat, cold and nature resistance from the off-hand, head, body and boot
    /// slots onto the current totals; empty slots add nothing. natureResistance is added to
    /// playerBioResistance. Each call adds again, so it is run once, from Start. An item of another
    /// type in these slots makes the cast throw InvalidCastException.
    /// </summary>
    public void GetResistance()
    {
        if (PlayerData.Instance.playerEquipment.offHandItem != null)
        {
            OffHandObject offHand = (OffHandObject)PlayerData.Instance.playerEquipment.offHandItem;
            playerArmor = playerArmor + offHand.armor;
            playerHeatResistance = playerHeatResistance + offHand.heatResistance;
            playerColdResistance = playerColdResistance + offHand.coldResistance;
            playerBioResistance = playerBioResistance + offHand.natureResistance;            
        }

        if (PlayerData.Instance.playerEquipment.headItem != null)
        {
            ArmorObject head = (ArmorObject)PlayerData.Instance.playerEquipment.headItem;
            playerArmor = playerArmor + head.armor;
            playerHeatResistance = playerHeatResistance + head.heatResistance;
            playerColdResistance = playerColdResistance + head.coldResistance;
            playerBioResistance = playerBioResistance + head.natureResistance;
        }

        if (PlayerData.Instance.playerEquipment.bodyItem != null)
        {
            ArmorObject body = (ArmorObject)PlayerData.Instance.playerEquipment.bodyItem;
            playerArmor = playerArmor + body.armor;
            playerHeatResistance = playerHeatResistance + body.heatResistance;
            playerColdResistance = playerColdResistance + body.coldResistance;
            playerBioResistance = playerBioResistance + body.natureResistance;
        }

        if (PlayerData.Instance.playerEquipment.bootItem != null)
        {
            ArmorObject boot = (ArmorObject)PlayerData.Instance.playerEquipment.bootItem;
            playerArmor = playerArmor + boot.armor;
            playerHeatResistance = playerHeatResistance + boot.heatResistance;
            playerColdResistance = playerColdResistance + boot.coldResistance;
            playerBioResistance = playerBioResistance + boot.natureResistance;
        }
    }

    /// <summary>
    /// Rebuilds the health, mana and enemy name labels from the current fields.
    /// </summary>
    public void UIText()
    {
        playerHealthText = "Player Health: " + playerCurrentHealth + " / " + playerMaxHealth;
        playerHealthUI.GetComponent<Text>().text = playerHealthText;

        manaUI.GetComponent<Text>().text = "Mana " + currentMana + " / " + maxMana;

        enemyHealthText = "Enemy Health: " + enemyCurrentHealth + " / " + enemyMaxHealth;
        enemyHealthUI.GetComponent<Text>().text = enemyHealthText;
        enemyNameUI.GetComponent<Text>().text = enemyName;
    }

    /// <summary>
    /// Yields one frame at a time until the key goes down. GetKeyDown is true only in the frame of
    /// the press, so a press made before the wait started does not end it.
    /// </summary>
    IEnumerator WaitForKeyPress(KeyCode key)
    {
        bool done = false;
        while (!done) // essentially a "while true", but with a bool to break out naturally
        {
            if (Input.GetKeyDown(key))
            {
                done = true; // breaks the loop
            }
            yield return null; // wait until next frame, then continue execution from here (loop continues)
        }

        // now this function returns
    }

    /// <summary>
    /// Plays one round. The side named by firstTurn acts, a 1.5 second animation pause follows,
    /// then a click. The other side responds the same way unless the first action ended the fight.
    /// Each end-of-fight message waits for its own click.
    /// </summary>
    IEnumerator BattleSystem()
    {

        switch (firstTurn)
        {
            // PLAYER TURN
            case 0:
                if ((attackButtonClicked == true) || (spellButtonClicked == true) || (itemButtonClicked == true))
                {
                    // A block from an earlier round must not carry over; BlockCheckPlayer decides
                    // it again before the enemy attacks.
                    enemyAttackBlocked = false;

                    actionTextPanel.SetActive(true);
                    PlayerAttack();
                    attackButtonClicked = false;
                    spellButtonClicked = false;
                    itemButtonClicked = false;
                    // Hides the command buttons so no new action can be queued while the round
                    // plays.
                    buttons.SetActive(false);
                    yield return new WaitForSeconds(1.5f);
                    enemySpriteAnimation.GetComponent<Animator>().SetBool("isAttacking", false);
                    enemySpriteAnimation.SetActive(false);
                    // The text from PlayerAttack stays on screen until the player clicks.
                    yield return WaitForKeyPress(KeyCode.Mouse0);


                    //Check if enemy is dead
                    if (enemyCurrentHealth <= 0)
                    {
                        // Victory path: an experience message, a level-up message only when
                        // CurrentExp has reached MaxExp, then the win text. Each waits for a
                        // click, and then the scene at build index 1 loads.
                        GainExp();
                        yield return WaitForKeyPress(KeyCode.Mouse0);

                        if (PlayerData.Instance.CurrentExp >= PlayerData.Instance.MaxExp)
                        {
                            LevelUp();
                            yield return WaitForKeyPress(KeyCode.Mouse0);
                        }
                        EnemyDeath();
                        yield return WaitForKeyPress(KeyCode.Mouse0);
                        PlayerData.Instance.battleWon = true;
                        SceneManager.LoadScene(1);
                    }

                    //Enemy Turn
                    else
                    {
                        // The block roll happens before the attack so that EnemyAttack sees this
                        // round's result.
                        BlockCheckPlayer();
                        EnemyAttack();
                        yield return new WaitForSeconds(1.5f);
                        playerSpriteAnimation.GetComponent<Animator>().SetBool("isAttacking", false);
                        playerSpriteAnimation.SetActive(false);
                        yield return WaitForKeyPress(KeyCode.Mouse0);

                        //Check if player is dead
                        if (playerCurrentHealth <= 0)
                        {
                            // Defeat shows the death text, waits for a click, then loads the scene
                            // at build index 0.
                            PlayerDeath();
                            yield return WaitForKeyPress(KeyCode.Mouse0);
                            SceneManager.LoadScene(0);
                        }
                        //Player Turn
                        else
                        {
                            // Both sides survived, so the message is hidden and control returns
                            // for the next round.
                            actionTextPanel.SetActive(false);
                            buttons.SetActive(true);
                        }
                    }
                }
                break;

            // ENEMY TURN
            case 1:
                // An item click starts the round too; the item has already taken effect, so
                // PlayerAttack only clears its flag.
                if ((attackButtonClicked == true) || (spellButtonClicked == true) || (itemButtonClicked == true))
                {
                    // Here the enemy acts first, and the player's queued action follows only if
                    // the player survives.
                    enemyAttackBlocked = false;

                    actionTextPanel.SetActive(true);
                    BlockCheckPlayer();
                    EnemyAttack();
                    attackButtonClicked = false;
                    spellButtonClicked = false;
                    itemButtonClicked = false;
                    buttons.SetActive(false);
                    yield return new WaitForSeconds(1.5f);
                    playerSpriteAnimation.GetComponent<Animator>().SetBool("isAttacking", false);
                    playerSpriteAnimation.SetActive(false);
                    yield return WaitForKeyPress(KeyCode.Mouse0);

                    //Check if player is dead
                    if (playerCurrentHealth <= 0)
                    {
                        PlayerDeath();
                        yield return WaitForKeyPress(KeyCode.Mouse0);
                        SceneManager.LoadScene(0);
                    }

                    //Player Turn
                    else
                    {
                        // Performs the queued player action. For an item, PlayerAttack only clears
                        // isItem.
                        PlayerAttack();
                        yield return new WaitForSeconds(1.5f);
                        enemySpriteAnimation.GetComponent<Animator>().SetBool("isAttacking", false);
                        playerSpriteAnimation.GetComponent<Animator>().SetBool("isAttacking", false);
                        enemySpriteAnimation.SetActive(false);
                        yield return WaitForKeyPress(KeyCode.Mouse0);
                        // The buttons come back before the enemy death check; EnemyDeath hides
                        // them again if the enemy fell.
                        actionTextPanel.SetActive(false);
                        buttons.SetActive(true);

                        //Check if enemy is dead
                        if (enemyCurrentHealth <= 0)
                        {
                            GainExp();
                            yield return WaitForKeyPress(KeyCode.Mouse0);

                            if (PlayerData.Instance.CurrentExp >= PlayerData.Instance.MaxExp)
                            {
                                LevelUp();
                                yield return WaitForKeyPress(KeyCode.Mouse0);
                            }
                            EnemyDeath();
                            yield return WaitForKeyPress(KeyCode.Mouse0);
                            PlayerData.Instance.battleWon = true;
                            SceneManager.LoadScene(1);
                        }
                    }
                }
                break;
        }
        
    }

    /// <summary>
    /// Writes the current health to PlayerData, saves, sets the escaped flag and loads scene 1
    /// without giving the enemy a turn.
    /// </summary>
    public void Escape()
    {
        PlayerData.Instance.playerCurrentHealth = playerCurrentHealth;
        PlayerData.Instance.SavePlayer();
        PlayerData.Instance.SetEscaped(true);
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Finds the spell by its asset name, not its display name, and copies its data into the spell
    /// fields. Damage or heal values are filled only for exact DamageSpell or HealSpell types,
    /// because GetType is compared rather than tested with "is". If the spell costs more than the
    /// current mana, a message is shown and nothing is queued; otherwise the spell is queued for
    /// BattleSystem.
    /// </summary>
    void SpellButtonOnClick(string name)
    {
        foreach (Spell spell in spellList)
        {
            if (spell.name == name)
            {
                spellName = spell.spellName;
                spellTarget = spell.target.ToString();
                spellAnimation = spell.animation;
                manaCost = spell.manaCost;

                if (spell.GetType() == typeof(DamageSpell))
                {
                    DamageSpell ds = (DamageSpell)spell;
                    spellDamage = new Damage(ds.physicalDamage, ds.heatDamage, ds.coldDamage, ds.energyDamage, ds.bioDamage, ds.mindDamage);
                    spellAccuracy = ds.accuracy;
                }

                if (spell.GetType() == typeof(HealSpell))
                {
                    HealSpell hs = (HealSpell)spell;
                    heal = hs.heal;
                    isHeal = true;
                }
            }
        }

        // Example: a cost of 10 with 8 mana shows the low-mana text. With 10 mana the spell is
        // allowed and leaves 0 after casting.
        if (manaCost > currentMana)
        {
            StartCoroutine(LowManaText());
        }
        else
        {
            spellButtonClicked = true;
            attackIsSpell = true;
            magicWindow.SetActive(false);
        }
    }

    /// <summary>
    /// Closes the spell window and the buttons, shows the message until a click, then brings the
    /// buttons back.
    /// </summary>
    IEnumerator LowManaText()
    {
        magicWindow.SetActive(false);
        buttons.SetActive(false);

        TextBox("You dont have enought Mana");
        yield return WaitForKeyPress(KeyCode.Mouse0);
        actionTextPanel.SetActive(false);
        buttons.SetActive(true);
    }

    /// <summary>
    /// Resolves the queued player action from the fields the buttons set. An item returns at once.
    /// A weapon attack or an enemy-target spell rolls to hit and then applies resisted damage. A
    /// self-target spell heals.
    /// </summary>
    public void PlayerAttack()
    {
        if (isItem == true)
        {
            isItem = false;
            return;
        }

        else if (attackIsSpell == false)
        {
            // Random.Range with int arguments excludes the maximum, so the roll runs from 1 to
            // accuracy minus one. Example: accuracy 90 and evasion 10 give rolls 1 to 89, of which
            // 1 to 9 miss, so 9 of 89 attacks miss.
            if (UnityEngine.Random.Range(1, playerAccuracy) < enemyEvasion)
            {
                enemySpriteAnimation.SetActive(true);
                SetPlayerAnimation(attackAnimation);
                enemySpriteAnimation.GetComponent<Animator>().SetBool("isAttacking", true);
                TextBox("Your attack missed ");
            }
            else
            {
                // Sets damageAfterRes, which is subtracted next. Health may drop below zero;
                // BattleSystem tests for <= 0.
                ResistanceCheckEnemy(playerAttackDamage);
                enemyCurrentHealth = enemyCurrentHealth - damageAfterRes;

                enemySpriteAnimation.SetActive(true);
                SetPlayerAnimation(attackAnimation);
                enemySpriteAnimation.GetComponent<Animator>().SetBool("isAttacking", true);
                TextBox("You deal " + damageAfterRes + " damage " );
            }
        }

        else if (attackIsSpell == true && spellTarget == "enemy")
        {
            // Mana is spent whether the spell hits or misses.
            currentMana = currentMana - manaCost;
            if (currentMana < 0)
            {
                currentMana = 0;
            }

            // Stores the new mana in PlayerData so it persists after the battle scene is left.
            PlayerData.Instance.CurrentMana = currentMana;

            if (UnityEngine.Random.Range(1, spellAccuracy) < enemyEvasion)
            {
                enemySpriteAnimation.SetActive(true);
                SetPlayerAnimation(spellAnimation);
                enemySpriteAnimation.GetComponent<Animator>().SetBool("isAttacking", true);
                TextBox("Your " + spellName + " missed ");
            }

            else
            {
                enemySpriteAnimation.SetActive(true);
                SetPlayerAnimation(spellAnimation);
                enemySpriteAnimation.GetComponent<Animator>().SetBool("isAttacking", true);

                ResistanceCheckEnemy(spellDamage);
                enemyCurrentHealth = enemyCurrentHealth - damageAfterRes;
                TextBox("You deal " + damageAfterRes + " damage with " + spellName);
            }
        }

        else if (attackIsSpell == true && spellTarget == "self")
        {
            currentMana = currentMana - manaCost;
            if(currentMana < 0)
            {
                currentMana = 0;
            }

            PlayerData.Instance.CurrentMana = currentMana;

            playerSpriteAnimation.SetActive(true);
            SetEnemyAnimation(spellAnimation);
            playerSpriteAnimation.GetComponent<Animator>().SetBool("isAttacking", true);

            if (isHeal == true)
            {
                playerCurrentHealth = playerCurrentHealth + heal;
            }

            // Trims any overflow back to the maximum. Example: 45 health plus a 20 heal with a max
            // of 50 gives 65, buffer 15, result 50.
            if (playerCurrentHealth > playerMaxHealth)
            {
                int buffer = (playerCurrentHealth - playerMaxHealth);
                playerCurrentHealth = playerCurrentHealth - buffer;
            }
            TextBox("You heal yourself for " + heal);
        }
    }

    /// <summary>
    /// A roll of 1 to 99 below 50 (49 of the 99 values) picks attack1; any other roll picks
    /// attack2.
    /// </summary>
    public void EnemyAttackSelect()
    {
        if (UnityEngine.Random.Range(1, 100) < 50)
        {
            selectedEnemyAttack = enemyAttack1;
        }
        else
        {
            selectedEnemyAttack = enemyAttack2;
        }
    }

    /// <summary>
    /// Resolves one enemy attack. Only the chosen attack's physical, heat and cold damage are used;
    /// the other three parts are passed as zero. On a hit the damage goes through the player's
    /// resistances. If this round's block succeeded, the block value is then subtracted, floored at
    /// zero.
    /// </summary>
    public void EnemyAttack()
    {
        EnemyAttackSelect();

        // Uses the same hit roll as the player: 1 to accuracy minus one, missing when the roll is
        // below the player's evasion.
        if (UnityEngine.Random.Range(1, selectedEnemyAttack.accuracy) < playerEvasion)
        {
            TextBox("The Enemies Attack Missed ");
            playerSpriteAnimation.SetActive(true);
            SetEnemyAnimation(enemyAttack1.animation);
            playerSpriteAnimation.GetComponent<Animator>().SetBool("isAttacking", true);
        }
        else
        {
            if (enemyAttackBlocked == true)
            {
                Damage damage = new Damage(selectedEnemyAttack.physicalDamage, selectedEnemyAttack.heatDamage, selectedEnemyAttack.coldDamage, 0, 0, 0);
                ResistanceCheckPlayer(damage);

                // Example: 12 damage after resistances with a block of 5 deals 7. With a block of
                // 15, the result of -3 is raised to 0.
                var reducedDamage = damageAfterRes - damageBlocked;
                if (reducedDamage < 0)
                {
                    reducedDamage = 0;
                }

                playerSpriteAnimation.SetActive(true);
                SetEnemyAnimation(enemyAttack1.animation);
                playerSpriteAnimation.GetComponent<Animator>().SetBool("isAttacking", true);
                TextBox("The Enemy attacks you with " + selectedEnemyAttack.atttackName + " you Block it and it deals " + reducedDamage + " damage ");
                playerCurrentHealth = playerCurrentHealth - reducedDamage;
            }
            else
            {
                Damage damage = new Damage(selectedEnemyAttack.physicalDamage, selectedEnemyAttack.heatDamage, selectedEnemyAttack.coldDamage, 0, 0, 0);
                ResistanceCheckPlayer(damage);

                playerSpriteAnimation.SetActive(true);
                SetEnemyAnimation(enemyAttack1.animation);
                playerSpriteAnimation.GetComponent<Animator>().SetBool("isAttacking", true);
                TextBox("The Enemy attacks you with " + selectedEnemyAttack.atttackName + " and deals " + damageAfterRes + " damage ");
                playerCurrentHealth = playerCurrentHealth - damageAfterRes;
            }
        }
    }

    /// <summary>
    /// Queues a weapon attack. attackIsSpell is cleared so that a spell chosen earlier is not cast
    /// again.
    /// </summary>
    public void AttackButton()
    {
        attackButtonClicked = true;
        attackIsSpell = false;
    }

    public void MagicButton()
    {
        buttons.SetActive(false);
        magicWindow.SetActive(true);
    }

    public void MagicBackButton()
    {
        buttons.SetActive(true);
        magicWindow.SetActive(false);
    }

    public void ItemWindowButton()
    {
        itemWindow.SetActive(true);
        buttons.SetActive(false);
    }

    public void ItemsBackButton()
    {
        itemWindow.SetActive(false);
        buttons.SetActive(true);
    }

    /// <summary>
    /// Acts only when health is at or below zero. It hides the buttons and both attack animations
    /// and shows the death text.
    /// </summary>
    public void PlayerDeath()
    {
        if (playerCurrentHealth <= 0)
        {
            StopCoroutine("BattleSystem");
            buttons.SetActive(false);
            TextBox("Youre Dead");
            playerSpriteAnimation.GetComponent<Animator>().SetBool("isAttacking", false);
            playerSpriteAnimation.SetActive(false);
            enemySpriteAnimation.GetComponent<Animator>().SetBool("isAttacking", false);
            enemySpriteAnimation.SetActive(false);
        }
    }

    /// <summary>
    /// Adds the enemy's experience to PlayerData. The callers then compare the new total with
    /// MaxExp.
    /// </summary>
    public void GainExp()
    {
        TextBox("You gain " + enemyExp + " Experience");
        PlayerData.Instance.CurrentExp = PlayerData.Instance.CurrentExp + enemyExp;
    }

    /// <summary>
    /// Carries excess experience into the next level and raises the level, MaxExp and max health.
    /// Example: CurrentExp 130, MaxExp 100 at level 1 gives 30 experience, level 2, MaxExp 200 and
    /// 5 more max health. Each call grants one level only.
    /// </summary>
    public void LevelUp()
    {
        TextBox("You gain a new Level");
        PlayerData.Instance.CurrentExp = PlayerData.Instance.CurrentExp - PlayerData.Instance.MaxExp;
        if (PlayerData.Instance.CurrentExp < 0)
        {
            PlayerData.Instance.CurrentExp = 0;
        }

        PlayerData.Instance.CurrentLevel = PlayerData.Instance.CurrentLevel + 1;
        PlayerData.Instance.MaxExp = 100 * PlayerData.Instance.CurrentLevel;
        PlayerData.Instance.playerMaxHealth = PlayerData.Instance.playerMaxHealth + 5;
    }

    /// <summary>
    /// When the enemy is dead, shows the win text, saves the player's remaining health and tags the
    /// world object for enemyID as dead.
    /// </summary>
    public void EnemyDeath()
    {
        if (enemyCurrentHealth <= 0)
        {
            StopCoroutine("BattleSystem");
            enemySpriteAnimation.GetComponent<Animator>().SetBool("isAttacking", false);
            enemySpriteAnimation.SetActive(false);
            buttons.SetActive(false);
            actionTextPanel.SetActive(true);
            actionText.GetComponent<Text>().text = "You Win";
            PlayerData.Instance.playerCurrentHealth = playerCurrentHealth;
            PlayerData.Instance.SavePlayer();
            WorldData.Instance.GetObjectData(enemyID).AddTag("dead");
        }
    }

    /// <summary>
    /// The higher speed acts first. On a tie, a roll of 1 to 99 gives the player the first turn on
    /// 1 to 50, which is 50 of 99 values.
    /// </summary>
    public void Initiative()
    {
        if ((playerSpeed > enemySpeed))
        {
            firstTurn = 0;
        }

        else if ((playerSpeed < enemySpeed))
        {
            firstTurn = 1;
        }

        else if ((playerSpeed == enemySpeed))
        {
            int number = UnityEngine.Random.Range(1, 100);
            if (number <= 50)
            {
                firstTurn = 0;
            }
            else
            {
                firstTurn = 1;
            }
        }
    }

    /// <summary>
    /// Rolls whether the off-hand blocks this enemy attack. A roll of 1 to 99 below blockChance
    /// blocks, so blockChance 25 blocks on 24 of 99 rolls. Without an off-hand there is no block.
    /// When the roll fails, damageBlocked keeps its old value, but EnemyAttack reads it only when
    /// the block succeeded.
    /// </summary>
    public void BlockCheckPlayer()
    {
        if (PlayerData.Instance.playerEquipment.offHandItem != null)
        {
            OffHandObject offHand = (OffHandObject) (PlayerData.Instance.playerEquipment.offHandItem);
            int blockChance = offHand.blockChance;
            int blockValue = offHand.blockValue;

            if (UnityEngine.Random.Range(1, 100) < blockChance)
            {
                damageBlocked = blockValue;
                enemyAttackBlocked = true;
            }

            else
            {
                enemyAttackBlocked = false;
            }

        }

        else
        {
            enemyAttackBlocked = false;
        }
    }

    /// <summary>
    /// Puts the controller on the enemy-side animator, where the player's attacks play over the
    /// enemy sprite.
    /// </summary>
    public void SetPlayerAnimation(AnimatorOverrideController controller)
    {
        enemySpriteAnimation.GetComponent<Animator>().runtimeAnimatorController = controller;
    }

    /// <summary>
    /// Puts the controller on the player-side animator, where enemy attacks and self-target spells
    /// are shown.
    /// </summary>
    public void SetEnemyAnimation(AnimatorOverrideController controller)
    {
        playerSpriteAnimation.GetComponent<Animator>().runtimeAnimatorController = controller;
    }

    /// <summary>
    /// Reduces incoming damage by the player's defenses and stores the result in damageAfterRes.
    /// Physical loses flat armor; heat, cold and energy lose a percentage equal to the resistance;
    /// bio passes through unchanged; mind is not counted. Each part is truncated to int before
    /// summing. Example: physical 12 with armor 5 gives 7, and heat 7 with resistance 30 gives 4.9,
    /// truncated to 4, for a total of 11.
    /// </summary>
    public void ResistanceCheckPlayer(Damage damage)
    {
        double physicalDamage = 0;
        double heatDamage = 0;
        double coldDamage = 0;
        double bioDamage = 0;
        double energyDamage = 0;

        physicalDamage = damage.PhysicalDamage - playerArmor;
        if (physicalDamage < 0)
        {
            physicalDamage = 0;
        }

        // Dividing by 100.0 keeps the calculation in double, so fractions survive until the final
        // truncation.
        heatDamage = damage.HeatDamage - ((damage.HeatDamage / 100.0) * playerHeatResistance);
        if (heatDamage < 0)
        {
            heatDamage = 0;
        }

        coldDamage = damage.ColdDamage - ((damage.ColdDamage / 100.0) * playerColdResistance);
        if (coldDamage < 0)
        {
            coldDamage = 0;
        }

        energyDamage = damage.EnergyDamage - ((damage.EnergyDamage / 100.0) * playerEnergyResistance);
        if (energyDamage < 0)
        {
            energyDamage = 0;
        }

        bioDamage = (damage.BioDamage);

        damageAfterRes = (int)physicalDamage + (int)heatDamage + (int)coldDamage + (int)energyDamage + (int)bioDamage;
    }

    /// <summary>
    /// Applies the same formula against the enemy's armor and resistances and leaves the result in
    /// damageAfterRes for the caller.
    /// </summary>
    public void ResistanceCheckEnemy(Damage damage)
    {
        double physicalDamage = 0;
        double heatDamage = 0;
        double coldDamage = 0;
        double bioDamage = 0;
        double energyDamage = 0;

        physicalDamage = damage.PhysicalDamage - enemyArmor;
        if (physicalDamage<0)
        {
            physicalDamage = 0;
        }

        heatDamage = damage.HeatDamage - ((damage.HeatDamage / 100.0) * enemyHeatResistance);
        if(heatDamage<0)
        {
            heatDamage = 0;
        }

        coldDamage = damage.ColdDamage - ((damage.ColdDamage / 100.0) * enemyColdResistance);
        if (coldDamage < 0)
        {
            coldDamage = 0;
        }

        energyDamage = damage.EnergyDamage - ((damage.EnergyDamage / 100.0) * enemyEnergyResistance);
        bioDamage = (damage.BioDamage);

        damageAfterRes = (int)physicalDamage + (int)heatDamage + (int)coldDamage + (int)energyDamage + (int)bioDamage;
    }

    /// <summary>
    /// Creates a button for each inventory slot not yet in inventoryButtonList and refreshes the
    /// count label on slots that already have one. Child 0 of the button holds the name and child 1
    /// the amount.
    /// </summary>
    public void ItemButtonCreation()
    {
        for (int i = 0; i < potionInventory.Container.Items.Count; i++)
        {
            InventorySlot slot = potionInventory.Container.Items[i];
            if (inventoryButtonList.ContainsKey(slot))
            {
                var text = inventoryButtonList[potionInventory.Container.Items[i]].transform.GetChild(1).GetComponent<Text>();
                text.text = slot.amount.ToString();
            }

            else
            {
                GameObject button = Instantiate(itemButtonPrefab);
                button.transform.SetParent(itemPanel.transform, false);

                var text = button.transform.GetChild(0).GetComponent<Text>();
                text.text = slot.item.itemName;

                var amountText = button.transform.GetChild(1).GetComponent<Text>();
                amountText.text = slot.amount.ToString();

                // The listener captures this slot and button. The click handler finds the slot
                // again by the id stored on the button.
                button.GetComponent<Button>().onClick.AddListener(delegate { ItemButtonOnClick(slot.item.name, slot.amount, button); });

                button.GetComponent<Button>().image.sprite = potionInventory.database.GetItem[slot.item.Id].sprite;

                button.GetComponent<InventoryItem>().itemID = slot.item.Id;

                inventoryButtonList.Add(slot, button);
            }
        }
    }

    /// <summary>
    /// Runs the same pass as ItemButtonCreation. Called each frame from Update, it keeps counts
    /// current and gives new slots buttons during the fight.
    /// </summary>
    public void UpdateInventoryDisplay()
    {
        for (int i = 0; i < potionInventory.Container.Items.Count; i++)
        {
            InventorySlot slot = potionInventory.Container.Items[i];
            if (inventoryButtonList.ContainsKey(slot))
            {
                var text = inventoryButtonList[potionInventory.Container.Items[i]].transform.GetChild(1).GetComponent<Text>();
                text.text = slot.amount.ToString();
            }

            else
            {
                GameObject button = Instantiate(itemButtonPrefab);
                button.transform.SetParent(itemPanel.transform, false);

                var text = button.transform.GetChild(0).GetComponent<Text>();
                text.text = slot.item.itemName;

                var amountText = button.transform.GetChild(1).GetComponent<Text>();
                amountText.text = slot.amount.ToString();

                button.GetComponent<Button>().onClick.AddListener(delegate { ItemButtonOnClick(slot.item.name, slot.amount, button); });

                button.GetComponent<Button>().image.sprite = potionInventory.database.GetItem[slot.item.Id].sprite;

                button.GetComponent<InventoryItem>().itemID = slot.item.Id;

                inventoryButtonList.Add(slot, button);
            }
        }
    }

    /// <summary>
    /// Finds the slot whose ID matches the button's stored itemID and, if it is a consumable, uses
    /// it at once as a scroll or a potion. It then marks the action as an item so PlayerAttack
    /// skips it, hides the menus and sets itemButtonClicked, which lets BattleSystem run the round.
    /// </summary>
    void ItemButtonOnClick(string name, int amount, GameObject button)
    {
        for (int i = 0; i < potionInventory.Container.Items.Count; i++)
        {
            InventorySlot slot = potionInventory.Container.Items[i];
            ItemObject item = slot.item;
            int id = slot.ID;

            if (id == button.GetComponent<InventoryItem>().itemID)
            {
                // Compares the item type enum by its name as text.
                if (item.type.ToString() == "Consumeable")
                {
                    attackIsSpell = false;
                    isItem = true;

                    //Scroll Item
                    if (item.GetType() == typeof(ScrollObject))
                    {
                        UseScroll(button, id);
                    }

                    //Health and Mana Potions
                    else
                    {
                        UsePotion(button, id);
                    }

                    buttons.SetActive(false);
                    itemWindow.SetActive(false);
                    itemButtonClicked = true;
                }
            }
        }
    }

    /// <summary>
    /// Applies the potion stored at id in the database. Health is capped at the player's max, mana
    /// at PlayerData's MaxMana, and any experience is added directly. One unit is removed from the
    /// inventory, and when RemoveItem returns 0 the button is destroyed.
    /// </summary>
    void UsePotion(GameObject button, int id)
    {
        PotionObject currentPotion = (PotionObject)potionInventory.database.Items[id];
        int restoredHealth = currentPotion.restoredHealth;
        int restoredMana = currentPotion.restoredMana;
        int exp = currentPotion.exp;
        Debug.Log("Übergebene id :" + id);
        ItemUseText(currentPotion.potionType.ToString(), currentPotion.itemName, restoredHealth, restoredMana);
        itemAnimation.GetComponent<Animator>().runtimeAnimatorController = currentPotion.animation;
        StartCoroutine(ItemAnimation());
        playerCurrentHealth = playerCurrentHealth + restoredHealth;
        playerCurrentHealth = Math.Min(playerMaxHealth, playerCurrentHealth);

        currentMana = currentMana + restoredMana;

        if (currentMana > PlayerData.Instance.MaxMana)
        {
            currentMana = PlayerData.Instance.MaxMana;
        }
        PlayerData.Instance.CurrentMana = currentMana;
        PlayerData.Instance.CurrentExp = PlayerData.Instance.CurrentExp + exp;

        if (potionInventory.RemoveItem(id) == 0)
        {
            Destroy(button);
        }
    }

    /// <summary>
    /// Shows the item effect for one second, then waits for a click.
    /// </summary>
    IEnumerator ItemAnimation()
    {
        itemAnimation.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        itemAnimation.SetActive(false);
        yield return WaitForKeyPress(KeyCode.Mouse0);
    }

    /// <summary>
    /// Chooses the message by the potion type name. Any other type shows no message.
    /// </summary>
    public void ItemUseText(string type, string name, int restoredHealth, int restoredMana)
    {
        switch (type)
        {
            case "HealthPotion":
                TextBox("You use a " + name + " and heal for " + restoredHealth);
                break;

            case "ManaPotion":
                TextBox("You use a " + name + " and restore " + restoredMana + " Mana");
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Shows the action panel and replaces its text, so a later call in the same round overwrites
    /// an earlier message.
    /// </summary>
    public void TextBox(string text)
    {
        actionTextPanel.SetActive(true);
        actionText.GetComponent<Text>().text = text;
    }

    /// <summary>
    /// Deals the scroll's damage at once, before BattleSystem plays the round, using the enemy's
    /// resistances. The scroll's spell data must be a DamageSpell or the cast throws.
    /// ScrollAnimation then handles a kill itself.
    /// </summary>
    public void UseScroll(GameObject button, int id)
    {
        Debug.Log("Use Scroll");
        ScrollObject currentScroll = (ScrollObject)potionInventory.database.Items[id];

        DamageSpell ds = (DamageSpell)currentScroll.spellData;
        Damage damage = new Damage(ds.physicalDamage, ds.heatDamage, ds.coldDamage, ds.energyDamage, ds.bioDamage, ds.mindDamage);
        ResistanceCheckEnemy(damage);
        string text = "You use a " + currentScroll.itemName + " and deal " + damageAfterRes + " Damage";

        TextBox(text);
        SetPlayerAnimation(currentScroll.animation);

        if (potionInventory.RemoveItem(id) == 0)
        {
            Destroy(button);
        }

        enemyCurrentHealth = enemyCurrentHealth - damageAfterRes;

        StartCoroutine("ScrollAnimation");
    }

    /// <summary>
    /// Plays the scroll's hit on the enemy and waits for a click. If the enemy fell, it runs the
    /// same victory sequence as BattleSystem.
    /// </summary>
    IEnumerator ScrollAnimation()
    {
        enemySpriteAnimation.SetActive(true);
        enemySpriteAnimation.GetComponent<Animator>().SetBool("isAttacking", true);
        yield return new WaitForSeconds(1.5f);
        enemySpriteAnimation.SetActive(false);
        enemySpriteAnimation.GetComponent<Animator>().SetBool("isAttacking", false);
        yield return WaitForKeyPress(KeyCode.Mouse0);

        if (enemyCurrentHealth <= 0)
        {
            GainExp();
            yield return WaitForKeyPress(KeyCode.Mouse0);

            if (PlayerData.Instance.CurrentExp >= PlayerData.Instance.MaxExp)
            {
                LevelUp();
                yield return WaitForKeyPress(KeyCode.Mouse0);
            }
            EnemyDeath();
            yield return WaitForKeyPress(KeyCode.Mouse0);
            PlayerData.Instance.battleWon = true;
            SceneManager.LoadScene(1);
        }
    }
}
