/*
 * Raises an Image's alpha from 0 toward 1 over fadeTime seconds, one step a frame, then loads the
 * scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneFader : MonoBehaviour
{
    public Image image;
    public float fadeTime = 1f;

    /// <summary>
    /// Fades the screen out, then loads the scene.
    /// </summary>
    public void FadeTo(string scene)
    {
        StartCoroutine(FadeOut(scene));
    }

    IEnumerator FadeOut(string scene)
    {
        for (float t = 0; t < fadeTime; t += Time.deltaTime)
        {
            Color color = image.color;
            // With fadeTime 1 at 60 frames a second, alpha climbs by about 0.017 a frame until t
            // reaches fadeTime.
            color.a = t / fadeTime;
            image.color = color;
            yield return null;
        }
        SceneManager.LoadScene(scene);
    }
}
