/*
 * Fades a UI overlay image's alpha over time: FadeIn takes it from opaque to clear and FadeOut
 * from clear to opaque. Starting either one stops any fade already running.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Fader : MonoBehaviour
{
    [SerializeField] private Image overlay;

    public void FadeIn(float seconds)
    {
        StopAllCoroutines();
        StartCoroutine(Fade(1f, 0f, seconds));
    }

    public void FadeOut(float seconds)
    {
        StopAllCoroutines();
        StartCoroutine(Fade(0f, 1f, seconds));
    }

    IEnumerator Fade(float from, float to, float seconds)
    {
        Color color = overlay.color;
        // With seconds at 0 or below, the loop never runs and the alpha jumps straight to the
        // target.
        for (float t = 0; t < seconds; t += Time.deltaTime)
        {
            color.a = Mathf.Lerp(from, to, t / seconds);
            overlay.color = color;
            yield return null;
        }
        color.a = to;
        overlay.color = color;
    }
}
