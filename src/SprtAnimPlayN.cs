/*
 * Plays one sprite animation chosen by TA. Each kind is a coroutine: swapping sprites, flashing
 * colours, enabling or colouring a list of renderers in sequence, moving around a circle, or
 * pulsing the scale. PlayAnim and StopAnim start and stop coroutines by name, and StopAnim only
 * stops the one matching the current TA. Waits come from WaitForSeconds objects cached in Awake.
 * When RandomSpeed is set, they are instead rebuilt every cycle from the min/max ranges. OnEnable
 * and OnDisable restart and stop playback.
 */
using UnityEngine;
using System.Collections;

public class SprtAnimPlayN : MonoBehaviour
{
  #region Values
  public SpriteRenderer Target;
  public Sprite[] ListSpriteSwipeImage;
  public SpriteRenderer[] ListImage;

  public TypeAnimation TA;

  public float SpeedBetweenAnim;
  public bool RandomSpeed = false;
  public float MinSpeedPlayAnim;
  public float MaxSpeedPlayAnim;
  public float MinSpeedBetweenAnim;
  public float MaxSpeedBetweenAnim;
  public Color BeginColor;
  public Color EndColor;
  public float[] PosForUniqueAnim1;
  public bool CircleAnim;
  public float SpeedPlayAnim = 3.0f;
  public bool Loop = true;
  public bool PlayOnEnable = true;
  #endregion

  private YieldInstruction YI_SpeedPlayAnim;
  private YieldInstruction YI_SpeedBetweenAnim;
  private bool IsPlaying = false;

  public enum TypeAnimation
  {
    No,
    SwipeImage,
    SwipeImageWithDisable,
    FlashColor,
    SequentialEnableImage,
    SequentialFlashColorSomeImage,
    UniqueAnim1,
    ShrinkEnlarge
  }

  public SprtAnimPlayN(TypeAnimation type = TypeAnimation.No)
  {
    TA = type;
  }

  /// <summary>
  /// SwipeImage needs a SpriteRenderer, so the component removes itself when none is found.
  /// </summary>
  void Awake()
  {
    if (TA == TypeAnimation.SwipeImage)
    {
      if (Target == null)
        Target = GetComponent<SpriteRenderer>();

      if (Target == null)
        Destroy(this);
    }
    if (!RandomSpeed)
    {
      YI_SpeedPlayAnim = new WaitForSeconds(SpeedPlayAnim);
      YI_SpeedBetweenAnim = new WaitForSeconds(SpeedBetweenAnim);
    }
    startScale = transform.localScale;
  }

  /// <summary>
  /// When already playing, the animation is stopped first so it restarts from the beginning instead
  /// of running twice.
  /// </summary>
  void OnEnable()
  {
    if (PlayOnEnable)
    {
      if (IsPlaying == false)
        PlayAnim();
      else
      {
        StopAnim();
        PlayAnim();
      }
    }
  }

  void OnDisable()
  {
    if (IsPlaying)
      StopAnim();
  }


  /// <summary>
  /// When TA is No, nothing starts, but IsPlaying is still set.
  /// </summary>
  public void PlayAnim()
  {
    if (TA == TypeAnimation.SwipeImage)
      StartCoroutine("AnimSwipeImage");

    if (TA == TypeAnimation.SequentialEnableImage)
      StartCoroutine("AnimSequentialEnableImage");

    if (TA == TypeAnimation.FlashColor)
      StartCoroutine("AnimImageFlashColor");

    if (TA == TypeAnimation.SequentialFlashColorSomeImage)
      StartCoroutine("SequentialFlashColorSomeImage");

    if (TA == TypeAnimation.UniqueAnim1)
      StartCoroutine("UniqueAnim1");

    if (TA == TypeAnimation.ShrinkEnlarge)
      StartCoroutine("ShrinkEnlarge");

    IsPlaying = true;
  }

  public void StopAnim()
  {
    if (TA == TypeAnimation.SwipeImage)
      StopCoroutine("AnimSwipeImage");

    if (TA == TypeAnimation.SequentialEnableImage)
      StopCoroutine("AnimSequentialEnableImage");

    if (TA == TypeAnimation.FlashColor)
      StopCoroutine("AnimImageFlashColor");

    if (TA == TypeAnimation.SequentialFlashColorSomeImage)
      StopCoroutine("SequentialFlashColorSomeImage");

    if (TA == TypeAnimation.UniqueAnim1)
      StopCoroutine("UniqueAnim1");

    if (TA == TypeAnimation.ShrinkEnlarge)
    {
      StopCoroutine("ShrinkEnlarge");
      // ShrinkEnlarge leaves the object scaled mid-pulse when stopped, so the saved scale is
      // restored.
      transform.localScale = startScale;
    }

    IsPlaying = false;
  }

  Vector3 startScale;
  /// <summary>
  /// The factor 0.8 + PingPong(t, 0.4) swings between 0.8 and 1.2: 0.8 at t = 0, 1.2 at t = 0.4 and
  /// 1.0 at t = 0.6, multiplied by the map zoom. Real time keeps the pulse going when the time
  /// scale is changed. If Loop is false, the scale is simply reset.
  /// </summary>
  IEnumerator ShrinkEnlarge()
  {
    startScale = transform.localScale;
    while (Loop)
    {
      transform.localScale = GameMaps.NMCtrlN.I.mapScaleFactor * (0.8f + Mathf.PingPong(Time.realtimeSinceStartup, 0.4f)) * startScale;
      yield return null;
    }
    transform.localScale = startScale;
  }

