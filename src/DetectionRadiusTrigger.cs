/*
 * Shows the parent WorldEnemy's detection text while a Player-tagged collider is inside this
 * trigger and hides it on exit; GetComponentInParent also finds a WorldEnemy on this same object.
 */
using UnityEngine;

public class DetectionRadiusTrigger : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.CompareTag("Player"))
        {
           
            Debug.Log("Player is detection range");

            gameObject.GetComponentInParent<WorldEnemy>().detectionText.SetActive(true);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
         if(collision.gameObject.CompareTag("Player"))
        {
            Debug.Log("Player is no longer in Range");

            gameObject.GetComponentInParent<WorldEnemy>().detectionText.SetActive(false);
        }
    }
}
