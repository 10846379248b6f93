using UnityEngine;

/// <summary>
/// Runs a hallway mission as an ordered chain of enemy lines: only one line is active at a time,
/// and the next uncleared line starts once the current one reports it is free.
/// </summary>
public class HWquest : MonoBehaviour {

	//  Главное отличие данного способа - существование заранее заданных линий укрытий;
	//  Враги спавнятся и активируются линиями;
	//  Одна линия создается из точек укрытий. На каждой точке укрытия можно спавнить 1 и более врагов;
	//  Жизнь линии = Жизнь каждого враг, пренадлежащему к данной линии;
	//  Линия неактивна если все враги, пренадлежащие к данной линии - мертвы;
	//  Линии друг-за-другом автоматически активируются, при условии что все враги, пренадлежащие к их родительской линии - мертвы;
	//  Т.е., сначала убиваем всех врагов первой линии, потом игрок автоматом переходит к второй и тд.
	//**********************************************
	public NewCoverLine[] Lines;			// Все линии
  
    public CoverPoint StartPoint;            // Стартовая точка
	public HintPan SwipeHintPanel;

	public CoverPoint CurrentCoverPoint;
	public CoverPoint PreviousCoverPoint;

	private int lineIx;        // Счетчик линий
    public HallwayMissionState MissionState = HallwayMissionState.AVAILABLE;

    private int nums = 1;   // Счетчик подсказок

    public event UnityEngine.Events.UnityAction MissionCompleteEvent;

    //*************************************************
    private void Awake() {

        MissionState = HallwayMissionState.AVAILABLE;
    }
    //*************************************************

    public void SetStartPoint() {

        CurrentCoverPoint = StartPoint;
    }
	//*************************************************

	public CoverPoint GetStartPoint() {

        return StartPoint;
	}

	//*************************************************

	public bool CheckParentPoint() {

		// Going back needs both a remembered previous point and a current point that allows it;
		// GoBack clears PreviousCoverPoint, so only one step back is possible.
		if (CurrentCoverPoint && CurrentCoverPoint.CanReturnToParentNode && PreviousCoverPoint) {

			return true;
		}

		return false;
	}

	//*************************************************

	public bool CheckRightNode() {

		// A neighbour counts only if it exists and is free; GoRightNode itself does not check, so
		// callers are expected to test this first.
		if (CurrentCoverPoint && CurrentCoverPoint.RightNode != null && CurrentCoverPoint.RightNode.IsFreePoint) {

			return true;
		} else {

			return false;
		}
	}

	//*************************************************

	public bool CheckLeftNode() {

		if (CurrentCoverPoint && CurrentCoverPoint.LeftNode != null && CurrentCoverPoint.LeftNode.IsFreePoint) {

			return true;
		} else {

			return false;
		}
	}

	//*************************************************

	public void GoLeftNode() {

		// The point being left is stored before moving so that GoBack can return to it.
		PreviousCoverPoint = CurrentCoverPoint;
		CurrentCoverPoint = CurrentCoverPoint.LeftNode;
	}

	//*************************************************

	public void GoRightNode() {

		PreviousCoverPoint = CurrentCoverPoint;
		CurrentCoverPoint = CurrentCoverPoint.RightNode;
	}

	//*************************************************

	public void GoBack() {

		CurrentCoverPoint = PreviousCoverPoint;
		PreviousCoverPoint = null;
	}
	//=================================================


	//*************************************************
	private void SetHintMessage() {
    }
    //*************************************************

