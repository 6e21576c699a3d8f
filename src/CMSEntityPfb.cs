using UnityEngine;

/// <summary>
/// Names the CMS entity that a prefab stands for.
/// </summary>
public class CMSEntityPfb : MonoBehaviour
{
    public string id;

    public CMSEntity AsEntity()
    {
        return CMS.Get<CMSEntity>(id);
    }
}
