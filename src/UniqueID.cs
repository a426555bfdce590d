using System;
using UnityEngine;

/// <summary>
/// Component that gives its game object a unique ID, to be used to identify and reference independently.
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
    /// Used when adding component or first created, and when the object is a copy of another
    /// </summary>
    private void OnValidate()
    {
        // GUID empty, not set, or copied from another object?
        if (string.IsNullOrEmpty(objectGUID) || Array.Exists(FindObjectsOfType<UniqueID>(), other => other != this && other.objectGUID == objectGUID)) { 
            objectGUID = System.Guid.NewGuid().ToString();
            Debug.Log("New Object GUID created for GameObject " + gameObject.name);
        }
    }
}
