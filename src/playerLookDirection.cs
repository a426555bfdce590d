/*
 * Facing that an Interactable requires, compared by name with the player's direction; middle
 * accepts any facing.
 */
using UnityEngine;

public enum playerLookDirection{
    up, down, left, right, middle,
}
