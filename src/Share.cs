using Platform;
using UnityEngine;

/// <summary>
/// Hands a message to the native share sheet.
/// </summary>
public class Share : MonoBehaviour
{
    public static Share instance;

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

    public void ShareButton(string message)
    {
        ShareSheet.Share(message);
    }
}
