/*
 * ScriptableObject type with no fields and two empty methods.
 */
using UnityEngine;

public class PlayCount : ScriptableObject
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
