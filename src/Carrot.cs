/*
 * Handles one plant on a garden cell. Init stores its grid position and config, starts the growth
 * and health systems, and may trigger an instant grow. Clicks and autoclick ticks both go through
 * HandleClick, which waters a growing plant or damages a ready one; a Dying plant ignores input.
 * Init must run after Awake, because Awake creates the systems that Init uses.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Carrot : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public Vector2Int gridPos;

    private PlantGrowthSystem _growth;
    private PlantHealthSystem _health;
    public CarrotVisual Visual;
    public GrowEntity entity;
    public PlantState State = PlantState.Created;

    private bool isCursorUnderThere;

    void Awake()
    {
        Visual = GetComponent<CarrotVisual>();
        _growth = new PlantGrowthSystem();
        _health = new PlantHealthSystem();
    }

    public void Init(GrowEntity entity, Vector2Int gridPos)
    {
        this.gridPos = gridPos;
        this.entity = entity;
        Debug.Log(gridPos);

        Visual.Init(entity.spritesStage[0]);
        _growth.Initialize(this, entity, false);
        _health.Initialize(this, this.entity);

        _growth.TryInstaGrow().Forget();

        G.Ticker.AutoclickTicker += AutoclickMethod;

    }

    /// <summary>
    /// Autoclick only hits the plant that is under the cursor. It is passed as a non-real click,
    /// which halves the cascade zap chance.
    /// </summary>
    private void AutoclickMethod()
    {
        if (isCursorUnderThere == false) return;
        HandleClick(false);
    }

    private void HandleClick(bool realClick)
    {
        if (State == PlantState.Growing)
        {
            // One click adds ClickAccelerator × ticksInSecond progress, the same as that many base
            // ticks of growth.
            _growth.ApplyGrow(G.Stats.ClickAccelerator * G.Ticker.ticksInSecond);
            return;
        }
        if (State == PlantState.Ready)
        {
            if (G.GameState.artefactsData.plusJuicePerClick != 0)
                G.GameState.AddResource(ResourceType.Juice, G.GameState.artefactsData.plusJuicePerClick);

            G.Main.Garden.TryRandomJumpClick(this.gridPos, !realClick);
            Damage();
        }
    }

    public void Damage()
    {
        _health.ApplyDamage(G.Stats.ClickDamage, SomeEx.RollFloatToCheck(G.Stats.ClickCritChance));
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        HandleClick(true);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isCursorUnderThere = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isCursorUnderThere = false;
    }

    /// <summary>
    /// Unsubscribes from the ticker and frees the grid cell so the garden can replant it.
    /// </summary>
    public void OnDestroy()
    {
        _growth.Dispose();
        _health.Dispose();
        G.Ticker.AutoclickTicker -= AutoclickMethod;
        G.Main.Garden.OnPlantDestroyed(gridPos);
    }
}
