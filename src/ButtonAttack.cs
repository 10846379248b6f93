using UnityEngine;

/// <summary>
/// The attack button of the game panel; Button reports its press and release.
/// </summary>
public class ButtonAttack : MonoBehaviour
{
    public UIPointerDownUpElements Button;

    private void Awake()
    {
        if (Button == null)
            Button = GetComponent<UIPointerDownUpElements>();
    }
}
