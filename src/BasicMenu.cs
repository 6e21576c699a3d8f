/*
 * A service whose Init is empty; it holds no state.
 */
using UnityEngine;

public class BasicMenu : MonoBehaviour, IService
{
    public void Init()
    {
    }
}
