using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Script of the Loading scene: loads SceneToLoad in the background, and brings back the audio that
/// the splash paused once that scene is in.
/// </summary>
public class LoadingScene : MonoBehaviour
{
    public static string SceneToLoad;

    void Start()
    {
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(SceneToLoad);
        yield return async;
    }

    // The loaded scene replaces this one.
    void OnDestroy()
    {
        AudioListener.pause = false;
    }
}
