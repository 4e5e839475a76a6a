/*
 * Lets UI events point the first SceneLoader found at a scene, or load a scene straight away
 * without showing progress.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.SceneManagement;

public class SceneReference : MonoBehaviour
{
    public AssetReference sceneRef;
    public string directRef;

    public void SetScene()
    {
        FindObjectOfType<SceneLoader>().SetScene(sceneRef);
    }

    public void SetScene(string sceneName)
    {
        FindObjectOfType<SceneLoader>().SetScene(sceneName);
    }

    public void SetScene(AssetReference sceneRef)
    {
        FindObjectOfType<SceneLoader>().SetScene(sceneRef);
    }

    /// <summary>
    /// Loads the addressable scene directly, skipping the size check and download step that
    /// SceneLoader performs.
    /// </summary>
    public void LoadScene()
    {
        Addressables.LoadSceneAsync(sceneRef);
    }

    public void LoadSceneDirect()
    {
        SceneManager.LoadScene(directRef);
    }
}
