/*
 * Scene entry point. Awake finds the camera, Garden and Plinko and registers this object as
 * G.Main. Start sets the cursor, game state and garden music. The GoTo methods move the camera to
 * fixed world positions over one second, and GetTileCost prices the next garden cell.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

public class GameMain : MonoBehaviour
{
    public GameObject languagePanel;
    
    readonly Vector3 MAIN_GAME_POS = new Vector3(0.00f, 0f, 0f);
    readonly Vector3 UPGRADE_TREE_POS = new Vector3(17.1f, 0f, 0f);
    readonly Vector3 CAVE_POS = new Vector3(-16.18f, -8.05f, 0f);
    readonly Vector3 PLINKO_POS = new Vector3(-16.18f, 0f, 0f);
    
    [HideInInspector]
    public GenericCamera Camera;
    [HideInInspector]
    public Garden Garden;

    public Canvas WorldCanvas;
    [HideInInspector] 
    public Plinko Plinko;

    void Awake()
    {
        Camera = FindFirstObjectByType<GenericCamera>();
        Garden = GetComponent<Garden>();
        Plinko = FindFirstObjectByType<Plinko>();

        G.Main = this;
    }
    
    public void Start()
    {
        G.CursorManager.SetBaseCursor();
        G.GameState.RealGameState = RealGameState.inGarden;
        G.AudioManager.PlayMusic(R.Audio.MainGarden);
        // Stops here when the config disables the panel or firstStart is already true; otherwise
        // the language panel opens and an unforced save runs.
        if(!CMS.GetConfig<ConfigMain>().showLocOnStart || G.GameState.timeState.firstStart) return;
        languagePanel.SetActive(true);
        G.GameDataService.Save(false);
    }

    public void GoToGarden()
    {
        Camera.MoveToGamePos(MAIN_GAME_POS, 1f);
        AudioExtensions.PlayAsMusic(R.Audio.MainGarden);
    }

    public void GoToUpgrades()
    {
        Camera.MoveToGamePos(UPGRADE_TREE_POS, 1f);
        AudioExtensions.PlayAsMusic(R.Audio.MusicUpgrade);
    }

    public void GoToCave()
    {
        Camera.MoveToGamePos(CAVE_POS, 1f);
        AudioExtensions.PlayAsMusic(R.Audio.MusicCaveStart);
    }

    public void GoToPlinko()
    {
        Camera.MoveToGamePos(PLINKO_POS, 1f);
    }

    /// <summary>
    /// Cost grows by half with each bought cell and is truncated: 0 cells cost 12, and 3 cells cost
    /// 12 × 3.375 = 40.5, giving 40.
    /// </summary>
    public Cost GetTileCost()
    {
        return new Cost() {
            juiceCost = (int)(12 * Mathf.Pow(1.50f, G.GameState.resState.gardenBuyedCells.Count))
        };
    }

    /// <summary>
    /// Once this is set and saved, later Start calls skip the language panel.
    /// </summary>
    public void RegisterFirstStart()
    {
        G.GameState.timeState.firstStart = true;
    }
}
