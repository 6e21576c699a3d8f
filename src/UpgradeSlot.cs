/*
 * Drives one node of an upgrade tree. A click pays a level-scaled cost, applies the upgrade effect
 * and raises the saved level, and reaching level 1 reveals the linked next slots and animates them
 * in. Saved data is looked up by entity id on every State read and created on first use, revealed
 * only for a root. Hovering a revealed slot shows a tooltip with the current value, the next value
 * and the cost; unrevealed slots ignore clicks and hover.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One slot of the upgrade tree. Its first child is the glow; its visual is a child too. Levels
/// and reveal are kept in resState.upgradeSlots under the entity id.
/// </summary>
public class UpgradeSlot : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public string entityId;
    public bool isRoot;
    public List<UpgradeSlot> nextSlots = new List<UpgradeSlot>();

    [HideInInspector] public UpgradeSlotEntity config;
    private UpgradeSlotVisual _visual;
    private GameObject _tooltip;

    /// <summary>
    /// Reads config.maxLevel when it creates the data, so Awake must have run first; the returned
    /// view writes straight through to the saved entry.
    /// </summary>
    public UpgradeSlotState State
    {
        get
        {
            var list = G.GameState.resState.upgradeSlots;
            var data = list.Find(s => s.slotId == entityId);
            if (data == null)
                list.Add(data = new UpgradeSlotSaveData { slotId = entityId, isRevealed = isRoot, maxLevel = config.maxLevel });
            return new UpgradeSlotState(data);
        }
    }

    void Awake()
    {
        config = CMS.Get<CMSEntity>(entityId).Get<UpgradeSlotEntity>();
        _visual = GetComponentInChildren<UpgradeSlotVisual>();
    }

    void Start()
    {
        _visual.Initialize(this, config);
        if (!State.IsRevealed)
        {
            // Hidden slots stay at zero scale until Reveal animates them in.
            _visual.transform.localScale = Vector3.zero;
            return;
        }
        _visual.OpenMe().Forget();
        _visual.UpdateVisual();
        // On load, slots already past level 0 redraw their links to the next slots, as a click
        // reaching level 1 does.
        if (State.CurrentLevel > 0)
            foreach (var next in nextSlots)
                _visual.SetupLR(next.transform).Forget();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        var state = State;
        if (!state.IsRevealed) return;
        // This is the cost of the next level: with a base of 10 juice and levelIncremental 1.5,
        // level 2 costs floor(10 × 2.25) = 22.
        var cost = config.GetRealCost(state.CurrentLevel);
        if (state.isMaxed || !cost.PayableCost())
        {
            _visual.PunchSize(-0.1f).Forget();
            return;
        }

        cost.PayCost();
        config.upgradeData.effect.InvokeEffect();
        // The effect runs and the level rises before the tooltip is rebuilt, so the tooltip shows
        // the new value and the next cost.
        state.CurrentLevel++;
        R.Audio.Upper01.PlayAsSound();
        _visual.UpdateVisual();
        _visual.PunchSize().Forget();
        UpdateTooltip();

        // Only the step to level 1 reveals children, so later levels do not reveal them or animate
        // them again.
        if (state.CurrentLevel == 1)
            foreach (var next in nextSlots)
                Reveal(next).Forget();
    }

    private async UniTaskVoid Reveal(UpgradeSlot next)
    {
        // The child is marked revealed in the save data before the animations run, so it accepts
        // clicks at once.
        next.State.IsRevealed = true;
        await _visual.SetupLR(next.transform);
        await next._visual.AppearAnim();
        await next._visual.OpenMe();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!State.IsRevealed) return;
        _visual.SizeOn().Forget();
        _tooltip = Instantiate(CMS.GetConfig<ConfigPrefabsHolder>().tooltipPanel, transform.position + Vector3.right * 2f, Quaternion.identity);
        _tooltip.transform.SetParent(transform.parent, true);
        UpdateTooltip();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!State.IsRevealed) return;
        _visual.SizeOut().Forget();
        Destroy(_tooltip);
    }

    private void UpdateTooltip()
    {
        if (_tooltip == null) return;
        var effect = config.upgradeData.effect;
        var state = State;
        _tooltip.GetComponent<TMP_Text>().text = state.isMaxed
            ? effect.GetCurrentValue() + " (max)"
            : $"{effect.GetCurrentValue()} -> {effect.GetResultValue()}\n{new LocString("Cost: ", "Цена: ")}{config.GetRealCost(state.CurrentLevel).juiceCost}";
    }
}

/// <summary>
/// A view on one slot's saved data.
/// </summary>
public class UpgradeSlotState
{
    private readonly UpgradeSlotSaveData _data;

    public UpgradeSlotState(UpgradeSlotSaveData data)
    {
        _data = data;
    }

    public bool IsRevealed { get => _data.isRevealed; set => _data.isRevealed = value; }
    public int CurrentLevel { get => _data.currentLevel; set => _data.currentLevel = value; }
    /// <summary>
    /// A slot whose maxLevel is 0 counts as maxed from the start.
    /// </summary>
    public bool isMaxed => _data.currentLevel >= _data.maxLevel;
}
