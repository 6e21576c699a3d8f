using DG.Tweening;
using UnityEngine;

/// <summary>
/// Sits on the main camera and pans it between the areas, keeping its own z.
/// </summary>
public class GenericCamera : MonoBehaviour
{
    public Camera Camera;
    private Tween _move;

    void Awake()
    {
        Camera = GetComponent<Camera>();
    }

    public void MoveToGamePos(Vector3 pos, float time)
    {
        _move.Kill();
        pos.z = transform.position.z;
        _move = DOTween.To(() => transform.position, x => transform.position = x, pos, time);
    }
}
