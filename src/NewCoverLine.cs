using UnityEngine;
using UnityEngine.Events;


/// <summary>
/// Serialized so the lines can be set up in the inspector on HWquest.
/// </summary>
[System.Serializable]
public class NewCoverLine {
    
    /// <summary>
    /// Cover points that belong to this line.
    /// </summary>
    public CoverPoint[] LinePoints;         // Входят все точки данной линии, ибо только так можно работать с анимациями (убегать ведь нельзя..)

    public HWenemy[] EnemiesInLine;         // Все враги в данной линии, Изначально задаются из инспектора
	public bool isFreeLine;                 // Линия свободна, не забудь проверить её состояние сразу после присвоения здоровья.

    public event UnityAction LineIsFree;    // При смерти всех врагов линии.
    public event UnityAction SetLineAsActive;

	//******************************************************
	public void ActivateLine(bool raiseDead = false) {     // Активация линии, чтобы не спамить, делам евент, надо указать ВСЕМ, кто на это реагирует.

        // Each activation adds CheckLine to an enemy's OnDeath. CheckLine removes it only once
        // that enemy is dead, so activating the same line twice stacks the handler on enemies that
        // are still alive.
        for (int i = 0; i < EnemiesInLine.Length; i++) {

            if (EnemiesInLine[i]) {

                if (raiseDead || !EnemiesInLine[i].IsDead()) {

                    EnemiesInLine[i].SetActive();
                    EnemiesInLine[i].selfHealther.OnDeath += CheckLine;
                }
            }
        }

        if (SetLineAsActive != null)
            SetLineAsActive();
    }
	//******************************************************

    public void RecoverAll() {

        for (int i = 0; i < EnemiesInLine.Length; i++) {

            if (EnemiesInLine[i] && !EnemiesInLine[i].IsDead()) {

                // Only enemies that are still alive get reset here; dead ones are handled by
                // ActivateMobsAndLines.
                EnemiesInLine[i].selfHealther.Set_Health_Armor(-1, -1);
                EnemiesInLine[i].Ressurrection();
            }
        }
    }

    //******************************************************
    public void CheckLine(GameObject sender) {      // Проверка состояния линии, если все враги мертвы - линия свободна

        // Null slots are ignored, so a line with no valid enemies is reported free as soon as any
        // death triggers this check.
        bool lineIsFree = true;

        for (int i = 0; i < EnemiesInLine.Length; i++) {

            if (EnemiesInLine[i]) {

                if (EnemiesInLine[i].selfHealther.isLived) {
                    lineIsFree = false;
                } else {
                    EnemiesInLine[i].selfHealther.OnDeath -= CheckLine;
                }
            }
        }

        if (lineIsFree) {

            // isFreeLine is never set back to false in this class, so once a line is freed,
            // CheckNextLine keeps skipping it.
            isFreeLine = true;

            if (LineIsFree != null)
                LineIsFree();
        }

    }
	//******************************************************
}
