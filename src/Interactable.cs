/*
 * Invokes interactAction when the interact key is pressed while a Player-tagged collider is inside
 * this trigger, provided the player faces the required direction or direction is middle.
 */
using UnityEngine;
using UnityEngine.Events;

public class Interactable : MonoBehaviour
{
    public bool isInRange;
    public KeyCode interactKey;
    public UnityEvent interactAction;
    public playerLookDirection direction;

    private string playerDirection;


    
    void Start()
    {
        
    }

    void Update()
    {
        
        if(isInRange){
            playerDirection = PlayerData.Instance.playerDirection;
            
            // && binds tighter than ||, so both alternatives require the key press. Direction
            // names are compared with PlayerData's strings, such as "left".
            if(Input.GetKeyDown(interactKey) && direction.ToString() == playerDirection || Input.GetKeyDown(interactKey) && direction.ToString() == "middle"){

                interactAction.Invoke();

            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision){

        
        
        if(collision.gameObject.CompareTag("Player")){      
            isInRange = true;
            Debug.Log("Player is in range");
        }
       
        
        
    }

   private void OnTriggerExit2D(Collider2D collision) {
        if(collision.gameObject.CompareTag("Player")){
            
            isInRange = false;
        }
    }
}
