using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes, fading a full-screen group of its own out before and in after when the config asks.
/// </summary>
public class SceneLoader : MonoBehaviour, IService
{
    private CanvasGroup _fade;

    public void Init()
    {
        gameObject.AddComponent<Canvas>();
        _fade = gameObject.AddComponent<CanvasGroup>();
        _fade.alpha = 0;
    }

    public void StartFirstScene()
    {
        SceneManager.LoadScene("Main");
    }

    public async UniTask Load(string scene, float delay)
    {
        bool fading = CMS.GetConfig<ConfigMain>().showFading;
        if (fading)
            await _fade.DOFade(1, delay).AsyncWaitForCompletion().AsUniTask();
        else
            await UniTask.Delay(TimeSpan.FromSeconds(delay));

        SceneManager.LoadScene(scene);

        if (fading)
            await _fade.DOFade(0, delay).AsyncWaitForCompletion().AsUniTask();
    }
}
