using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes behind the loading overlay (child 0), which is shown until the scene has loaded.
/// Kept across scene loads.
/// </summary>
public class LoadScene : MonoBehaviour
{
    public static LoadScene instance;

    void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void Load(string sceneName)
    {
        GameObject overlay = transform.GetChild(0).gameObject;
        overlay.SetActive(true);
        SceneManager.LoadSceneAsync(sceneName).completed += operation =>
        {
            // A scene left from the pause menu would otherwise start with time stopped.
            Time.timeScale = 1;
            overlay.SetActive(false);
        };
    }
}
