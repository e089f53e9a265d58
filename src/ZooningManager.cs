using UnityEngine;

/// <summary>
/// Shows the scenery and the number of AI cannons that Preferences name for this level.
/// </summary>
public class ZooningManager : MonoBehaviour
{
	public GameObject[] mountainsColor;

	public GameObject[] backGroundDay;

	public GameObject[] canons;

	void Start()
	{
		for (int i = 0; i < mountainsColor.Length; i++)
		{
			mountainsColor[i].SetActive(i == Preferences.Instance.MountainCount);
		}

		for (int i = 0; i < backGroundDay.Length; i++)
		{
			backGroundDay[i].SetActive(i == Preferences.Instance.BackCount);
		}

		// CanonCount is a count: the first CanonCount cannons take part.
		for (int i = 0; i < canons.Length; i++)
		{
			canons[i].SetActive(i < Preferences.Instance.CanonCount);
		}
	}
}
