/*
 * Shows a Text message by fading its alpha in from zero, then hides the object after a delay;
 * Awake hides it at start and keeps its original color, of which only alpha changes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FadeText : MonoBehaviour
{
    private Text _text;

    public string Text
    {
        get { return _text.text; }
        set { _text.text = value; }
    }

    void Awake()
    {
        _text = GetComponent<Text>();
        _text.gameObject.SetActive(false);
        tmpColor = _text.color;
    }

    private Color tmpColor;

    public void Show()
    {
        gameObject.SetActive(true);
        StartCoroutine(ShowFade(10));
    }

    public void Show(float time)
    {
        gameObject.SetActive(true);
        StartCoroutine(ShowFade(time));
    }

    public void Hide()
    {
        gameObject.SetActive(false);        
    }

    IEnumerator ShowFade(float time)
    {
        StopAllCoroutines();
        // Cancelling a pending Hide lets a repeated Show restart the full delay instead of hiding
        // early.
        CancelInvoke();
        tmpColor.a = 0;
        _text.color = tmpColor;
        while(tmpColor.a < 1)
        {
            // Alpha rises by 2 per second, so the fade-in takes about half a second; Show() then
            // waits 10 seconds before Hide.
            tmpColor.a += Time.deltaTime*2;
            _text.color = tmpColor;
            yield return new WaitForEndOfFrame();
        }

        Invoke("Hide", time);
    }
}
