using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Plays one coroutine animation, chosen by TA, on a UI image or this transform. The canvas
/// counterpart of SprtAnimPlayN.
/// </summary>
public class AnimationsInCanvas : MonoBehaviour
{
  #region Values
  public Image Target;
  public Sprite[] ListSpriteSwipeImage;

  public TypeAnimation TA;

  public float SpeedBetweenAnim;
  public bool RandomSpeed = false;
  public float MinSpeedPlayAnim;
  public float MaxSpeedPlayAnim;
  public float MinSpeedBetweenAnim;
  public float MaxSpeedBetweenAnim;
  public Color BeginColor;
  public Color EndColor;
  public float SpeedPlayAnim = 3.0f;
  public bool Loop = true;
  public bool PlayOnEnable = true;
  #endregion

  protected YieldInstruction YI_SpeedPlayAnim;
  protected YieldInstruction YI_SpeedBetweenAnim;
  private Coroutine playing;
  private Vector3 startScale;
  private bool scaling;

  public enum TypeAnimation
  {
    No,
    SwipeImage,
    FlashColor,
    ShrinkEnlarge
  }

  void Awake()
  {
    if (Target == null)
      Target = GetComponent<Image>();
  }

  void OnEnable()
  {
    if (PlayOnEnable)
      PlayAnim();
  }

  void OnDisable()
  {
    StopAnim();
  }

  /// <summary>
  /// Starts the animation TA names, stopping the one that runs. Fixed waits are built here, so
  /// speeds set before the call take effect; with RandomSpeed the coroutines rebuild them each cycle.
  /// </summary>
  public void PlayAnim()
  {
    StopAnim();
    if (!RandomSpeed)
    {
      YI_SpeedPlayAnim = new WaitForSeconds(SpeedPlayAnim);
      YI_SpeedBetweenAnim = new WaitForSeconds(SpeedBetweenAnim);
    }

    switch (TA)
    {
      case TypeAnimation.SwipeImage:
        playing = StartCoroutine(AnimSwipeImage());
        break;
      case TypeAnimation.FlashColor:
        playing = StartCoroutine(AnimImageFlashColor());
        break;
      case TypeAnimation.ShrinkEnlarge:
        startScale = transform.localScale;
        scaling = true;
        playing = StartCoroutine(ShrinkEnlarge());
        break;
    }
  }

  public void StopAnim()
  {
    if (playing == null)
      return;
    StopCoroutine(playing);
    playing = null;
    // Stopping can leave the pulse mid-size.
    if (scaling)
    {
      transform.localScale = startScale;
      scaling = false;
    }
  }

  IEnumerator ShrinkEnlarge()
  {
    // A factor of 0.8 to 1.2 over a 0.8 s cycle of real time, so it pulses during a pause too.
    do
    {
      transform.localScale = (0.8f + Mathf.PingPong(Time.realtimeSinceStartup, 0.4f)) * startScale;
      yield return null;
    } while (Loop);
    transform.localScale = startScale;
  }

  /// <summary>
  /// The first sprite holds for the between-wait, then each later sprite holds for the play-wait.
  /// </summary>
  protected virtual IEnumerator AnimSwipeImage()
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
  /// BeginColor for the between-wait, then EndColor for the play-wait, over and over.
  /// </summary>
  protected virtual IEnumerator AnimImageFlashColor()
  {
    while (true)
    {
      if (RandomSpeed)
      {
        YI_SpeedBetweenAnim = new WaitForSeconds(Random.Range(MinSpeedBetweenAnim, MaxSpeedBetweenAnim));
        YI_SpeedPlayAnim = new WaitForSeconds(Random.Range(MinSpeedPlayAnim, MaxSpeedPlayAnim));
      }
      yield return YI_SpeedBetweenAnim;
      Target.color = EndColor;
      yield return YI_SpeedPlayAnim;
      Target.color = BeginColor;
    }
  }
}
