/*
 * Drives the look of one upgrade slot: its icon, background colour, a highlight shown when the
 * next level is affordable, a connecting line and scale animations. Initialize links it to its
 * slot and entity before Update, OpenMe or UpdateVisual use them. Scale animations share myTween.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeSlotVisual : MonoBehaviour
{
    private UpgradeSlot _slot;
    private UpgradeSlotEntity _config;
    
    private Image _background;
    private Image _icon;
    
    private Image _backFire;
    
    private Tween myTween;

    /// <summary>
    /// Expects an Image on this object and one on its first child. The icon shows the question
    /// sprite until OpenMe swaps in the entity icon.
    /// </summary>
    void Awake()
    {
        _background = GetComponent<Image>();
        _icon = transform.GetChild(0).GetComponent<Image>();
        _icon.sprite = CMS.GetConfig<ConfigUpgradeSlot>().QuestionSprite;
    }
    
    public void Initialize(UpgradeSlot slot, UpgradeSlotEntity entity)
    {
        _slot = slot;
        _config = entity;
        // The highlight image is the first child of the slot's transform, not of this object.
        _backFire = _slot.transform.GetChild(0).GetComponent<Image>();
    }

    /// <summary>
    /// Checked every frame: the highlight shows only for a revealed slot that is not maxed and
    /// whose cost at its current level is payable.
    /// </summary>
    public void Update()
    {
        if (_slot != null && _slot.State.IsRevealed && !_slot.State.isMaxed &&
            _slot.config.GetRealCost(_slot.State.CurrentLevel).PayableCost())
        {
            _backFire.gameObject.SetActive(true);
        }
        else
        {
            _backFire.gameObject.SetActive(false);
        }
    }
    
    public async UniTask OpenMe()
    {
        _icon.sprite = _config.icon;
        await PunchSize(0.5f);
    }

    /// <summary>
    /// The old tween is completed before scale is set to zero; completing it afterwards would snap
    /// scale to its end value.
    /// </summary>
    public async UniTask AppearAnim()
    {
        myTween.Kill(true);
        transform.localScale = Vector3.zero;
        
        await transform.DOSScaleSaveBounce(Vector3.one, 0.1f);
    }
    
    /// <summary>
    /// Level 0 leaves the background colour unchanged.
    /// </summary>
    public void UpdateVisual()
    {
        if (_slot.State.CurrentLevel != 0)
        {
            if (!_slot.State.isMaxed)
                _background.color = CMS.GetConfig<ConfigUpgradeSlot>().SimpleBetweenColor;
            else
                _background.color = CMS.GetConfig<ConfigUpgradeSlot>().SimpleCompleteColor;
        }
    }

    /// <summary>
    /// Reparents the line to this object's parent, keeping its world position, and moves it last
    /// among its siblings. Both ends start at this slot's world origin, then the second end tweens
    /// to the target over 0.25 seconds.
    /// </summary>
    public async UniTask SetupLR(Transform target)
    {
        var lineObject = Instantiate(CMS.GetConfig<ConfigPrefabsHolder>().lineRenderer, transform.position, Quaternion.identity);
        lineObject.transform.SetParent(transform.parent, true);
        lineObject.transform.SetAsLastSibling();

        LineRenderer line = lineObject.GetComponent<LineRenderer>();
        line.transform.position = Vector3.zero;
        
        Vector3 mainPos = this.transform.TransformPoint(Vector3.zero);
        Vector3 endPos = target.TransformPoint(Vector3.zero);
        
        line.SetPosition(0, mainPos);
        line.SetPosition(1, mainPos);

        await DOTween.To(() => line.GetPosition(1), x => line.SetPosition(1, x), endPos, .25f).AsyncWaitForCompletion().AsUniTask();
    }

    public async UniTask PunchSize(float power = -0.3f)
    {
        // The old tween is completed before a new punch starts, so rapid clicks do not stack scale
        // offsets.
        myTween.Kill(true);
        myTween = transform.DOPunchScale(Vector3.one * power, 0.2f, 10);
        await myTween.AsyncWaitForCompletion().AsUniTask();
    }
    
    /// <summary>
    /// Grows to 1.3 times in 0.2 seconds; SizeOut returns to 1 the same way.
    /// </summary>
    public async UniTask SizeOn()
    {
        myTween = transform.DOScale(Vector3.one * 1.3f, 0.2f).SetEase(Ease.OutBack);
        await myTween.AsyncWaitForCompletion().AsUniTask();
    }
    
    public async UniTask SizeOut()
    {
        myTween = transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
        await myTween.AsyncWaitForCompletion().AsUniTask();
    }
}
