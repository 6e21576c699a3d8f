/*
 * An empty component whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class Blob : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
