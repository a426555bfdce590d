using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Component that keeps track of all the data of each object in the world that is out of scene.
/// </summary>
public class WorldData : MonoBehaviour
{
    /// <summary>
    /// Persistent singleton that keeps per-object data alive while the object's scene is unloaded.
    /// </summary>
    public static WorldData Instance;

    void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    private IDictionary<string, UniqueIDData> objectDataDict = new Dictionary<string, UniqueIDData>();
    /// <summary>
    /// Never returns null for a non-null guid: an unknown id creates and stores empty data. A null
    /// guid throws ArgumentNullException, and an empty GUID is a valid key shared by every object
    /// that has one.
    /// </summary>
    public UniqueIDData GetObjectData(string guid)
    {
        //Get data for a specific object with ID
        UniqueIDData result;
        bool success = objectDataDict.TryGetValue(guid, out result);
        if (success)
            return result;
        else // no data on id
        {
            UniqueIDData newData = new UniqueIDData();
            objectDataDict.Add(guid, newData);
            return newData;
        }
    }

    /// <summary>
    /// Returns null when the component is missing, so callers must check for null.
    /// </summary>
    public UniqueIDData GetObjectData(UniqueID objectID)
    {
        //Get object data with a unique id component
        if (objectID == null)
            return null;
        return GetObjectData(objectID.GUID);
    }

    public UniqueIDData GetObjectData(Component component)
    {
        //Get object data directly with a component with a uniqueid
        if (component == null)
            return null;
        // Returns null if the object has no UniqueID component, through the overload above.
        return GetObjectData(component.GetComponent<UniqueID>());
    }

    public UniqueIDData GetObjectData(GameObject gameObject)
    {
        //Get object data directly with a gameobject with a uniqueid
        if (gameObject == null)
            return null;
        return GetObjectData(gameObject.GetComponent<UniqueID>());
    }

    /// <summary>
    /// Drops all world state, so every object reads as fresh afterwards.
    /// </summary>
    public void Clear()
    {
        objectDataDict.Clear();
    }
}
