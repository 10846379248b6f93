/// <summary>
/// Status of an item in the home storage; the value indexes the storage's status texts.
/// </summary>
public enum StatusModelHouse {
    Unavailable,
    CanUse,
    Used
}