  /// <summary>
  /// The first sprite holds for the between-wait and each following sprite for the play-wait. The
  /// do-while runs one pass even when Loop is false.
  /// </summary>
  IEnumerator AnimSwipeImage()
  {
    do
    {
      if (RandomSpeed)
      {
        YI_SpeedBetweenAnim = new WaitForSeconds(Random.Range(MinSpeedBetweenAnim, MaxSpeedBetweenAnim));
        YI_SpeedPlayAnim = new WaitForSeconds(Random.Range(MinSpeedPlayAnim, MaxSpeedPlayAnim));
      }
      Target.sprite = ListSpriteSwipeImage[0];
      yield return YI_SpeedBetweenAnim;
      for (int i = 1; i < ListSpriteSwipeImage.Length; i++)
      {
        Target.sprite = ListSpriteSwipeImage[i];
        yield return YI_SpeedPlayAnim;
      }
    } while (Loop);
  }

  /// <summary>
  /// With four images, the highlight runs forward through 0, 1, 2 and 3. Without CircleAnim it then
  /// steps back through 2 and 1 before the next pass restarts at 0. With CircleAnim the last image
  /// is turned off and the next pass starts again at 0.
  /// </summary>
  IEnumerator SequentialFlashColorSomeImage()
  {
    do
    {
      if (RandomSpeed)
      {
        YI_SpeedBetweenAnim = new WaitForSeconds(Random.Range(MinSpeedBetweenAnim, MaxSpeedBetweenAnim));
        YI_SpeedPlayAnim = new WaitForSeconds(Random.Range(MinSpeedPlayAnim, MaxSpeedPlayAnim));
      }
      ListImage[0].color = BeginColor;
      yield return YI_SpeedBetweenAnim;
      int i = 1;
      for (; i < ListImage.Length; i++)
      {
        ListImage[i - 1].color = EndColor;
        ListImage[i].color = BeginColor;
        yield return YI_SpeedPlayAnim;
      }
      if (!CircleAnim)
      {
        i--;
        for (; i > 1; i--)
        {
          ListImage[i].color = EndColor;
          ListImage[i - 1].color = BeginColor;
          yield return YI_SpeedPlayAnim;
        }
      }
      else
      {
        ListImage[i - 1].color = EndColor;
      }
    } while (Loop);
  }

  /// <summary>
  /// Alternates between the two colours forever and ignores Loop.
  /// </summary>
  IEnumerator AnimImageFlashColor()
  {
    while (true)
    {
      if (RandomSpeed)
      {
        YI_SpeedBetweenAnim = new WaitForSeconds(Random.Range(MinSpeedBetweenAnim, MaxSpeedBetweenAnim));
        YI_SpeedPlayAnim = new WaitForSeconds(Random.Range(MinSpeedPlayAnim, MaxSpeedPlayAnim));
      }
      Target.color = BeginColor;
      yield return YI_SpeedBetweenAnim;
      Target.color = EndColor;
      yield return YI_SpeedPlayAnim;
    }
  }

  /// <summary>
  /// The first image stays on. The others are hidden and then switched on one per wait, forever,
  /// ignoring Loop.
  /// </summary>
  IEnumerator AnimSequentialEnableImage()
  {
    ListImage[0].enabled = true;
    while (true)
    {
      if (RandomSpeed)
      {
        YI_SpeedBetweenAnim = new WaitForSeconds(Random.Range(MinSpeedBetweenAnim, MaxSpeedBetweenAnim));
        YI_SpeedPlayAnim = new WaitForSeconds(Random.Range(MinSpeedPlayAnim, MaxSpeedPlayAnim));
      }

      for (int i = 1; i < ListImage.Length; i++)
        ListImage[i].enabled = false;
      yield return YI_SpeedBetweenAnim;

      for (int i = 1; i < ListImage.Length; i++)
      {
        ListImage[i].enabled = true;
        yield return YI_SpeedPlayAnim;
      }
    }
  }

  /// <summary>
  /// Moves Target around a circle of radius 44 in 5° steps, from 135° down to −220° (72 steps),
  /// converting degrees to radians. The colour advances at 135°, 45°, −45° and −135°, the multiples
  /// of 45 that are not multiples of 90. That gives four highlight changes per turn, cycling
  /// through ListImage and turning the previous image off.
  /// </summary>
  IEnumerator UniqueAnim1()
  {
    int n = 0;
    float radius = 44.0f;

    Transform rt = Target.GetComponent<Transform>();
    Vector3 tmpV3 = rt.localPosition;
    do
    {
      for (int i = 135; i > -225; i -= 5)
      {
        float angle = i * 0.01745329f;
        tmpV3.x = radius * Mathf.Cos(angle);
        tmpV3.y = radius * Mathf.Sin(angle);
        if (i % 90 != 0 && i % 45 == 0 && i != 0)
        {
          if (n > 0)
            ListImage[n - 1].color = EndColor;
          else
            ListImage[ListImage.Length - 1].color = EndColor;

          ListImage[n].color = BeginColor;
          n = (n + 1) % ListImage.Length;
        }

        rt.localPosition = tmpV3;
        yield return YI_SpeedPlayAnim;
      }
    } while (Loop);
  }
}
