/*
 * Sets a Text label to one of two strings when enabled, the first when StaticData.RUL is true and
 * the second otherwise, then removes this component so it runs only once.
 */
using UnityEngine;
using UnityEngine.UI;

public class TxtLocalize : MonoBehaviour {

    [SerializeField] string[] RuEn;

    private void OnEnable()
    {
        if (RuEn.Length != 2)
        {
            Debug.LogError("TextLocation error: RuEn is null");
        }
        else
        {
            GetComponent<Text>().text = StaticData.RUL ? RuEn[0] : RuEn[1];
        }

        Destroy(this);
    }
}
