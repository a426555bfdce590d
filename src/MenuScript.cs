/*
 * Starts a new game by resetting player data, world data and consumables, then loading scene 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuScript : MonoBehaviour
{
    public void NewGame()
    {
        PlayerData.Instance.ResetPlayer();
        WorldData.Instance.Clear();
        PlayerData.Instance.consumeableInventory.Clear();
        SceneManager.LoadScene(1);
    }
}
