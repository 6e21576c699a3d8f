/*
 * A hole labelled "x" plus its multiplier. When an object tagged PlinkoObj enters its trigger, it
 * waits 100 ms and then computes juice as the ball's juiceCount times the multiplier. For carrots,
 * cabbages and pumpkins, the multiplier is first scaled by a matching stat. The hole then shows
 * the gain as a popup, plays a sound, adds the juice, and destroys the object 200 ms later.
 */
using System;
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine;

public class PlinkoHole : MonoBehaviour
{
    private TMP_Text multiplierText;
    private int multiplier;

    private void Awake()
    {
        // The text is looked up in Awake, so UpdateMultiplier must not run earlier.
        multiplierText = GetComponentInChildren<TMP_Text>();
    }

    public void UpdateMultiplier(int value)
    {
        multiplier = value;
        UpdateUI();
    }

    private void UpdateUI()
    {
        multiplierText.text = "x" + multiplier;
    }
    
    private async UniTask RegisterPlantInHole(GameObject g)
    {
        await UniTask.Delay(100);
        
        // The object may have been destroyed or deactivated during the delay, so it is checked
        // again before it is read.
        if (g == null || !g.activeInHierarchy)
            return;

        var type = g.GetComponent<PlinkoBall>().data.AsEntity().Get<TagPlinkoBall>().resType;
        var mult = multiplier;

        switch (type)
        {
            case ResourceType.Carrot:
                    // The result is cut to a whole number, so a hole of x3 with a multiplier of
                    // 1.5 gives 4. Other resource types keep the hole's value.
                    mult = (int)(mult * G.Stats.CarrotMultiplier);
                break;
            case ResourceType.Cabbage:
                    mult = (int)(mult * G.Stats.CabbageMultiplier);
                break;
            case ResourceType.Pumpkin:
                    mult = (int)(mult * G.Stats.PumpkinMultiplier);
                break;
        }
        
        // The juice is truncated too: a juiceCount of 2.5 at x3 adds 7.
        var add = (int)(g.GetComponent<PlinkoBall>().data.AsEntity().Get<TagPlinkoBall>().juiceCount * mult);
        
        multiplierText.ShowTextPopup("+$"+add, Color.green).Forget();
        R.Audio.PlinkoComplete.PlayAsSoundRandomPitch(0.1f);
        G.GameState.AddResource(ResourceType.Juice, add);
        
        await UniTask.Delay(200);

        if (g == null || !g.activeInHierarchy)
            return;
        
        Destroy(g);
    }
    
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("PlinkoObj"))
        {
            RegisterPlantInHole(other.gameObject).Forget();
        }
    }
}
