using UnityEngine;

/// <summary>
/// Receiver of two-axis input: sticks, touches and the cursor.
/// </summary>
public interface ISquareInput
{
    void SetAxes(InputCode code, Vector2 axes);
}
