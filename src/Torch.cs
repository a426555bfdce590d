/*
 * A torch that stays lit across reloads once lit. Start restores the animation and light from the
 * "active" tag, and ActivateTorch lights the torch and records the tag.
 */
using UnityEngine;

public class Torch : MonoBehaviour
{
    private UniqueIDData objectData;
    private Animator animator;
    public bool isActive;
    private GameObject lightSource;



    private void Awake() {
        objectData = WorldData.Instance.GetObjectData(this);
    }

    private void Start() {
        animator = gameObject.GetComponent<Animator>();
        // The light source must be the first child.
        lightSource = gameObject.transform.GetChild(0).gameObject;
        

        if(objectData.ContainsTag("active")){
            animator.SetBool("isActive", true);
            lightSource.SetActive(true);
            isActive = true;
        }
    }

    public void ActivateTorch(){
        if(!isActive){
            animator.SetBool("isActive", true);
            lightSource.SetActive(true);
            objectData.AddTag("active");
            isActive = true;
        }
    }
}
