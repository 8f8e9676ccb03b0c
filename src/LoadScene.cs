using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Loads scenes behind the loading overlay (child 0), which is shown until the scene has loaded. Its
/// animator and sprite, freed each time it hides (LoadSceneUnloadResources), come back from Resources.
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
        overlay.GetComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("LoadingScreen/LoadingScreen");
        overlay.GetComponent<Image>().sprite = Resources.Load<Sprite>("LoadingScreen/LoadingScreen");
        overlay.SetActive(true);
        SceneManager.LoadSceneAsync(sceneName).completed += operation =>
        {
            // A scene left from the pause menu would otherwise start with time stopped.
            Time.timeScale = 1;
            overlay.SetActive(false);
        };
    }
}
