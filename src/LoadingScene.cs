using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Script of the Loading scene: loads SceneToLoad in the background.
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
}
