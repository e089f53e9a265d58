/*
 * Runs the character-select menu. It applies the saved character's texture, enables the buttons up
 * to and including UnlockPlayer, and shows a lock marker (child 1) on the rest and a selection
 * marker (child 2) on the current pick. Choosing a character saves its index and reloads the
 * gameplay scene, where Canon and BackFire read PlayerNo to pick their bullet prefab.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerManager : MonoBehaviour 
{
	public GameObject playersPanel;

	public GameObject tapToPlaye;

	public GameObject gamePlay;

	public Button[] playerButtons;

	public Material playerMat;

	public Texture[] playerTextues;

	public GameObject warnWindow;

	public Text warText;
	
	void Start()
	{
		playerMat.mainTexture = playerTextues[Preferences.Instance.PlayerNo];

		for (int i = 0; i < playerButtons.Length; i++) 
		{
			// With UnlockPlayer 2, buttons 0, 1 and 2 work and the rest show their lock.
			if(i <= Preferences.Instance.UnlockPlayer)
			{
				playerButtons[i].enabled = true;
				playerButtons[i].gameObject.transform.GetChild(1).gameObject.SetActive(false);
			}
			else
			{
				playerButtons[i].enabled = false;
				playerButtons[i].gameObject.transform.GetChild(1).gameObject.SetActive(true);
			}
		}

		for (int i = 0; i < playerButtons.Length; i++) 
		{
			if(Preferences.Instance.PlayerNo == i)
			{
				playerButtons[i].gameObject.transform.GetChild(2).gameObject.SetActive(true);
			}
			else
			{
				playerButtons[i].gameObject.transform.GetChild(2).gameObject.SetActive(false);
			}
		}
	}

	public void ShowMessage(int levelAmount)
	{
		warnWindow.SetActive(true);
		warText.text = "CLEAR LEVEL " + levelAmount + " TO UNLOCK"; 
	}

	public void HideMessage()
	{
		warnWindow.SetActive(false);
	}

	public void SelectPlayer(int playerNo)
	{
		// The index must be valid for playerTextues and the bullet arrays, which all read
		// PlayerNo.
		Preferences.Instance.PlayerNo = playerNo;
		SceneManager.LoadScene("GamePlay");
	}

	public void ShowPanel()
	{
		playersPanel.SetActive(true);
		tapToPlaye.SetActive(false);
		gamePlay.SetActive(false);
	}

	public void HidePanel()
	{
		playersPanel.SetActive(false);
		tapToPlaye.SetActive(true);
		gamePlay.SetActive(true);
	}
}