    //*****************************************
    public void ActivateMobsAndLines() {    // Активировать всех врагов, линии, работа с евентами

        // Sets the hint counter to 3 on every activation, whatever value it had before.
        nums = 3;   // Счетчик подсказок

        // Event handlers are added each time this runs, and only DeactivateMobsAndLines removes
        // them, so calling this twice without deactivating in between would subscribe the same
        // handlers twice.
        for (int i = 0; i < Lines.Length; i++) {

            // Сервис по работе с врагами

            foreach (HWenemy enemy in Lines[i].EnemiesInLine) {

                if (enemy) {

                    // Enemies are forced back to full health and alive before being shown, so a
                    // restart after the player dies brings back enemies that had been killed.
                    enemy.selfHealther.HP = 100;
                    enemy.selfHealther.isLived = true;

                    enemy.gameObject.SetActive(true);

					
                    if (enemy.positionPointTemp) {
                        enemy.OnDeath += SetHintMessage;
                    }
					
                }
            }

            // Сервис по работе с коверпоинтами (c евентом)

            foreach (CoverPoint point in Lines[i].LinePoints) {

                if (point) {

                    point.PointFreeEvent += CheckMobsInNearPoints;
                }
            }

            // Сервис по работе с линией (вкл. жизни, сброс жизней врагов)

            Lines[i].RecoverAll();
            Lines[i].LineIsFree += CheckNextLine;

		}

        // Always starts from the first line; an empty Lines array would throw here.
        lineIx = 0;

        // Only the first line is activated with raiseDead set, so all of its enemies start even if
        // they are marked dead.
        Lines[lineIx].ActivateLine(true);

        MissionState = HallwayMissionState.PROCESS;
    }
    //*****************************************
    public void DeactivateMobsAndLines() {   // Дезактивировать всех врагов и линии, альтернатива "ActivateMobsAndLines"

        for (int i = 0; i < Lines.Length; i++) {

            // Сервис по работе с врагами

            foreach (HWenemy enemy in Lines[i].EnemiesInLine) {

                if (enemy) {

                    enemy.OnDeath -= SetHintMessage;
                    enemy.DisableEnemy();

                    if (enemy.positionPointTemp) {
                        enemy.positionPointTemp.DeactivateHighlight();
                    }

                }
            }

            // Сервис по работе с коверпоинтами (c евентом и сбросом хайлайта)

            foreach (CoverPoint point in Lines[i].LinePoints) {

                if (point) {

                    point.PointFreeEvent -= CheckMobsInNearPoints;
                    point.PointFreeEvent -= SetHintMessage;
                    point.DeactivateHighlight();
                }
            }

            Lines[i].LineIsFree -= CheckNextLine;
        }
    }

    //*****************************************
    private void CheckNextLine() {  // Дезак. евента, переход к следующей незачищенной линии

        // Unsubscribes before advancing, so a second LineIsFree from the same line cannot skip
        // ahead again.
        Lines[lineIx].LineIsFree -= CheckNextLine;

        // Skips lines already marked free, but the loop stops at the last index without checking
        // it. Completion is reached only when the increment runs past the end, for example going
        // from index 2 to 3 when there are 3 lines.
        do {
            lineIx++;
        } while (lineIx < Lines.Length - 1 && Lines[lineIx].isFreeLine);
        
        // When there are no lines left, the enemies are disabled before the state is set and the
        // event fires, so anything listening sees a mission that has already been cleaned up.
        if (lineIx >= Lines.Length) {      // Если миссия прошла и линии кончились, запускаем проход в другую часть зоны

            DisableMobs();

            MissionState = HallwayMissionState.COMPLETE;

            if (MissionCompleteEvent != null)
                MissionCompleteEvent();
            
        } else { // Если миссия еще не закончена, запускаем следующую линию

            Lines[lineIx].ActivateLine(false);
        }
    }

    //*****************************************
    private void CheckMobsInNearPoints() {  // Активация мобов из открытых линий новой линией, это чтоб заранее видеть что там, если закрыты

        // Only looks one line ahead. It activates enemies of the next line that stand on a cover
        // point to the left or right of the player, so they can be seen before that line starts.
        if (lineIx < Lines.Length - 1) {
            foreach (HWenemy enemy in Lines[lineIx + 1].EnemiesInLine) {   // Обработка новой линии на условие окружения

                if (!enemy.IsDead() && enemy.positionPointTemp != null) {

                    if (enemy.positionPointTemp == CurrentCoverPoint.LeftNode || enemy.positionPointTemp == CurrentCoverPoint.RightNode) {

                        enemy.SetActive();     // Если моб на краю соседней точки, активируем его сразу.
                    }
                }
            }
        }
    }

    //*****************************************
    public void DisableMobs() {

        DeactivateMobsAndLines();
    }
    //*****************************************
}
