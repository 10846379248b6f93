using UnityEngine;
using System.Text;

public class _define
{
}

/// <summary>
/// In-game log console reachable through the static I, kept across scene loads.
/// </summary>
public class test_console2:MonoBehaviour
{
    public bool show_stack;
    public static test_console2 I;
    StringBuilder strb = new StringBuilder();
    int error_count;
    Vector2 scroll_pos;
    public bool show;
    public bool show_output = true;
    Rect pos_rect = new Rect(50f,125f,400f,400f);
    public Rect view_rect = new Rect(0,0f,400f,60000f);
    void Awake()
    {
        I = this;
        DontDestroyOnLoad(gameObject);
        strb.AppendLine("CONSOLE:");
    }

    // Update is called once per frame
    public void Update ()
    {
        if(Input.GetKeyDown(KeyCode.BackQuote))
        {
            show = ! show;
            Debug.Log("~");
        }
    }

    void OnEnable()
    {
        // The threaded log event can fire off the main thread, so HandleLog and OnGUI take strb's
        // lock.
        Application.logMessageReceivedThreaded += HandleLog;
    }   
    
    void OnDisable () 
    {
        Application.logMessageReceivedThreaded -= HandleLog;     
    }
    
    void HandleLog(string logString, string stackTrace,LogType type)
    {
        if(type == LogType.Error || type == LogType.Exception)
            error_count++;
        
        if(show_output || show_stack)
        {
            lock(strb)
            {
                if(show_output)
                {
                    // Trimming removes only as many leading characters as the new text holds (at most
                    // all of them), so the buffer stays near 15000 characters but can still pass it
                    // slightly because of line breaks, or by a text longer than that.
                    if(strb.Length + logString.Length >= 15000)
                    {
                        strb.Remove(0,Mathf.Min(strb.Length, logString.Length));
                    }
                    strb.AppendLine(logString);
                }
                // The stack trace is appended whenever either flag is set, so it still shows when
                // show_output is on and show_stack is off.
                if(strb.Length + stackTrace.Length >= 15000)
                {
                    strb.Remove(0,Mathf.Min(strb.Length, stackTrace.Length));
                }
                strb.AppendLine(stackTrace);
            }
        }   
    }

    public void OnGUI()
    {                  
        if(show)
        {
            string text;
            lock(strb)
            {
                text = strb.ToString();
            }
            GUI.Label(new Rect(pos_rect.x,pos_rect.y - 20,200,50), "[errors "+error_count+"] " + "length: " + text.Length);
            scroll_pos = GUI.BeginScrollView(pos_rect,scroll_pos,view_rect);
            // The text area is drawn at the full view height of 60000, so long logs can scroll
            // without the view being resized.
            GUI.TextArea(new Rect(0,0f,view_rect.width-50,view_rect.height),text);
            GUI.EndScrollView();
        }
    }

}
