/*
 * A helper whose SetBaseCursor puts the configured justPoint texture as the cursor, with its
 * hotspot at the texture's top-left corner.
 */
using UnityEngine;

public class CursorManager : MonoBehaviour, IService
{
    public void Init()
    {
    }

    public void SetBaseCursor()
    {
        Cursor.SetCursor(CMS.GetConfig<ConfigCursorSprites>().justPoint, Vector2.zero, CursorMode.Auto);
    }
}
