using System;
using UnityEngine;

/// <summary>
/// Compoennt that gives its game object a unique ID, to be used to identify and reference independently.
/// </summary>
[DisallowMultipleComponent]
public class UniqueID : MonoBehaviour
{
    /// <summary>
    /// Serialized, so the GUID stays stable across sessions once it is assigned.
    /// </summary>
    [SerializeField] private string objectGUID = "";
    public string GUID
    {
        get
        {
            return objectGUID;
        }
    }

    /// <summary>
    /// Used when adding component or first created
    /// </summary>
    private void OnValidate()
    {
        // GUID empty or not set?
        if (string.IsNullOrEmpty(objectGUID)) { 
            objectGUID = System.Guid.NewGuid().ToString();
            Debug.Log("New Object GUID created for GameObject " + gameObject.name);
        }
    }
}
