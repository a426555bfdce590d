/*
 * Instantiates the enemy prefab here on the frame after spawnEnemy is set, then clears the flag.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public GameObject enemy;
    public bool spawnEnemy;


    void Update()
    {
        if(spawnEnemy){
            Instantiate(enemy, gameObject.transform.position, Quaternion.identity);
            spawnEnemy = false;
        }
    }
}
