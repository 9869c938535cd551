/*
 * Runs the host-screen lobby. It shows a startup logo on the first scene, lights one effect per
 * connected player, builds the four player characters from prefabs, and renders each player's name
 * label and ready marker with DOTween animations. Player slots are located by scene name
 * ("Player0" to "Player3"), so InitUserCharaceter renames its instances to match before later
 * lookups. Names live in userNameList keyed by slot index: setUserName upserts an entry, then
 * RenderUserNameLabel starts the InputName coroutine, which draws the label after a short wait.
 * LobbyUserState animates the ready word only once that label is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;
using UnityEngine.UI;
using UXLib;
using UXLib.User;

public class HostGameManager_DradaVex : MonoBehaviour
{
    public GameObject Logo;
	public GameObject hostObj;
	string saveString;
	public GameObject[] effectObj;
	bool bReady;
    int keyBoardLength;
	public GameObject[] playerPrefabs;
	public AudioClip adInput;
	public AudioClip adReady;

	private List<GameObject> nameObj0 = new List<GameObject>();
	private List<GameObject> nameObj1 = new List<GameObject>();
	private List<GameObject> nameObj2 = new List<GameObject>();
	private List<GameObject> nameObj3 = new List<GameObject>();
	/// <summary>
	/// Entries are keyed by slot index 0–3, the same index used for the "Player"+index lookups when
	/// drawing labels.
	/// </summary>
	public List<UserName> userNameList = new List<UserName>(); 

	public Text roomNumberString;

	LobbyHost_DradaVex csplobby;
	public Animator[] player;
	public GameObject freeVersionText;
	public Sprite[] logoBackGround;

	void Awake()
    {
        csplobby = GameObject.Find("_CSPLobby").GetComponent<LobbyHost_DradaVex>();

        csplobby.LoadHostSceneCache();

        Logo.GetComponent<Image>().sprite = logoBackGround[0];
    }

    IEnumerator Start()
    {
        // SCENENUMBER 0 gets the three-second logo and forces landscape 1920x1080 full screen
        // before lighting the connected players' effects; any other value instead clears those
        // effects.
        if (csplobby.SCENENUMBER == 0)
        {
			Logo.gameObject.SetActive(true);
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            Screen.SetResolution(1920, 1080, true);
            yield return new WaitForSeconds(3f);
            Logo.SetActive(false);
			UserChk("Join",-1);
        }
        else
        {
			UserChk("Removed",-1);
		}

        hostObj.SetActive(true);

        Debug.Log("bFreeVersion " + csplobby.bFreeVersionChk);
        if (csplobby.bFreeVersionChk)
        {
            freeVersionText.SetActive(true);
        }

        roomNumberString.text = csplobby.RoomNumberStr;
    }

	public void UserChk(string state, int userIndex)
	{
        // Checks use Contains and run in this order, so a state holding both "Join" and "Removed"
        // counts as Join. Join and Removed touch effects 0 to iPlayerCount-1, so effectObj must be
        // at least that long. Only AddUser reads userIndex, so the -1 passed from Start is never
        // used as an index.
        if (state.Contains("Join"))
        {
            for(int i = 0; i < csplobby.iPlayerCount; i++)
            {
                effectObj[i].SetActive(true);
            }
        }

        else if (state.Contains("Removed"))
        {
            for(int i = 0; i < csplobby.iPlayerCount; i++)
            {
                effectObj[i].SetActive(false);
            }
        }
        
        else if (state.Contains("AddUser"))
        {
            if(effectObj[userIndex].activeSelf == false) {
                effectObj[userIndex].SetActive(true);
            }
        }
    }

	//프리팹에 캐릭터 정보 적용
	public void InitUserCharaceter() {
		for(int i = 0; i < 4; i++)
		{
			// The scene placeholder supplies the position; the new instance copies it and takes
			// its name, and the placeholder is destroyed.
			GameObject tempPlayer = GameObject.Find("Player" + i);

			GameObject temp = Instantiate(playerPrefabs[i]);
			temp.transform.parent = GameObject.Find("Player").transform;
			temp.transform.localScale = new Vector3(1f, 1f, 1f);
			temp.transform.DOScale(1f, 1f);
			temp.transform.position = tempPlayer.transform.position;
			Destroy(GameObject.Find("Player" + i));
			// Renaming to "Player"+i lets every later GameObject.Find for this slot reach the new
			// character; the cached Animator and effect come from it as well.
			temp.name = "Player" + i;
			Transform nameObj = temp.transform.FindChild("NameObj");
			player[i] = temp.GetComponent<Animator>();
			effectObj[i] = temp.transform.FindChild("Effect" + i).gameObject;
			LobbyEffect_DradaVex lobbyEffect = effectObj[i].GetComponent<LobbyEffect_DradaVex>();

			//이펙트 그림자 할당
			Transform shadow = GameObject.Find("Shadow").transform;
			// Every effect receives all four shadow objects under "Shadow", named shadowPlayer0 to
			// shadowPlayer3.
			for(int j = 0; j < 4; j++)
			{
				lobbyEffect.effectShadow[j] = shadow.FindChild("shadowPlayer" + j).gameObject;
			}

			// Draws any name already stored for this slot onto the new character.
			RenderUserNameLabel(i);
		}
	}

	/// <summary>
	/// Reports whether the slot's NameObj is active, which InputName sets on first display; the
	/// Player0 lookup only feeds the log.
	/// </summary>
	private bool isAlreadyRenderedNameLabel(int index) {
		Transform relNameObj = GameObject.Find("Player" + index).transform.FindChild("NameObj");
		Debug.Log(index + " // is AlreadyRendered : " + relNameObj.gameObject.activeSelf.ToString());
		
		GameObject playerZeroNameObj = GameObject.Find("Player0").transform.FindChild("NameObj").gameObject;
		Debug.Log("============ " + playerZeroNameObj.activeSelf.ToString());
		return relNameObj.gameObject.activeSelf;
	}

	//유저 이름 표시
	public IEnumerator InputName(int inputNum, string strName)
	{
		// The input sound plays for any inputNum, but only 0–3 match a case and draw a label.
		GetComponent<AudioSource>().volume = 1;
		GetComponent<AudioSource>().PlayOneShot(adInput);
		Debug.Log("InputName : "+inputNum + ", name : " + strName);
		switch (inputNum)
        {
            case 0:
                // The half-second wait runs before the lookup. Unity destroys objects at the end
                // of the frame, so by then a placeholder destroyed in InitUserCharaceter is gone
                // and Find returns the renamed instance.
                yield return new WaitForSeconds(0.5f);
                GameObject nameObj0 = GameObject.Find("Player0").transform.FindChild("NameObj").gameObject;
				
				// Only the first display activates the label, sets its slot offset (Y -300 here)
				// and grows its X scale from 0 to 1; later names just replace the text.
				if(nameObj0.activeSelf == false){
					nameObj0.SetActive(true);
					nameObj0.transform.SetParent(GameObject.Find("Player0").transform);
                   	nameObj0.transform.localPosition = new Vector3(0, -300, 0);
                   	nameObj0.transform.localScale = new Vector3(0, 1, 1);
                   	nameObj0.transform.DOScaleX(1, 0.3f).SetEase(Ease.OutExpo);
				}
                // GetComponentInChildren on Transform returns nameObj0's own transform, and
                // iterating it walks its direct children to reach the one named "GameObject".
                Transform tempTransforms = nameObj0.GetComponentInChildren<Transform>();

       	        foreach(Transform child in tempTransforms) {
           	        if(child.gameObject.name == "GameObject") {

						byte[] sendByte = System.Text.Encoding.UTF8.GetBytes(strName);

						// When every UTF-16 char takes 3 UTF-8 bytes, as Hangul syllables do, the
						// name is cut to 5 chars; otherwise it is cut to 8. For example,
						// "abcdefghij" is 10 bytes rather than 30 and shows "abcdefgh", while six
						// Hangul syllables are 18 bytes, equal to 6*3, and show the first five.
						// Mixed text falls into the 8-char branch.
						if(strName.Length * 3 != sendByte.Length){
							if(strName.Length < 8){
								child.GetComponent<Text>().text = strName.Substring(0, strName.Length);
							}else{
								child.GetComponent<Text>().text = strName.Substring(0, 8);
							}
						}else{
							if(strName.Length < 5){
								child.GetComponent<Text>().text = strName.Substring(0, strName.Length);
							}else{
								child.GetComponent<Text>().text = strName.Substring(0, 5);
							}
						}

						child.GetComponent<Text>().enabled = true;
                    }
                }
                break;
            case 1:
                // Same steps as slot 0, with this slot's offset (-288) and a 0.5 s grow; slots 2
                // and 3 follow the same pattern.
                yield return new WaitForSeconds(0.5f);
                GameObject nameObj1 = GameObject.Find("Player1").transform.FindChild("NameObj").gameObject;
                if(nameObj1.activeSelf == false){
					nameObj1.SetActive(true);
					nameObj1.transform.SetParent(GameObject.Find("Player1").transform);
                   	nameObj1.transform.localPosition = new Vector3(0, -288, 0);
                   	nameObj1.transform.localScale = new Vector3(0, 1, 1);
                   	nameObj1.transform.DOScaleX(1, 0.5f).SetEase(Ease.OutExpo);
                }
                Transform tempTransforms1 = nameObj1.GetComponentInChildren<Transform>();

       	        foreach(Transform child in tempTransforms1) {
           	        if(child.gameObject.name == "GameObject") {

						byte[] sendByte = System.Text.Encoding.UTF8.GetBytes(strName);

						if(strName.Length * 3 != sendByte.Length){
							if(strName.Length < 8){
								child.GetComponent<Text>().text = strName.Substring(0, strName.Length);
							}else{
								child.GetComponent<Text>().text = strName.Substring(0, 8);
							}
						}else{
							if(strName.Length < 5){
								child.GetComponent<Text>().text = strName.Substring(0, strName.Length);
							}else{
								child.GetComponent<Text>().text = strName.Substring(0, 5);
							}
						}

						child.GetComponent<Text>().enabled = true;
                   	}
               	}
                break;
            case 2:
                yield return new WaitForSeconds(0.5f);
                GameObject nameObj2 = GameObject.Find("Player2").transform.FindChild("NameObj").gameObject;
                if(nameObj2.activeSelf == false){
					nameObj2.SetActive(true);
					nameObj2.transform.SetParent(GameObject.Find("Player2").transform);
                   	nameObj2.transform.localPosition = new Vector3(0, -332, 0);
                   	nameObj2.transform.localScale = new Vector3(0, 1, 1);
                   	nameObj2.transform.DOScaleX(1, 0.5f).SetEase(Ease.OutExpo);
                }
                Transform tempTransforms2 = nameObj2.GetComponentInChildren<Transform>();

       	        foreach(Transform child in tempTransforms2) {
           	        if(child.gameObject.name == "GameObject") {

						byte[] sendByte = System.Text.Encoding.UTF8.GetBytes(strName);

						if(strName.Length * 3 != sendByte.Length){
							if(strName.Length < 8){
								child.GetComponent<Text>().text = strName.Substring(0, strName.Length);
							}else{
								child.GetComponent<Text>().text = strName.Substring(0, 8);
							}
						}else{
							if(strName.Length < 5){
								child.GetComponent<Text>().text = strName.Substring(0, strName.Length);
							}else{
								child.GetComponent<Text>().text = strName.Substring(0, 5);
							}
						}

						child.GetComponent<Text>().enabled = true;
                   	}
               	}
                break;
            case 3:
                yield return new WaitForSeconds(0.5f);
                GameObject nameObj3 = GameObject.Find("Player3").transform.FindChild("NameObj").gameObject;
                if(nameObj3.activeSelf == false){
					nameObj3.SetActive(true);
					nameObj3.transform.SetParent(GameObject.Find("Player3").transform);
                   	nameObj3.transform.localPosition = new Vector3(0, -338.4f, 0);
                   	nameObj3.transform.localScale = new Vector3(0, 1, 1);
                   	nameObj3.transform.DOScaleX(1, 0.5f).SetEase(Ease.OutExpo);
                }
                Transform tempTransforms3 = nameObj3.GetComponentInChildren<Transform>();

       	        foreach(Transform child in tempTransforms3) {
           	        if(child.gameObject.name == "GameObject") {
						byte[] sendByte = System.Text.Encoding.UTF8.GetBytes(strName);

						if(strName.Length * 3 != sendByte.Length){
							if(strName.Length < 8){
								child.GetComponent<Text>().text = strName.Substring(0, strName.Length);
							}else{
								child.GetComponent<Text>().text = strName.Substring(0, 8);
							}
						}else{
							if(strName.Length < 5){
								child.GetComponent<Text>().text = strName.Substring(0, strName.Length);
							}else{
								child.GetComponent<Text>().text = strName.Substring(0, 5);
							}
						}

						child.GetComponent<Text>().enabled = true;
                   	}
               	}
                break;
        }
	}

	public void LobbyUserState(int userIndex, string state)
	{
		// Out-of-range slots return before the sound, so nothing plays for them.
		if (userIndex < 0 || userIndex > 3)
		{
			return;
		}
	
		GetComponent<AudioSource>().volume = 1;
		GetComponent<AudioSource>().PlayOneShot(adReady);

		// Any state without "Wait" is treated as ready. Both branches animate only if the name
		// label is already shown, though the sound has already played.
		if(state.Contains("Wait"))
		{
			if(isAlreadyRenderedNameLabel(userIndex) == true) {
				Transform nameObj0 = GameObject.Find("Player" + userIndex).transform.FindChild("NameObj");
				Transform readyWord0 = nameObj0.FindChild("Ready");

				// Pausing tweens on the word first keeps an earlier show or hide from running
				// alongside this one.
				readyWord0.transform.DOPause();
				Sequence sq = DOTween.Sequence();
					// Hiding slides the word to local Y 36 and flattens its Y scale to 0; the
					// ready branch slides it to -39 and restores scale 1.
					sq.Append(readyWord0.transform.DOLocalMoveY(36, 0.5f).SetEase(Ease.OutExpo));
					sq.Join(readyWord0.transform.DOScaleY(0, 0.2f).SetEase(Ease.OutExpo).SetDelay(0.1f));
			}
		}

		else
		{
			if(isAlreadyRenderedNameLabel(userIndex) == true) {
				Transform nameObj0 = GameObject.Find("Player" + userIndex).transform.FindChild("NameObj");
				Transform readyWord0 = nameObj0.FindChild("Ready");

				readyWord0.transform.DOPause();
				Sequence sq = DOTween.Sequence();
					sq.Append(readyWord0.transform.DOLocalMoveY(-39, 0.5f).SetEase(Ease.OutExpo));
					sq.Join(readyWord0.transform.DOScaleY(1, 0.2f).SetEase(Ease.OutExpo).SetDelay(0.1f));
			}
		}
	}

	public bool isAlreadyUserName(int index){
		foreach(UserName un in userNameList){
			if(un.index == index){
				return true;
			}
		}
		return false;
	}

	public void removeUserNameFromIndex(int index){
		// Removes every entry with that index, duplicates included; entries at other indexes are
		// not shifted.
		userNameList.RemoveAll(un => un.index == index);
	}

	public void updateUserNameFromIndex(int index, string name){
		// Every matching entry is renamed in place; because UserName is a reference type, the
		// assignment inside foreach sticks.
		foreach(UserName un in userNameList){
			if(un.index == index){
				un.name = name;
			}
		}
	}

	public void updateUserIndex(int index){
		foreach(UserName un in userNameList){
			// Shifts entries above index down by one: with entries 0, 2, 3 and index 1, they
			// become 0, 1, 2. Removing the entry at index first keeps two entries from sharing it
			// afterwards.
			if(un.index > index){
				un.index--;
			}
		}
	}

	public void setUserName(int index, string name){
		// An existing index gets the new name, otherwise a new entry is added, so names set
		// through this method keep one entry per index.
		if(isAlreadyUserName(index)){
			updateUserNameFromIndex(index, name);
		}else{
			UserName tempUserObj = new UserName (index, name);
			userNameList.Add (tempUserObj);
		}

		RenderUserNameLabel (index);
	}

	public void RenderUserNameLabel(int index)
	{
		foreach(UserName un in userNameList){
			// Entries with a null or empty name are skipped, so no label is drawn until a name
			// arrives; each match starts its own delayed InputName.
			if(un.index == index && !string.IsNullOrEmpty(un.name)){
                StartCoroutine(InputName(index, un.name));
			}
		}
	}
}
