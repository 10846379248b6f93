using System;

/// <summary>
/// A building the player can enter; it opens with the ID of the entrance that was used.
/// </summary>
public interface IBuildingInteractive {
    void ActiveByID(Int32 ID);
}
