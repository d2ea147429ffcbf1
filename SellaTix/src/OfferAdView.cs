/*
 * Keeps the most recently awakened instance in a static field so other code can show or hide the
 * ad offer popup.
 */
using UnityEngine;

public class OfferAdView : MonoBehaviour {
	public static OfferAdView Inst;

	public GameObject AdOfferRoot;
	public UIButton EscapeButton;
	public UIButton WatchButton;
    void Awake()
    {
        Inst = this;
    }

	internal void ShowPopup()
	{
		AdOfferRoot.SetActive(true);
		WatchButton.gameObject.SetActive(true);
	}

	internal void HidePopup()
	{
		AdOfferRoot.SetActive(false);
	}
}
