using UnityEngine;

/// <summary>
/// Allows a component to toggle the state of other GameObject's active state.
/// </summary>
public class ToggleOnActive : MonoBehaviour {
    
    [SerializeField] protected GameObject[]     _Activate;
    [SerializeField] protected GameObject[]     _Deactivate;

    void OnEnable()
    {
		// Enabling this object switches _Activate on and _Deactivate off; disabling reverses both.
		SetTargets(true);
	}
	void OnDisable()
	{
		SetTargets(false);
	}
	void SetTargets(bool active)
	{
        // Assigned arrays only; a null array or null entry throws here.
        for (int i = _Activate.Length, e = 0; e < i; ++e)
        {
            _Activate[e].SetActive(active);
        }
        for (int i = _Deactivate.Length, e = 0; e < i; ++e)
        {
            _Deactivate[e].SetActive(!active);
        }
	}
}
