/*
 * Shows on-screen gesture hints for a combat tutorial by polling the CoverSysScr in CS2 each frame
 * while combat is running. In scripted mode it walks a fixed sequence keyed on the current line,
 * the cover index and which tutorial enemies are still alive, limiting input to one gesture and
 * highlighting the enemy to pick. Otherwise it derives hints from the selection and cover state.
 * Both paths set the hint flags and then call SetImagesActive, which copies them onto the text and
 * image objects. The component disables itself in Awake, so Update runs only after something else
 * enables it.
 */
using UnityEngine;

public class Tutor2ndPartGraphicsController : MonoBehaviour {
	/// <summary>
	/// Copied into _scripted once in Awake, so changing it later has no effect on the mode.
	/// </summary>
	public bool scripted = false;
	//show the graphical representation of an action following scripted tutor if true
	private bool _scripted;

	/// <summary>
	/// These hint flags are rebuilt each frame by ScriptedTutor or AutoHint and then read by
	/// SetImagesActive.
	/// </summary>
	[SerializeField]
	private bool shootLeft = false;
	[SerializeField]
	private bool shootRight = false;
	[SerializeField]
	private bool up = false;
	[SerializeField]
	private bool left = false;
	[SerializeField]
	private bool right = false;
	[SerializeField]
	private bool tap = false;
	[SerializeField]
	private bool imageUp = false;
	public GameObject textForMovement;
	public GameObject textForShooting;

	public GameObject tapText;
	public GameObject shootText;
	public GameObject moveText;

	public GameObject moveLeftImg;
	public GameObject moveRightImg;
	public GameObject shootLeftImg;
	public GameObject shootRightImg;
	public GameObject shootUpImg;
	public CoverSysScr CS2;

	/// <summary>
	/// DyingDudes clears entries in index order, so entry i is false once i+1 deaths have been
	/// counted. For example, after two deaths entries 0 and 1 are false.
	/// </summary>
	[SerializeField]
	private bool[] enemyDudes = new bool[] {true, true, true, true, true}; //tutorial enemy dudes that are live at the beginning


	void Awake() {
		_scripted = scripted;
		DeactivateAll();
		// Both handlers are removed again in EndTutorial.
		CS2.OnEnemyDeath += DyingDudes;
		CS2.OnCombatEnd += EndTutorial;
		enabled = false;
	}
	// Update is called once per frame
	void Update () {
		// Outside combat nothing is refreshed, so whatever hints were last shown stay on screen.
		if(CS2.IsInCombat()) {
			if(_scripted) {
				ScriptedTutor();
			} else {
				AutoHint();
			}
		}
	}

	private void ScriptedTutor() {
		shootLeft = shootRight = up = left = right = tap = false;
		if(CS2.GetCurrentLine() == 0 && CS2.GetCoverIndex() == 0) {
			CS2.SetOnlySwipeLeftMode();
			left = true;
		} else if(CS2.GetCurrentLine() == 0 && CS2.GetCoverIndex() == 1 && enemyDudes[0]) {
			if(!CS2.IsEnemySelected()) {
				// imageUp latches the tap step so the input mode and highlight are set once per
				// step, not every frame, until a selection or a step change clears it; the tap hint
				// is shown every frame of the step.
				tap = true;
				if(!imageUp) {
					imageUp = true;
					CS2.SetOnlyTapMode();
					CS2.SetSelectOnlyHighlightedMode();
					CS2.HighLightLineEnemy(0);
				}
			} else {
				imageUp = false;
				up = true;
				CS2.SetOnlySwipeUpMode();
			}
		} else if(CS2.GetCurrentLine() == 0 && CS2.GetCoverIndex() == 1 && !enemyDudes[0]&& enemyDudes[1]) {
			if(!CS2.IsEnemySelected()) {
				tap = true;
				if(!imageUp) {
					imageUp = true;
					CS2.SetOnlyTapMode();
					CS2.SetSelectOnlyHighlightedMode();
					CS2.HighLightLineEnemy(1);
				}
			} else {
				imageUp = false;
				up = true;
				CS2.SetOnlySwipeUpMode();
			}
		} else if(CS2.GetCurrentLine() == 0 && CS2.GetCoverIndex() == 1 &&!enemyDudes[0]&& !enemyDudes[1]) {
			imageUp = false;
			left = true;
			CS2.SetOnlySwipeLeftMode();
		} else if(CS2.GetCurrentLine() == 0 && CS2.GetCoverIndex() == 2 && enemyDudes[2]) {
			if(!CS2.IsEnemySelected()) {
				tap = true;
				if(!imageUp) {
					imageUp = true;
					CS2.SetOnlyTapMode();
					CS2.SetSelectOnlyHighlightedMode();
					CS2.HighLightLineEnemy(2);
				}
			} else {
				imageUp = false;
				shootLeft = true;
				CS2.SetOnlySwipeLeftMode();
			}
		} else if(CS2.GetCurrentLine() == 1 && CS2.GetCoverIndex() == 2 && enemyDudes[3]) {
			if(!CS2.IsEnemySelected()) {
				tap = true;
				if(!imageUp) {
					imageUp = true;
					CS2.SetOnlyTapMode();
					CS2.SetSelectOnlyHighlightedMode();
				}
				CS2.HighLightLineEnemy(1);
			} else {
				imageUp = false;
				up = true;
				CS2.SetOnlySwipeUpMode();
			}
		} else if(CS2.GetCurrentLine() == 1 && CS2.GetCoverIndex() == 2 && !enemyDudes[3]) {
			right = true;
			CS2.SetOnlySwipeRightMode();
		} else if(CS2.GetCurrentLine() == 1 && CS2.GetCoverIndex() == 1) {
			if(!CS2.IsEnemySelected()) {
				tap = true;
				if(!imageUp) {
					imageUp = true;
					CS2.SetOnlyTapMode();
					CS2.SetSelectOnlyHighlightedMode();
				}
				CS2.HighLightLineEnemy(0);
			} else {
				imageUp = false;
				up = true;
				CS2.SetOnlySwipeUpMode();
			}
		} else {
			imageUp = false;
		}
		SetImagesActive();
	}

