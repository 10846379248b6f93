/*
 * Animation coroutines for tutorial hints that keep running while the game is paused.
 * Time.timeScale is read once when a coroutine starts; above zero they wait with WaitForSeconds,
 * and at zero, where scaled waits never end, they poll Time.realtimeSinceStartup instead.
 */
using System.Collections;
using UnityEngine;

public class TutorialAnimations : AnimationsInCanvas
{
    /// <summary>
    /// Shows the first sprite for the between delay, then each later sprite for the play delay, and
    /// repeats only while Loop is set; an empty list ends at once and a single sprite only waits.
    /// </summary>
    protected override IEnumerator AnimSwipeImage()
    {
        float ts = Time.timeScale, btwnTime = 0f, playTime = 0f;
        for (; ; )
        {
            if (ListSpriteSwipeImage.Length == 0)
                break;
            if (RandomSpeed)
            {
                btwnTime = Random.Range(MinSpeedBetweenAnim, MaxSpeedBetweenAnim);
                playTime = Random.Range(MinSpeedPlayAnim, MaxSpeedPlayAnim);
                // Scaled waits are multiplied by ts so the real duration matches the drawn time:
                // ts 0.5 and 2 seconds give WaitForSeconds(1), which lasts 2 real seconds.
                YI_SpeedBetweenAnim = new WaitForSeconds(btwnTime * ts);
                YI_SpeedPlayAnim = new WaitForSeconds(playTime * ts);
            }
            Target.sprite = ListSpriteSwipeImage[0];
            if (ts > 0f)
                yield return YI_SpeedBetweenAnim;
            else
            {
                float pauseEndTime = Time.realtimeSinceStartup + (RandomSpeed ? btwnTime : SpeedBetweenAnim);
                while (Time.realtimeSinceStartup < pauseEndTime)
                    yield return null;
            }

            for (int i = 1; i < ListSpriteSwipeImage.Length; i++)
            {
                Target.sprite = ListSpriteSwipeImage[i];
                if (ts > 0f)
                    yield return YI_SpeedPlayAnim;
                else
                {
                    float pauseEndTime = Time.realtimeSinceStartup + (RandomSpeed ? playTime : SpeedPlayAnim);
                    while (Time.realtimeSinceStartup < pauseEndTime)
                        yield return null;
                }
            }
            if (!Loop)
                break;
        }
    }
    /// <summary>
    /// Alternates forever between waiting, showing EndColor and, after the play delay, restoring
    /// BeginColor.
    /// </summary>
    protected override IEnumerator AnimImageFlashColor()
    {
        float ts = Time.timeScale, btwnTime = 0f, playTime = 0f;
        for (; ; )
        {
            if (RandomSpeed)
            {
                btwnTime = Random.Range(MinSpeedBetweenAnim, MaxSpeedBetweenAnim);
                playTime = Random.Range(MinSpeedPlayAnim, MaxSpeedPlayAnim);
                // Random waits here are not multiplied by ts, so at ts 0.5 a drawn 2 seconds lasts
                // 4 real seconds.
                YI_SpeedBetweenAnim = new WaitForSeconds(btwnTime);
                YI_SpeedPlayAnim = new WaitForSeconds(playTime);
            }
            if (ts > 0f)
                yield return YI_SpeedBetweenAnim;
            else
            {
                float pauseEndTime = Time.realtimeSinceStartup + (RandomSpeed ? btwnTime : SpeedBetweenAnim);
                while (Time.realtimeSinceStartup < pauseEndTime)
                    yield return null;
            }
            Target.color = EndColor;
            if (ts > 0f)
                yield return YI_SpeedPlayAnim;
            else
            {
                float pauseEndTime = Time.realtimeSinceStartup + (RandomSpeed ? playTime : SpeedPlayAnim);
                while (Time.realtimeSinceStartup < pauseEndTime)
                    yield return null;
            }
            Target.color = BeginColor;
        }
    }
}
