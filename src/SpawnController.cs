/*
 * Persistent singleton whose first instance, in its Start, tells every spawner in spawnerList to
 * spawn once. Later copies never set startSpawn in Awake and destroy themselves, and the
 * survivor's Start does not run again.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnController : MonoBehaviour
{
    public static SpawnController Instance;
    public List<EnemySpawner> spawnerList;
    public bool startSpawn;

    private void Awake() {
        if(Instance == null){
            DontDestroyOnLoad(gameObject);
            Instance = this;
            startSpawn = true;
        }else if(Instance != this){
            Destroy(gameObject);
        }
    }

    void Start()
    {
        if(startSpawn){
            foreach(EnemySpawner spawner in spawnerList){
                spawner.spawnEnemy = true;
            }
            startSpawn = false;
        }
    }
}