	private void AutoHint() {
		// tap is not reset here, so the tap text keeps whatever state it last had.
		shootLeft = shootRight = up = left = right = false;
		if(CS2.IsEnemySelected()) {
			switch(CS2.GetCoverType()) {
			case CoverType.LOW:
				up = true;
				break;
			case CoverType.TALL_L:
				shootLeft = true;
				break;
			case CoverType.TALL_R:
				shootRight = true;
				break;
			default:
				break;
			}
		} else if(CS2.IsInCover()) {
			// The left hint shows unless the player is at the first cover, and the right hint
			// shows unless at the last. For example, with length 3 and index 2, only left is
			// shown.
			if(CS2.GetCoverIndex() > 0) {
				left = true;
			}
			if(CS2.GetCoverIndex() < CS2.GetCoverLineLength()-1) {
				right = true;
			}
		}
		SetImagesActive();
	}

	private void DeactivateAll() {
		tapText.SetActive(false);
		shootText.SetActive(false);
		moveText.SetActive(false);
		textForMovement.SetActive(false);
		textForShooting.SetActive(false);
		moveLeftImg.SetActive(false);
		moveRightImg.SetActive(false);
		shootLeftImg.SetActive(false);
		shootRightImg.SetActive(false);
		shootUpImg.SetActive(false);
	}

	/// <summary>
	/// Hides everything, detaches from CS2 and stops Update, so the hints cannot reappear.
	/// </summary>
	private void EndTutorial() {
		DeactivateAll();
		CS2.OnEnemyDeath -= DyingDudes;
		CS2.OnCombatEnd -= EndTutorial;
		enabled = false;
	}

	private void SetImagesActive() {
		tapText.SetActive(tap);
		// The scripted mode uses shootText and moveText, while the automatic mode uses
		// textForShooting and textForMovement.
		shootText.SetActive((shootLeft || shootRight || up) && _scripted);
		moveText.SetActive((left || right) && _scripted);
		textForShooting.SetActive((shootLeft || shootRight || up) && !_scripted);
		textForMovement.SetActive((left || right) && !_scripted);
		shootLeftImg.SetActive(shootLeft);
		shootRightImg.SetActive(shootRight);
		shootUpImg.SetActive(up);
		moveLeftImg.SetActive(left);
		moveRightImg.SetActive(right);
	}

	//turn the boolean of a tutorial enemy to false whenever the enemy is killed
	//following the order enemyDudes is fixed to
	private void DyingDudes() {
		// Each death clears the first entry that is still true. Deaths after all five are false
		// change nothing.
		if(enemyDudes[0]) {
			enemyDudes[0] = false;
		} else if(enemyDudes[1]) {
			enemyDudes[1] = false;
		} else if(enemyDudes[2]) {
			enemyDudes[2] = false;
		} else if(enemyDudes[3]) {
			enemyDudes[3] = false;
		} else if(enemyDudes[4]) {
			enemyDudes[4] = false;
		}
	}
}
