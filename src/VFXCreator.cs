/*
 * Extension methods that spawn a particle prefab from the prefab config at a GameObject's
 * position, play it, and play a matching sound. The spawned effects get no parent, so they stay in
 * the scene after the object is destroyed.
 */
using UnityEngine;

public static class VFXCreator
{
    public static void CreateCritHitEffect(this GameObject obj)
    {
        GameObject.Instantiate(CMS.GetConfig<ConfigPrefabsHolder>().critHitEffect, obj.transform.position, Quaternion.identity).GetComponent<ParticleSystem>().Play();
        R.Audio.CritDamage.PlayAsSoundRandomPitch(0.1f);
    }

    public static void CreateInstaGrowEffect(this GameObject obj)
    {
        GameObject.Instantiate(CMS.GetConfig<ConfigPrefabsHolder>().instaGrowEffect, obj.transform.position, Quaternion.identity).GetComponent<ParticleSystem>().Play();
        R.Audio.InstaGrowSound.PlayAsSoundRandomPitch(0.15f);
    }

    public static void CreateElectroZapEffect(this GameObject obj)
    {
        GameObject.Instantiate(CMS.GetConfig<ConfigPrefabsHolder>().electroZapEffect, obj.transform.position, Quaternion.identity).GetComponent<ParticleSystem>().Play();
        R.Audio.z_uk_toka_tok.PlayAsSoundRandomPitch(0.15f);
    }
    public static void CreateCascadeSpawnEffect(this GameObject obj, float pitch)
    {
        GameObject.Instantiate(CMS.GetConfig<ConfigPrefabsHolder>().cascadeSpawnEffect, obj.transform.position, Quaternion.identity).GetComponent<ParticleSystem>().Play();
        // The cascade spawn passes the caller's pitch argument through. The double spawn below
        // reuses the same sound with a fixed −0.6.
        R.Audio.CascadePlant.PlayAsSound(pitch);
    }

    public static void CreateDoubleSpawnEffect(this GameObject obj)
    {
        GameObject.Instantiate(CMS.GetConfig<ConfigPrefabsHolder>().doubleSpawnEffect, obj.transform.position, Quaternion.identity).GetComponent<ParticleSystem>().Play();
        R.Audio.CascadePlant.PlayAsSound(-0.6f);
    }


}
