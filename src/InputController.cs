/*
 * Passes taps to the player's cannon and hides the ad banner.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InputController : MonoBehaviour 
{
	public Canon canon;

	public void OnPointerDown()
	{
		canon.Fire();
		AdsSDK.instance.HideBanner();
	}
}
