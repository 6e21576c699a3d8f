using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a queue of spawned paint blobs; instance is set in Start, so calls before that see null.
/// </summary>
public class BlobManager : MonoBehaviour
{
    private const int MAX_BLOB_COUNT = 100;
    public Queue<GameObject> blobQueue = new Queue<GameObject>();
    public static BlobManager instance;
    
    void Start()
    {
        instance = this;
    }

    public GameObject CreateBlob(Vector3 pos)
    {
        var go = Instantiate(CMS.GetConfig<ConfigPrefabsHolder>().blob, pos, Quaternion.identity);
        // Once the queue reaches MAX_BLOB_COUNT the oldest blob is dropped from the queue and
        // destroyed.
        blobQueue.Enqueue(go);
        if (blobQueue.Count >= MAX_BLOB_COUNT)
            Destroy(blobQueue.Dequeue());
        
        return go;
    }
    
}
