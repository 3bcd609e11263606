using UnityEngine;

/// <summary>
/// Pauses the game while its popup is open, and resumes it on closing unless needToResume is cleared.
/// </summary>
public class PopupController : MonoBehaviour
{
    public bool needToResume = true;

    void Awake()
    {
        if (GameManager.instance != null)
            GameManager.instance.paused = true;
    }

    public void Close()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.3f));
        Destroy(gameObject, 0.3f);
        Resume();
    }

    public void CloseImediate()
    {
        Destroy(gameObject);
        Resume();
    }

    public void Replay()
    {
        CloseImediate();
        GameManager.instance.StartGame(true);
    }

    void Resume()
    {
        if (needToResume && GameManager.instance != null)
            GameManager.instance.paused = false;
    }
}
