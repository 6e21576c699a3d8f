using System.Reflection;
using UnityEngine;

/// <summary>
/// Resources the code names directly. The sound art is missing, so each clip is a blank one named
/// after its field.
/// </summary>
public static class R
{
    public static class Audio
    {
        public static AudioClip MainGarden, MusicUpgrade, MusicCaveStart;
        public static AudioClip PlantGetted, watering, PlantPunch, Upper01, PlinkoBounce, PlinkoComplete, Eating;
        public static AudioClip MouseInButton, part, PanelIn, CritDamage, InstaGrowSound, z_uk_toka_tok, CascadePlant;
    }

    public static void InitAll()
    {
        foreach (var field in typeof(Audio).GetFields(BindingFlags.Public | BindingFlags.Static))
            field.SetValue(null, AudioClip.Create(field.Name, 1, 1, 44100, false));
    }
}
