using UnityEngine;
/// <summary>
/// Manages the ability for Player Game Objects to movefrom point to point
/// using the ISquareInput methods.
/// </summary>
public class PlayerTouch : MonoBehaviour, ISquareInput {
    protected PlayerView     _Player;

    void Awake()
    {
        _Player = GetComponent<PlayerView>();
    }
    public void SetAxes(InputCode code, Vector2 axes)
    {
		switch (code)
		{
			// Only Cursor input is handled; other codes are ignored.
			case InputCode.Cursor:
			DoTouch(axes);
			break;
		}
    }

    protected void DoTouch(Vector2 world)
    {
        if (null == _Player) return;
        // The 2D point is widened with z set to 0.
        Vector3 target = world;
        _Player.Tap(target);
    }
}
