/*
 * Fills a loading bar over loadingTime seconds, then either starts the first level when tutorial 1
 * is on or removes itself and shows the home screen's main canvas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingScript : MonoBehaviour
{
    public float loadingTime;
    public Image loadingBar;
    public Text percent;

    // Use this for initialization
    void Start()
    {
        loadingBar.fillAmount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (loadingBar.fillAmount <= 1)
            loadingBar.fillAmount += 1 / loadingTime * Time.deltaTime;
        percent.text = (loadingBar.fillAmount * 100).ToString("f0");
        // Image clamps fillAmount to 1, so the bar reaches exactly 1; disabling or destroying the
        // component keeps this branch from running again next frame.
        if (loadingBar.fillAmount == 1 )
        {
            if (Configuration.TutorialIsOn(1))
            {
                GameObject.Find("SceneFader").GetComponent<SceneFader>().FadeTo("Level1");
                AnalysticHelper.Level(1, GameAction.Play, 0);
                enabled = false;
            }
            else { 
                Destroy(gameObject);
                HomeManager.instance.ShowMainCanvas();
            }
        }
    }

    /// <summary>
    /// Coroutine that loads a scene by build index, logging its progress each frame until done.
    /// </summary>
    IEnumerator LoadScene(int index)
    {
        AsyncOperation loadingScene = SceneManager.LoadSceneAsync(index);

        while (!loadingScene.isDone)
        {
            Debug.Log(loadingScene.progress);
            yield return null;
        }
    }
}
