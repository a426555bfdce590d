/*
 * Overworld enemy that carries its battle data; its persistent record decides whether it exists.
 * Start destroys it when the "dead" tag was saved, and AddTag lets other code write such tags.
 * Setting rotate makes the next Update mirror it once.
 */
using UnityEngine;


[RequireComponent(typeof(UniqueID))]
public class WorldEnemy : MonoBehaviour
{

    private UniqueIDData objectData;
    public Enemy enemy;
    public Sprite battleSprite;
    public bool rotate;
    public GameObject detectionText;
    private bool rotateLeft;
    

    

    private void Awake() {
        objectData = WorldData.Instance.GetObjectData(this);
    }

    private void Start() {
        if(objectData.ContainsTag("dead")){
            Destroy(gameObject);
        }
    }


    void Update()
    {
        RotateEnemy();
    }

    public void AddTag(string value){
        objectData.AddTag(value);
    }

    public Enemy GetEnemy()
    {
        return enemy;
    }

    /// <summary>
    /// Each request turns the enemy 180° about Y and turns child 2 back by 180°, so that child
    /// keeps its world orientation while its local x alternates between 0 and 1.08.
    /// </summary>
    public void RotateEnemy()
    {

        // Rotate the enemy based on player position
        if (rotate)
        {

            if (rotateLeft == false)
            {
                gameObject.transform.Rotate(0, 180, 0);
                gameObject.transform.GetChild(2).transform.Rotate(0, 180, 0);
                gameObject.transform.GetChild(2).transform.localPosition = new Vector3(0, -1.65f, 0);
                rotate = false;
                rotateLeft = true;
            }
            else if (rotateLeft == true)
            {
                gameObject.transform.Rotate(0, 180, 0);
                gameObject.transform.GetChild(2).transform.Rotate(0, 180, 0);
                gameObject.transform.GetChild(2).transform.localPosition = new Vector3(1.08f, -1.65f, 0);
                rotate = false;
                rotateLeft = false;
            }
        }
    }
}
