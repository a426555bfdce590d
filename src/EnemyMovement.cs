/*
 * Each frame after AttackRadius sets IsInRange, moves toward the player position it recorded,
 * pausing while the player is moving; with speed 1 that is 4 units per second.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    public float speed = 1f;
    public GameObject movepoint;
    public bool IsInRange{get; set;}
    public Vector3 PlayerPosition{get; set;}


    void Update()
    {
        MoveToPlayer();
    }

    public void MoveToPlayer(){
        if(IsInRange && !PlayerData.Instance.isMoving){
        
            transform.position = Vector3.MoveTowards(transform.position, PlayerPosition, speed*Time.deltaTime*4f);

            Debug.Log("Enemy Moves");
        }
    }



}
