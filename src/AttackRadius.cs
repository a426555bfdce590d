/*
 * When the player enters this trigger, freezes player input, records this object's position for
 * the post-battle return, and tells the parent EnemyMovement to chase the player's entry position.
 */
using UnityEngine;


public class AttackRadius : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.CompareTag("Player"))
        {
            PlayerData.Instance.enemyPosition = gameObject.transform.position;
            PlayerData.Instance.stopMoving = true;
            gameObject.GetComponentInParent<EnemyMovement>().IsInRange = true;
            gameObject.GetComponentInParent<EnemyMovement>().PlayerPosition = collision.gameObject.transform.position;
            Debug.Log("Player is in Attack range of enemy");
            
        }



    }
}
