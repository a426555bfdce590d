using UnityEngine;

[RequireComponent(typeof(UniqueID))]
public class WorldItem : MonoBehaviour
{
    private UniqueIDData objectData;   
    public ItemObject itemData;
    

    private void Awake() {
        objectData = WorldData.Instance.GetObjectData(this);
    }

    /// <summary>
    /// Removes an item already picked up on an earlier visit.
    /// </summary>
    private void Start() {
        if(objectData.ContainsTag("dead")){
          Destroy(this.gameObject);
            
        }
    }

    public void AddTag(string value){
        objectData.AddTag(value);
    }
    
    public void PickUp(){
       
        // Always adds exactly one, matching the panel overload that shows 1.
        PlayerData.Instance.consumeableInventory.AddItem(itemData, 1, "shroom");
        WorldUI.Instance.ShowAddedItems(itemData);
        //storing 'dead' value in the UniqueIDData which is then saved in the world, when player picked the items so that they dont respawn
        objectData.AddTag("dead");
        Destroy(this.gameObject);
    }
    
}
