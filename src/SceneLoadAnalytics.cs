using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a scene and reports the load to analytics.
/// </summary>
public static class SceneLoadAnalytics
{
    public static void SceneLoad(int index)
    {
        Send(index);
        SceneManager.LoadScene(index);
    }

    public static AsyncOperation SceneLoadAsync(int index)
    {
        Send(index);
        return SceneManager.LoadSceneAsync(index);
    }

    static void Send(int index)
    {
        UserAnalytics.PushMessageSent("SCENE_LOAD:{ Scene_" + index + " } ");
    }
}
