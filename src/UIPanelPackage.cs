/*
 * Shows the counts of two item packages, 0 health and 1 armor, and uses one when its button is
 * released. SetEnable subscribes to the buttons and to PackagesControl.Change and pulls the
 * current counts; SetDisable unsubscribes. InitStart must run first, since it sets pc and self.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelPackage: FreeMonoBehaviourTemplate
{
    private PackagesControl pc;

    public UIPointerDownUpElements Buttons;
    public Text[] Texts;

    private GameObject self;

    public GameObject[] ButtonObjects;

    public override void InitStart()
    {
        self = this.gameObject;
        pc = PackagesControl.I;

        this.SetEnable();
    }

    public override void SetDisable()
    {
        this.Buttons.Callback -= this.OnClickButtons;
        this.pc.Change -= OnChange;
    }

    public override void SetEnable()
    {
        this.Buttons.Callback += this.OnClickButtons;
        pc.Change += OnChange;

        int cap = 0;

        // GetData fills cap by reference, and each count is pushed through OnChange as a Change
        // event would be.
        pc.GetData(0, ref cap);
        OnChange(0, cap);

        pc.GetData(1, ref cap);
        OnChange(1, cap);
    }

    public void Active(bool state)
    {
        if (this.self.activeSelf != state)
            this.self.SetActive(state);
    }

    void OnChange(int id, int count)
    {
        if (id >= this.Texts.Length)
            return;

        this.Texts[id].text = count.ToString();

        // A package button shows only while its count is above zero; IDs past the Texts array are
        // ignored.
        if (this.ButtonObjects[id].activeSelf != (count > 0))
            this.ButtonObjects[id].SetActive((count > 0));
    }

    void OnClickButtons(int id, bool state)
    {
        if (state)
        {
            return;
        }

        switch (id)
        {
            case 0: this.pc.UseHealthPackage(); break;
            case 1: this.pc.UseArmorPackage(); break;
        }
    }
}
