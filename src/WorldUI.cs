/*
 * Scene singleton for the item pop-up. Each ShowAddedItems call opens the panel, adds one row from
 * the prefab and pushes the hide time to showDuration after now. Update hides the panel and
 * destroys all rows once that time passes. Rows are tracked in objectList so that ClearItemDisplay
 * can remove them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Drops items that the player acquired, e.g. from a container, in form of a list
public class WorldUI : MonoBehaviour
{
    public static WorldUI Instance;
    public GameObject addedItemPanel;
    public GameObject addedItemPrefab;
    public float showDuration = 5f;
    /// <summary>
    /// For example, items added at 10 s and 12 s with the 5 s default hide together at 17 s.
    /// </summary>
    public float endTime;
    private List<GameObject> objectList = new List<GameObject>();


    private void Awake() {
        if(Instance == null){
            Instance = this;
        }else if(Instance != this){
            Destroy(gameObject);
        }
    }
    
    void Update()
    {
        if (addedItemPanel.activeSelf)
        {
            if(Time.time >= endTime){        
                ClearItemDisplay();
                addedItemPanel.SetActive(false);
            }
        }
    }

    public void ShowAddedItems(ItemObject itemObject, int amount){

        if(!addedItemPanel.activeSelf){
            addedItemPanel.SetActive(true);
        }

        GameObject item = Instantiate(addedItemPrefab);
        // Passing false keeps the prefab's local layout instead of its world position. The prefab
        // needs a name text, an image and an amount text as children 0 to 2.
        item.transform.SetParent(addedItemPanel.transform, false);
        item.transform.GetChild(0).GetComponent<Text>().text = itemObject.itemName;
        item.transform.GetChild(1).GetComponent<Image>().sprite = itemObject.sprite;
        item.transform.GetChild(2).GetComponent<Text>().text = amount.ToString();

        objectList.Add(item);
        endTime = Time.time + showDuration;
    }

    /// <summary>
    /// Single-item form, used by pickups, which always shows an amount of 1.
    /// </summary>
    public void ShowAddedItems(ItemObject itemObject){

        if(!addedItemPanel.activeSelf){
            addedItemPanel.SetActive(true);
        }

        GameObject item = Instantiate(addedItemPrefab);
        item.transform.SetParent(addedItemPanel.transform, false);
        item.transform.GetChild(0).GetComponent<Text>().text = itemObject.itemName;
        item.transform.GetChild(1).GetComponent<Image>().sprite = itemObject.sprite;
        item.transform.GetChild(2).GetComponent<Text>().text = "1";

        objectList.Add(item);
        endTime = Time.time + showDuration;
    }

    public void ClearItemDisplay(){

        foreach(GameObject item in objectList){
            Destroy(item);
        }
        objectList.Clear();
    }
}
