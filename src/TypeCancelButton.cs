/// <summary>
/// Look of a dialog's cancel button: Cancel takes UIUserDialogMessage's Cancel sprite, Red its Default one.
/// </summary>
public enum TypeCancelButton
{
    Cancel,
    Red
}
