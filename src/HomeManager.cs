/*
 * Home-screen singleton, set by each Awake, that exposes the avatar panel and reshows the main
 * canvas.
 */
using UnityEngine;

public class HomeManager : MonoBehaviour
{
    public static HomeManager instance;

    public ScrollAvatarManager scrollAvatarManager;
    public GameObject mainCanvas;

    void Awake()
    {
        instance = this;
    }

    public void ShowMainCanvas()
    {
        mainCanvas.SetActive(true);
    }
}
