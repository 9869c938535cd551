/*
 * Runs a singleton popup layer that survives scene loads. Escape opens the exit popup, whose
 * coroutine quits after a countdown. Escape also shows a quit notice, and a second press within
 * three seconds quits. Every quit first tells the host that the player left.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PopupManager_DradaVex : MonoBehaviour {

	[SerializeField]GameObject popupPanel;
	[SerializeField]GameObject[] popup;
	[SerializeField]GameObject popupEventSystem;
	[SerializeField]Text autoExitText;

	public LobbyClient csplobby;

	public GameObject m_QuitObject;
	public Text m_QuitText;
	private float m_QuitOnTime = 3.0f;
	private float m_QuitNowTime = 3.0f;
	
	public bool bHost = false;

	public static PopupManager_DradaVex Instance{get;private set;}

	void Awake()
	{
		if(GameObject.Find("Lobby") != null)
		{
			csplobby = GameObject.Find("Lobby").GetComponent<LobbyClient>();
		}

		if (Instance == null)
			Instance = this;
		else
		{
			Destroy(gameObject);
			return;
		}
		ClosePopup ();
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		if (Input.GetKey(KeyCode.Escape))
		{			
			OpenPopup(POPUP_TYPE_DRADAVEX.POPUP_GAMESCLOSE);		
		}
		if( Input.GetKeyDown(KeyCode.Escape))
		{
			OnQuitButtonOn();		
		}	
		// The timer advances every frame, and three seconds after the last back press the notice
		// hides, which ends the double-press window.
		m_QuitNowTime += Time.deltaTime;
		if (m_QuitNowTime >= m_QuitOnTime && m_QuitObject != null)
		{
			m_QuitObject.SetActive(false);
		}
	}

	public void OnQuitButtonOn()
	{
		// A second press while the notice is still showing quits; otherwise the notice opens and
		// its timer restarts.
		if (m_QuitObject.activeSelf)
		{		
			CloseGame();		
			Debug.Log("종료되어써");
			Debug.Break();
		}

		m_QuitNowTime = 0.0f;
		m_QuitObject.SetActive( true );
	}


	public void OpenPopup(POPUP_TYPE_DRADAVEX popupType)
	{
		Handheld.Vibrate ();
		popupPanel.SetActive (true);

		// Popups are indexed by enum value, and an already open popup returns early so its
		// countdown or timer is not started twice.
		if (popup [(int)popupType].gameObject.activeSelf)
			return;

		popup [(int)popupType].SetActive (true);
		popupEventSystem.SetActive (true);

		if (popupType == POPUP_TYPE_DRADAVEX.POPUP_GAMESCLOSE) 
			StartCoroutine ("AutoExitCoru");
		else if(popupType == POPUP_TYPE_DRADAVEX.POPUP_FistUser)
			Invoke("CloseOneUser", 2.5f);
	}

	void CloseOneUser()
	{
		popupPanel.SetActive (false);
		popupEventSystem.SetActive (false);
		popup [(int)POPUP_TYPE_DRADAVEX.POPUP_FistUser].SetActive (false);
	}

	IEnumerator AutoExitCoru()
	{
		// The count runs from 10 down to 0 in one-second steps, so the close comes about eleven
		// seconds after opening.
		for (int i = 10; i >= 0; i--) 
		{
			autoExitText.text = "It will exit in\r\n" + i.ToString () + " seconds";
			yield return new WaitForSeconds (1.0f);
		}
		CloseGame ();
		yield return null;
	}

	public void ClosePopup()
	{
		popupPanel.SetActive (false);
		popupEventSystem.SetActive (false);
		for (int i = 0, j = popup.Length; i < j; i++)
		{
			popup [i].SetActive (false);
		}
	}

	public void URLYesBtn()
	{		
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.cspmedia.dradavex.bs.paid");		
	}

	public void CloseGame()
	{		
		StopCoroutine ("AutoExitCoru");
		SendCloseMessageToHost ();

		ClosePopup ();

		if (bHost)
		{
			Application.Quit ();
		}

		Application.Quit ();
	}

	private void SendCloseMessageToHost()
	{
		// With no Lobby object found at Awake, the message goes through UXHostController instead.
		if(csplobby != null)
		{
			csplobby.SendToHost("AppExit");
		}
		else
		{		
			UXLib.UXHostController.Instance.SendEndGame ();
		}
	}
}
