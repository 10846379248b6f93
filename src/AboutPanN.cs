/*
 * Animates a message panel through a state machine: from WAIT, MOVE_APPEREANCE slides CenterRect
 * down, WIDENING moves the edge rects apart until flX reaches countN, VIEWED shows the text for 5
 * s, SQUEEZE closes the edges, MOVE_HIDING slides back up, and the panel returns to WAIT. Mission
 * panels stay open in WAIT until another state is set from outside. StartPanel begins a cycle only
 * from WAIT.
 */
using UnityEngine;
using UnityEngine.UI;

public class AboutPanN : MonoBehaviour
{

    //Class for create Panel  information
    //State-machine for it
    //Helper

    private const float MAX_SCREEN_WIDTH = 1280.0f;

		
		[Header("Objects:")]
    public RectTransform RightEdgeRect, LeftEdgeRect, CenterRect, AchievmentMessageRect, ParentPanelRect;

    Text achTXT_MSG;

    /// <summary>
    /// flX is the current opening width, fdY the slide distance still left, initWn the full slide
    /// distance.
    /// </summary>
    float flX, flDelt, flLenx, fdY, fdeltY, initWn;
    private Vector3 leftIniPos, rightIniPos;
		
		[Header("Handle:")]
  	public bool isMissionPanel;
		public bool hasMission = false;
		
		
		//this value presents heigh of that pannel-chart, where they showing information
    public float wayY = 160.0F;

    /// <summary>
    /// Speed of every slide and widening step, in units per second.
    /// </summary>
    private float itSpeedMaxN = 200.0F;
    private float itTimerN = 10.0F;

    private float countN = 150.0F;//ширина полосы

    private PanelState state = PanelState.WAIT;

    void Awake()
    {
        achTXT_MSG = AchievmentMessageRect.GetComponent<Text>();
        achTXT_MSG.enabled = false;
        fdeltY = CenterRect.sizeDelta.y;
        flLenx = RightEdgeRect.sizeDelta.x;
        leftIniPos = LeftEdgeRect.localPosition;
        rightIniPos = RightEdgeRect.localPosition;
        // Screen.width is an int, so this is integer division: 1920 gives 320.
        countN = Screen.width / 6;

        // At 1920 wide the slide is 160 * 1.5 = 240 units.
        initWn = wayY * (Screen.width / MAX_SCREEN_WIDTH);

    }

    void Start()
    {
      if(hasMission)
      {
        StartPanel();
      }
    }

    void Update()
    {
			if(hasMission)
      {
        // If hasMission was set before Start, Start already began the panel, so this call is
        // ignored outside WAIT and only clears the flag; setting it later starts the panel next
        // frame.
        StartPanel();
				hasMission= false;
      }
			
      if (this.state != PanelState.WAIT)
          switch (state)
          {
              case PanelState.MOVE_APPEREANCE:
                  flDelt = -1 * this.itSpeedMaxN * Time.deltaTime;
                  // Clamping to fdY ends the slide exactly; 240 units at 200 per second take 1.2
                  // s.
                  if (Mathf.Abs(flDelt) > fdY)
                  {
                      flDelt = -fdY;
                  }
                  fdY += flDelt;
                  CenterRect.Translate(0, flDelt, 0);
                  if (fdY <= 0)
                  {
                      state = PanelState.WIDENING;
                  }
              break;
              case PanelState.SQUEEZE:
                  flDelt = itSpeedMaxN * Time.deltaTime;
                  ChangeSize(flDelt, false);
                  if (flX <= 0)
                  {
                      CenterRect.sizeDelta = Vector2.zero;
                      this.achTXT_MSG.enabled = false;
                      this.fdY = initWn;
                      state = PanelState.MOVE_HIDING;
                  }
              break;
              case PanelState.WIDENING:
                  flDelt = itSpeedMaxN * Time.deltaTime;
                  ChangeSize(flDelt, true);
                  // Widening is not clamped, so flX may pass countN by up to one frame's step.
                  if (flX >= countN)
                  {
                      this.achTXT_MSG.enabled = true;
                      if (!isMissionPanel)
                      {
                          itTimerN = 5.0F;
                          state = PanelState.VIEWED;
                      }
                      else
                      { 
                          state = PanelState.WAIT;
                      }
                  }
              break;
              case PanelState.VIEWED:
                  this.itTimerN -= Time.deltaTime;
                  if (this.itTimerN <= 0)
                  {
                      this.achTXT_MSG.enabled = false;
                      this.state = PanelState.SQUEEZE;
                  }
              break;
              case PanelState.MOVE_HIDING:
                  flDelt = 1 * itSpeedMaxN * Time.deltaTime;
                  if (flDelt > fdY)
                  {
                      flDelt = fdY;
                  }
                  fdY -= flDelt;
                  CenterRect.Translate(0, flDelt, 0);
                  if (fdY <= 0)
                  {
                      this.state = PanelState.WAIT;
                  }
              break;
              default:
                  this.state = PanelState.WAIT;
              break;
          }
    }

    private void ChangeSize(float dt, bool isWidening)
    {
        // Squeezing clamps the step to flX so flX lands on exactly 0.
        if (!isWidening)
            if (dt > flX)
                dt = flX;
        flX += isWidening ? dt : -dt;
        RightEdgeRect.Translate(isWidening ? dt : -dt, 0, 0);
        LeftEdgeRect.Translate(isWidening ? -dt : dt, 0, 0);
        // Centre width is the gap between the edges minus one edge width; the message takes 80% of
        // that size.
        CenterRect.sizeDelta = new Vector2(RightEdgeRect.localPosition.x - LeftEdgeRect.localPosition.x - flLenx, fdeltY); 
        this.AchievmentMessageRect.sizeDelta = new Vector2(CenterRect.sizeDelta.x * 0.8f, fdeltY * 0.8f);
        this.AchievmentMessageRect.Translate((isWidening ? dt : -dt) / 2, 0, 0);
    }

    public void SetPanelState(PanelState _state ) {  this.state = _state; }

    public void SetPanelText(string text)
    {
        this.achTXT_MSG.text = text;
    }

    public void StartPanel()
    {
        if (this.state == PanelState.WAIT)
        {
            this.state = PanelState.MOVE_APPEREANCE;
            if (ParentPanelRect!=null)
            {
                float length = ParentPanelRect.localPosition.y - CenterRect.localPosition.y;
                if (length<0) { length = -length; }
                // Adds 80% of the vertical gap to the parent; wayY 160, gap 100, width 1920 give
                // (160 + 80) * 1.5 = 360.
                initWn = (wayY + length * 0.8f) * (Screen.width / MAX_SCREEN_WIDTH);
            }
            fdY = initWn;
        }
    }

    public void RestartPanel()
    {
        // Restores the Awake edge positions and jumps straight to WIDENING, skipping the slide in.
        RightEdgeRect.localPosition = rightIniPos;
        LeftEdgeRect.localPosition = leftIniPos;
        state = PanelState.WIDENING;
        flX = 0;
    }
}
