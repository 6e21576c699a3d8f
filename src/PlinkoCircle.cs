/*
 * On each 2D collision, a peg shake-animates its first child's scale and plays a bounce sound.
 * When SomeEx.RollFloatToCheck(0.2f) passes, it also spawns a blob tinted with the ball's color.
 */
using DG.Tweening;
using UnityEngine;

public class PlinkoCircle : MonoBehaviour
{
    private Tween _shakeTween;
    private void OnCollisionEnter2D(Collision2D collision)
    {
        ShakeSprite();
        if (SomeEx.RollFloatToCheck(0.2f))
            CreateBlob(collision);
    }

    private void ShakeSprite()
    {
        // Completing the previous shake first returns the scale to its end value before the new
        // shake starts.
        _shakeTween?.Kill(true);
        _shakeTween = transform.GetChild(0).transform.DOShakeScale(0.15f, new Vector3(1,1,0) * 0.4f, 10, 90, true).SetEase(Ease.InOutBack);
        R.Audio.PlinkoBounce.PlayAsSoundRandomPitch(0.15f);
    }

    private void CreateBlob(Collision2D coll)
    {
        // The blob lands three quarters of the way from the contact point to the ball's center. A
        // contact at (0,0) with the ball at (4,0) gives (3,0).
        var pos = (Vector3)coll.contacts[0].point + coll.gameObject.transform.position * 3;
        var blob = BlobManager.instance.CreateBlob(pos / 4);
        blob.GetComponent<SpriteRenderer>().color = coll.gameObject.GetComponent<PlinkoBall>().data.AsEntity().Get<TagPlinkoBall>().blobColor;
    }
}
