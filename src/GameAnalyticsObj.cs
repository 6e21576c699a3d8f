/*
 * Wraps the GameAnalytics SDK. Init attaches the SDK components to this object and initialises it,
 * and the Push methods then send design events under fixed prefixes. Funnel events are
 * deduplicated through funnelStrings, so each step is sent once until SetDefaults clears the list.
 */
using System.Collections.Generic;
using GameAnalyticsSDK;
using GameAnalyticsSDK.Events;
using UnityEngine;

public class GameAnalyticsObj : MonoBehaviour, IService
{
    public int allTimePrestige;

    public List<string> funnelStrings = new List<string>();
    
    public void Init()
    {
        
        gameObject.AddComponent<GameAnalytics>();
        gameObject.AddComponent<GA_SpecialEvents>();
        
        GameAnalytics.Initialize();
        
        SetDefaults();
    }

    public void PushFunnelEvent(string s)
    {
        // A repeated step is dropped, so only its first occurrence is reported, with the in-game
        // time at that moment.
        if (funnelStrings.Contains(s))
        {
            return;
        }
        
        funnelStrings.Add(s);
        GameAnalytics.NewDesignEvent("Funnel:"+s, G.GameState.timeState.GetTimeInGame());
    }

    public void PushIdeaEvent(string n, bool withTime = false)
    {
        if (withTime)
        {
            GameAnalytics.NewDesignEvent("MyIdeas:" + n, G.GameState.timeState.GetTimeInGame());
            return;
        }
        GameAnalytics.NewDesignEvent("MyIdeas:" + n);
    }
    public void PushIdeaEventWithValue(string n, float value)
    {
        GameAnalytics.NewDesignEvent("MyIdeas:"+n, value);
    }

    public void PushEndEvents()
    {
        // This guard keeps the prestige total from being sent twice, because the funnel call below
        // records this entry.
        if (funnelStrings.Contains("GotEnding"))
        {
            return;
        }
        G.GAO.PushFunnelEvent("GotEnding");
        G.GAO.PushIdeaEventWithValue("EndResults:TotalPrestigeCount", allTimePrestige);
    }

    public void SetDefaults()
    {
        allTimePrestige = 0;
        funnelStrings = new List<string>();
    }
    
    
}
