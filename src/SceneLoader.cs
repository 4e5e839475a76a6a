/*
 * Downloads an addressable scene's dependencies with progress shown on a slider and text, then
 * loads the scene; a plain build-scene load by name is offered too. The scene reference and name
 * are static, so SetScene on any loader, including calls from SceneReference, changes what every
 * loader loads. LoadScene starts the download-and-load coroutine. CancelLoad stops it and resets
 * the progress UI, and CancelAllLoads does that for every loader.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLoader : MonoBehaviour
{
    [SerializeField]
    private static AssetReference scene;
    [SerializeField]
    private static string sceneName;

    [SerializeField]
    Slider progressSlider;
    [SerializeField]
    TMP_Text progressText;
    [SerializeField]
    TMP_Text labelText;

    public void SetScene(AssetReference sceneRef)
    {
        scene = sceneRef;
    }

    public void SetScene(string scene)
    {
        sceneName = scene;
    }

    public void LoadScene()
    {
        StartCoroutine(OnLoadContent());
    }

    /// <summary>
    /// Needs sceneName set first; SceneManager resolves the name against the scenes in the build
    /// settings.
    /// </summary>
    public void LoadSceneDirect()
    {
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// Follows the same sequence as Initialization: check the size, download if needed, then load.
    /// Progress is shown only in progressText, and a failure is only logged.
    /// </summary>
    IEnumerator OnLoadContent()
    {
        if (labelText != null)
            labelText.gameObject.SetActive(false);

        var downloadSizeHandle = Addressables.GetDownloadSizeAsync(scene);
        yield return downloadSizeHandle;

        var downloadSizeBytes = downloadSizeHandle.Result;
        Addressables.Release(downloadSizeHandle);
        if (downloadSizeBytes == 0)
        {
            Debug.Log("Content already downloaded");
        }
        else
        {
            var totalMb = downloadSizeBytes / 1024 / 1024;

            // Auto-release is off so the handle stays readable after completion; it is released by
            // hand on failure and after the loop.
            var downloadDependenciesHandle = Addressables.DownloadDependenciesAsync(scene, false);

            while (!downloadDependenciesHandle.IsDone)
            {
                yield return null;
                var status = downloadDependenciesHandle.Status;

                if (status == AsyncOperationStatus.Failed)
                {
                    Debug.LogError($"Failed download {scene} dependencies");
                    Addressables.Release(downloadDependenciesHandle);
                    yield break;
                }

                var downloadedMb = downloadDependenciesHandle.PercentComplete * downloadSizeBytes / 1024f / 1024f;

                if (progressSlider != null)
                    progressSlider.value = downloadDependenciesHandle.PercentComplete;
                if (progressText != null)
                    progressText.text = $"{downloadDependenciesHandle.PercentComplete * 100:0}% ({downloadedMb:0}/{totalMb:0} MB)";
            }
            Addressables.Release(downloadDependenciesHandle);

            if (progressText != null)
                progressText.text = "Download Complete";
        }

        var downloadScene = Addressables.LoadSceneAsync(scene);
        yield return downloadScene;
    }

    /// <summary>
    /// StopAllCoroutines ends only this loader's coroutine, and the label hidden when loading began
    /// is shown again.
    /// </summary>
    public void CancelLoad()
    {
        if (progressSlider != null)
            progressSlider.value = 0;
        if (progressText != null)
            progressText.text = "";
        if (labelText != null)
            labelText.gameObject.SetActive(true);
        StopAllCoroutines();
    }

    public void CancelAllLoads()
    {
        foreach (var sceneLoader in FindObjectsOfType<SceneLoader>())
        {
            sceneLoader.CancelLoad();
        }
    }
}
