using System;

/// <summary>
/// One step of a button tutorial (BildTutor): the element to highlight and how it is animated
/// while the step waits for its click.
/// </summary>
[Serializable]
public class TutorialStep
{
    public TutEleN HighlightedElement;
    public AnimationsInCanvas.TypeAnimation ElementAnimationType;
}
