/*
 * Shows a client's game-select screen and, for the main user only, turns mouse or touch gestures
 * into "GameSelect,N" messages to the lobby host. Start chooses the sprite by player ID. Update
 * measures press-to-release movement and reports either a swipe direction or a tap.
 */
using UnityEngine;
using UnityEngine.UI;


public class GameSelect_PSManager_DradaVex : MonoBehaviour {

	LobbyClient csplobby;
	CanvasScaler scaler;
	Vector3 downpos;
	Vector3 upPos;
	public Sprite []GameSelectImage;
	public GameObject MainBtn;

	void Awake () {
		csplobby = GameObject.Find("_CSPLobby").GetComponent<LobbyClient>();	
		scaler = GetComponentInParent<CanvasScaler>();
	}

	void Start() {
		// IDs 0 to 3 pick their own sprite and any other ID leaves the image as is; the main-user
		// check below runs afterwards and overrides it.
		switch(csplobby.i_PlayerID) {
		case 0:
			GameObject.Find("Image").GetComponent<Image>().sprite = GameSelectImage[0];
			MainBtn.SetActive(true);
			break;
		case 1:
			GameObject.Find("Image").GetComponent<Image>().sprite = GameSelectImage[1];
			break;
		case 2:
			GameObject.Find("Image").GetComponent<Image>().sprite = GameSelectImage[2];
			break;
		case 3:
			GameObject.Find("Image").GetComponent<Image>().sprite = GameSelectImage[3];
			break;
		}
		if(csplobby.bMainUser) {
			GameObject.Find("Image").GetComponent<Image>().sprite = GameSelectImage[0];
			MainBtn.SetActive(true);
		}
	}

	void Update () {
		if(csplobby.bMainUser==false) {
			return;
		}
		if (Input.GetMouseButtonDown(0)){ 
			// Screen positions are rescaled to the CanvasScaler reference resolution, so the 2.5
			// threshold is in reference units; with a 1920 reference on a 960-pixel-wide screen, a
			// 2-pixel drag counts as 4.
			downpos = new Vector2(Input.mousePosition.x*scaler.referenceResolution.x/Screen.width, Input.mousePosition.y*scaler.referenceResolution.y/Screen.height);
		}else if (Input.GetMouseButtonUp(0)) { 
			upPos = new Vector2(Input.mousePosition.x*scaler.referenceResolution.x/Screen.width, Input.mousePosition.y*scaler.referenceResolution.y/Screen.height);
			float boostX = downpos.x - upPos.x;
			float boostY = downpos.y - upPos.y;
			// The vector is press minus release, the reverse of the drag: a leftward drag gives
			// 90, rightward 270, upward 180 and downward 0 degrees.
			float angle = Mathf.Atan2(boostX, boostY);
			float degree = angle * 180 / Mathf.PI;
			if (degree < 0) {
				degree = 360 + degree;
			}
			float distance = Vector2.Distance(downpos, upPos);
			if(distance >= 2.5f) {
				Swipe(degree);
			}else{
				csplobby.SendToHost("GameSelect,4");
			}
		}
	}

	void Swipe(float angle) {
		// Left drag sends 1, right drag 2, downward within 50 degrees of 0 sends 0, upward 3; the
		// four 10-degree gaps send nothing.
		if (angle >= 60 && angle <= 120) {
			csplobby.SendToHost("GameSelect,1");
		}else if (angle >= 240 && angle <= 300) {
			csplobby.SendToHost("GameSelect,2");
		}else if (angle >= 310 || angle <= 50) {
			csplobby.SendToHost("GameSelect,0");
		}else if (angle >= 130 && angle <= 230) {
			csplobby.SendToHost("GameSelect,3");
		}
	}

	public void LeaveUser() {
		if(csplobby.bMainUser) {
			GameObject.Find("Image").GetComponent<Image>().sprite = GameSelectImage[0];
			MainBtn.SetActive(true);
		}
	}

	public void GoToLobby() {
		csplobby.SendToHost("GoToLobby");
	}

	public void ApplicationExit() {
		PopupManager_DradaVex.Instance.OpenPopup(POPUP_TYPE_DRADAVEX.POPUP_GAMESCLOSE);
	}
}
