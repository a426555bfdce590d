/*
 * Component holding a pair of player and NPC dialogue IDs.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueButton : MonoBehaviour
{
    public int playerDialogueID;
    public int npcDialogueID;

}
