/*
 * Gets the addressable scene in `scene` ready to play. It asks Addressables how many bytes of the
 * scene's dependencies still need fetching, shows download progress on the slider and text, then
 * loads the scene. Start is the coroutine Unity runs: it lets LoadSceneAsync fetch the
 * dependencies itself and reads progress from the load handle's download status. xStart takes the
 * same path, but first initializes Addressables and downloads the dependencies in a separate step
 * before loading. Both coroutines read what they need from each size or download handle before
 * releasing it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;

public class Initialization : MonoBehaviour
{
    /// <summary>
    /// Both coroutines size, download and load this addressable scene, so it must be assigned.
    /// </summary>
    public AssetReference scene;

    public Slider progressSlider;
    public TMP_Text feedback;

    /// <summary>
    /// Shown while work runs and hidden at the end or on failure. Start uses it without a null
    /// check, so there it must be assigned.
    /// </summary>
    public Image spinner;

    IEnumerator xStart()
    {
        if (spinner != null)
            spinner.gameObject.SetActive(true);
        feedback.text = "Initializing";
        yield return new WaitForSeconds(1);
        // The size query waits until initialization finishes, so the content catalog is loaded
        // before `scene` is resolved.
        var handle = Addressables.InitializeAsync();
        yield return handle;
        feedback.text = "Initialized";

        var downloadSizeHandle = Addressables.GetDownloadSizeAsync(scene);
        yield return downloadSizeHandle;

        // This status text stays only briefly, because the branch below replaces it on either
        // path.
        switch (downloadSizeHandle.Status)
        {
            case AsyncOperationStatus.None:
                feedback.text = "DownloadSize None";
                break;
            case AsyncOperationStatus.Succeeded:
                feedback.text = "DownloadSize Succeeded";
                break;
            case AsyncOperationStatus.Failed:
                feedback.text = "DownloadSize Failed";
                break;
        }

        // The byte count is read before Release, because a released handle is no longer valid to
        // read.
        var downloadSizeBytes = downloadSizeHandle.Result;
        Addressables.Release(downloadSizeHandle);

        // Zero bytes means every dependency is already cached, so the download step is skipped and
        // the scene is loaded directly.
        if (downloadSizeBytes == 0)
        {
            Debug.Log("Content already downloaded");
            if (feedback != null)
                feedback.text = "Content already downloaded";
        }
        else
        {
            feedback.text = "Downloading Content";
            // Integer division truncates at each step: 5,000,000 bytes becomes 4882 and then 4.
            var totalMb = downloadSizeBytes / 1024 / 1024;


            // Passing false for auto-release keeps the handle valid after completion, so Status
            // and PercentComplete can still be read. For the same reason, both exits below release
            // it by hand.
            var downloadDependenciesHandle = Addressables.DownloadDependenciesAsync(scene, false);

            // The yield comes first, so status and progress are read only after the operation has
            // had a frame to advance.
            while (!downloadDependenciesHandle.IsDone)
            {
                yield return null;
                var status = downloadDependenciesHandle.Status;

                // On failure the handle is released and the coroutine ends without loading the
                // scene, leaving the error message on screen.
                if (status == AsyncOperationStatus.Failed)
                {
                    var message = $"Failed download {scene} dependencies";
                    Debug.LogError(message);
                    if (feedback != null)
                        feedback.text = message;
                    if (spinner != null)
                        spinner.gameObject.SetActive(false);
                    Addressables.Release(downloadDependenciesHandle);
                    yield break;
                }

                // Megabytes received: with PercentComplete 0.5 and 20,971,520 bytes it is 10, shown
                // as "50% (10/20 MB)".
                var downloadedMb = downloadDependenciesHandle.PercentComplete * downloadSizeBytes / 1024f / 1024f;

                if (progressSlider != null)
                    progressSlider.value = downloadDependenciesHandle.PercentComplete;
                if (feedback != null)
                    feedback.text = $"{downloadDependenciesHandle.PercentComplete * 100:0}% ({downloadedMb:0}/{totalMb:0} MB)";

                Debug.Log($"{downloadDependenciesHandle.PercentComplete * 100:0}% ({downloadedMb:0}/{totalMb:0} MB)");
            }
            Addressables.Release(downloadDependenciesHandle);

            Debug.Log("Download complete");
            if(feedback != null)
                feedback.text = "Download Complete";
        }
        if (spinner != null)
            spinner.gameObject.SetActive(false);

        Debug.Log("Opening Scene");
        if (feedback != null)
            feedback.text = "Loading . . .";
        // Loading starts only after the download loop has finished or been skipped.
        var downloadScene = Addressables.LoadSceneAsync(scene);
        yield return downloadScene;
    }

    /// <summary>
    /// Waits one second after start-up, then checks whether the scene still needs content.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);

        spinner.gameObject.SetActive(true);
        feedback.text = "Checking for updates";
        Debug.Log(feedback.text);

        var downloadSizeHandle = Addressables.GetDownloadSizeAsync(scene);
        yield return downloadSizeHandle;

        var downloadSizeBytes = downloadSizeHandle.Result;
        Addressables.Release(downloadSizeHandle);
        var noUpdates = downloadSizeBytes == 0;

        // The load starts at once in both branches and fetches any missing dependencies itself, so
        // the loop below only reports on it.
        var downloadScene = Addressables.LoadSceneAsync(scene);

        if (noUpdates)
        {
            feedback.text = "Content already downloaded";
            Debug.Log(feedback.text);
        }
        else
        {
            feedback.text = "Starting update";
            Debug.Log(feedback.text);
            var totalMb = downloadSizeBytes / 1024 / 1024;

            // Example: with totalMb 20 and a download Percent of 0.25, the text reads "25% 5/20
            // MB".
            while (!downloadScene.IsDone)
            {
                yield return null;
                var status = downloadScene.Status;

                if (status == AsyncOperationStatus.Failed)
                {
                    feedback.text = $"Failed download {scene}";
                    Debug.Log(feedback.text);

                    spinner.gameObject.SetActive(false);
                    yield break;
                }

                // GetDownloadStatus covers only the download part of the load, so the slider
                // tracks bytes fetched rather than scene activation.
                var downloadStatus = downloadScene.GetDownloadStatus();

                var progressPercent = downloadStatus.Percent;

                progressSlider.value = progressPercent;

                feedback.text = $"{progressPercent * 100:0}% {(totalMb * progressPercent):0}/{totalMb:0} MB";
                Debug.Log(feedback.text);
            }

            feedback.text = "Update complete";
            Debug.Log(feedback.text);
            spinner.gameObject.SetActive(false);
        }

        // Runs on both paths; when nothing needed downloading, this is the only wait on the load.
        yield return downloadScene;
    }
}
