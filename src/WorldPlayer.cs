/*
 * Places the player when the overworld scene starts and handles leaving it. Start picks one
 * placement: the entrance after an escape, the enemy's position after a won battle, or otherwise
 * the saved position. Each placement also moves PlayerData's move point so that MovementController
 * does not walk the player back. Update keeps the last position where the player stood still, and
 * that position is saved before the battle, status or dialogue scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WorldPlayer : MonoBehaviour
{
    /// <summary>
    /// Last resting position. It is not updated mid-step, so a saved position is one where the
    /// player stood still.
    /// </summary>
    private float playerX, playerY;
    public GameObject entrancePoint;

    void Start()
    {
        // Entrance Point, after escaping the battle
        if(PlayerData.Instance.escaped){
            gameObject.transform.position = entrancePoint.transform.position;
            // Without moving the point as well, MovementController would pull the player back to
            // the point's old position.
            PlayerData.Instance.movePoint.position = gameObject.transform.position;
            PlayerData.Instance.SetEscaped(false);
            // Clears the input freeze that AttackRadius set before the battle.
            PlayerData.Instance.stopMoving = false;

        // Position, after winning a battle
        }else if(PlayerData.Instance.battleWon){
            // enemyPosition is the attack radius position that AttackRadius recorded.
            gameObject.transform.position = PlayerData.Instance.enemyPosition;
            PlayerData.Instance.movePoint.position = gameObject.transform.position;
            PlayerData.Instance.battleWon = false;
            PlayerData.Instance.stopMoving = false;
        // Position, when entering scene from village
        }else if(PlayerData.Instance.positionSaved){
            LoadWorldPlayerPostition();
            PlayerData.Instance.movePoint.position = gameObject.transform.position;
        }

        // Runs after every branch and restores the idle facing from the stored direction.
        LastDirection();
        
    }


    void Update()
    {
        if(!PlayerData.Instance.isMoving){
            playerX = gameObject.transform.position.x;
            playerY = gameObject.transform.position.y;
        }
    }

    public void LoadWorldPlayerPostition()
    {
        playerX = PlayerData.Instance.playerWorldPositionX;
        playerY = PlayerData.Instance.playerWorldPositionY;
        gameObject.transform.position = new Vector2(playerX, playerY);

    }

    public void Escape(){
        gameObject.transform.position = entrancePoint.transform.position;
    }

    private void OnCollisionEnter2D(Collision2D collision) {

        // Saves the resting position rather than the mid-step one, records the enemy and its GUID
        // for the battle, then loads the scene at build index 2.
        if (collision.gameObject.tag == "Enemy")
        {
            PlayerData.Instance.SaveWorldPosition(playerX, playerY);
            PlayerData.Instance.enemyEncounter = collision.gameObject.GetComponent<WorldEnemy>().enemy;
            PlayerData.Instance.enemyEncounterID = collision.gameObject.GetComponent<UniqueID>().GUID;
            SceneManager.LoadScene(2);
        }
    }
    public void StatusButton()
    {
        // Ignored mid-step, so the saved position matches where the player stands.
        if(!PlayerData.Instance.isMoving){
            PlayerData.Instance.SavePlayer();
            PlayerData.Instance.SaveWorldPosition(playerX, playerY);
            StatusUI.statusButtonClicked =true;
            SceneManager.LoadScene(3);
        }
        
    }

    public void Talk()
    {
        if(!PlayerData.Instance.isMoving){
            PlayerData.Instance.SaveWorldPosition(playerX, playerY);
            // Loads the scene at build index 4 after saving the resting position.
            SceneManager.LoadScene(4);
        }
        
    }

    /// <summary>
    /// Any value other than the four directions, including null, falls to the default and faces
    /// down.
    /// </summary>
    public void LastDirection()
    {
        switch(PlayerData.Instance.playerDirection){
                case "left":
                    gameObject.GetComponent<Animator>().SetBool("walkIdleLeft", true);
                    gameObject.GetComponent<Animator>().Play("WorldPlayerAnimationIdleLeft");
                    break;
                case "right":
                    gameObject.GetComponent<Animator>().SetBool("walkIdleRight", true);
                    gameObject.GetComponent<Animator>().Play("WorldPlayerAnimationIdleRight");
                    break;
                case "up":
                    gameObject.GetComponent<Animator>().SetBool("walkIdleUp", true);
                    gameObject.GetComponent<Animator>().Play("WorldPlayerAnimationIdleUp");
                    break;
                case "down":
                    gameObject.GetComponent<Animator>().SetBool("walkIdle", true);
                    gameObject.GetComponent<Animator>().Play("WorldPlayerAnimationIdle");
                    break;
                default:
                    gameObject.GetComponent<Animator>().SetBool("walkIdle", true);
                    gameObject.GetComponent<Animator>().Play("WorldPlayerAnimationIdle");
                    break;
        }
    }
    
}
