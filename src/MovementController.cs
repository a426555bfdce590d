/*
 * Grid movement for the player: the player glides toward a detached move point. Only after it
 * arrives exactly does the script read input, pick the walk animation and advance the point one
 * unit, and only if no collider on whatStopsMovement is there. It publishes isMoving and the
 * facing string to PlayerData for EnemyMovement, Interactable and WorldPlayer, and takes no input
 * while PlayerData.stopMoving is set. Horizontal input wins over vertical, so steps are never
 * diagonal.
 */
using UnityEngine;


public class MovementController : MonoBehaviour
{
    /// <summary>
    /// Units per second, so a one-unit step takes about a third of a second.
    /// </summary>
    private float speed = 3f;
    private Rigidbody2D rb;
    /// <summary>
    /// Target cell the player moves to. It is shared through PlayerData so WorldPlayer can snap it
    /// after a scene load.
    /// </summary>
    public Transform movePoint;
    public LayerMask whatStopsMovement;
    /// <summary>
    /// Direction of the last step taken. It is null until the first step, so before then the switch
    /// below sets no idle bool.
    /// </summary>
    private string lastDirection;
    

    

    void Start()
    {
        PlayerData.Instance.movePoint = this.movePoint;
        // Detached from the player so that moving the player does not carry the target along.
        movePoint.parent = null;
        
    }

    void Update()
    {   
        // Move Player from position to position
        transform.position = Vector3.MoveTowards(transform.position, movePoint.position, speed*Time.deltaTime);
    
        
        // MoveTowards returns the target exactly once it is within one step, so a distance of zero
        // means the step is complete.
        if(Vector3.Distance(transform.position, movePoint.position) <= 0f){
            PlayerData.Instance.isMoving = false;

            // Arrival clears every walk bool before the idle bool for the last direction is set
            // below.
            gameObject.GetComponent<Animator>().SetBool("walkRight", false);
            gameObject.GetComponent<Animator>().SetBool("walkUp", false);
            gameObject.GetComponent<Animator>().SetBool("walkDown", false);
            gameObject.GetComponent<Animator>().SetBool("walkLeft", false);

            
            switch(lastDirection){
                case "right":
                    gameObject.GetComponent<Animator>().SetBool("walkIdleRight", true);
                    PlayerData.Instance.playerDirection = "right";
                    break;
                case "left":
                    gameObject.GetComponent<Animator>().SetBool("walkIdleLeft", true);
                    PlayerData.Instance.playerDirection = "left";
                    break;
                case "down":
                    gameObject.GetComponent<Animator>().SetBool("walkIdle", true);
                    PlayerData.Instance.playerDirection = "down";
                    break;
                case "up":
                    gameObject.GetComponent<Animator>().SetBool("walkIdleUp", true);
                    PlayerData.Instance.playerDirection = "up";
                    break;
            }

            // Set by AttackRadius when an enemy reaches attack range. The player finishes the
            // current step but takes no new input until WorldPlayer clears the flag.
            if(PlayerData.Instance.stopMoving){
                Debug.Log("Player Stops Moving");
                return;
            }

            // GetAxisRaw is -1, 0 or 1 for keys. Checking horizontal first gives it priority when
            // both axes are held.
            if(Mathf.Abs(Input.GetAxisRaw("Horizontal")) == 1f){
                gameObject.GetComponent<Animator>().SetBool("walkIdleRight", false);
                gameObject.GetComponent<Animator>().SetBool("walkIdleLeft", false);
                gameObject.GetComponent<Animator>().SetBool("walkIdle", false);
                gameObject.GetComponent<Animator>().SetBool("walkIdleUp", false);
                
                float input = Input.GetAxisRaw("Horizontal");

                // Set even if the cell ahead is blocked; on the next frame the player is still on
                // the point, so the flag is cleared again.
                PlayerData.Instance.isMoving = true;

                
                
                if(input < 0f){
                    gameObject.GetComponent<Animator>().SetBool("walkRight", false);
                    gameObject.GetComponent<Animator>().SetBool("walkUp", false);
                    gameObject.GetComponent<Animator>().SetBool("walkDown", false);
                    gameObject.GetComponent<Animator>().SetBool("walkIdle", false);


                    gameObject.GetComponent<Animator>().SetBool("walkLeft", true);
                    lastDirection = "left";
                }else if(input > 0f){
                    gameObject.GetComponent<Animator>().SetBool("walkLeft", false);
                    gameObject.GetComponent<Animator>().SetBool("walkUp", false);
                    gameObject.GetComponent<Animator>().SetBool("walkDown", false);
                    gameObject.GetComponent<Animator>().SetBool("walkIdle", false);


                    gameObject.GetComponent<Animator>().SetBool("walkRight", true);
                    lastDirection = "right";
                }
                    

                // Probes a circle of radius 0.2 at the target cell; for example, from (2,3)
                // pressing right checks (3,3). The point only moves if nothing on
                // whatStopsMovement overlaps.
                if(!Physics2D.OverlapCircle(movePoint.position + new Vector3(Input.GetAxisRaw("Horizontal"), 0f, 0f), 0.2f, whatStopsMovement)){
                    movePoint.position += new Vector3(Input.GetAxisRaw("Horizontal"), 0f, 0f);
                    
                }
            }else if(Mathf.Abs(Input.GetAxisRaw("Vertical")) == 1f){
                // Mirrors the horizontal branch on the vertical axis and is reached only when no
                // horizontal key is held.
                gameObject.GetComponent<Animator>().SetBool("walkIdleRight", false);
                gameObject.GetComponent<Animator>().SetBool("walkIdleLeft", false);
                gameObject.GetComponent<Animator>().SetBool("walkIdle", false);
                gameObject.GetComponent<Animator>().SetBool("walkIdleUp", false);
                
                float input = Input.GetAxisRaw("Vertical");

                PlayerData.Instance.isMoving = true;
                
                
                if(input < 0f){
                    gameObject.GetComponent<Animator>().SetBool("walkRight", false);
                    gameObject.GetComponent<Animator>().SetBool("walkUp", false);
                    gameObject.GetComponent<Animator>().SetBool("walkDown", true);
                    gameObject.GetComponent<Animator>().SetBool("walkIdle", false);
                    gameObject.GetComponent<Animator>().SetBool("walkLeft", false);
                    lastDirection = "down";
                }else if(input > 0f){
                    gameObject.GetComponent<Animator>().SetBool("walkLeft", false);
                    gameObject.GetComponent<Animator>().SetBool("walkUp", true);
                    gameObject.GetComponent<Animator>().SetBool("walkDown", false);
                    gameObject.GetComponent<Animator>().SetBool("walkIdle", false);
                    gameObject.GetComponent<Animator>().SetBool("walkRight", false);
                    lastDirection = "up";
                }
                    

                // Vertical version of the blocking probe: up adds one to y and down subtracts one.
                if(!Physics2D.OverlapCircle(movePoint.position + new Vector3(0f, Input.GetAxisRaw("Vertical"), 0f), 0.2f, whatStopsMovement)){
                    movePoint.position += new Vector3(0f, Input.GetAxisRaw("Vertical"), 0f);
                    
                }

            }

        

       

    

            

        }
    }
}
