/*
 * An asset, created from the editor menu, that holds an NPC's trader flag, its lines and the
 * player's answers, each answer pointing to an NPC line by npcDialogueID.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu (fileName = "New Dialogue Options", menuName = "Dialogue")]
public class DialogueOptions : ScriptableObject
{
    public bool isTrader;
    public List<DialogueNPC> NPCDialogues;
    public List<DialoguePlayer> PlayerAnswers;
}

[System.Serializable]
public class DialoguePlayer
{
    public int playerDialogueID;
    public int npcDialogueID;
    [TextArea]
    public string text;
}

[System.Serializable]
public class DialogueNPC
{
    public int npcDialogueID;
    [TextArea]
    public string text;
}
