/*
 * Drives an animated five-button game-selection menu on the host. Start plays an intro of fades
 * and DOTween slides and then enables selection. After that, a key press, BtnSelect or
 * MainUserSelect launches one of five coroutines. Each coroutine clears away the unchosen buttons,
 * shows the matching title sprite, activates a transition and asks the lobby host to start game 1
 * to 5. The static sceneIndex records whether an intro has completed in this process; once it has,
 * later visits replay a faster intro with Time.timeScale at 2.7. The bselect flag is false until
 * the intro ends and is cleared again by the first selection.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class GameSelect_BSManager_DradaVex : MonoBehaviour {

	private LobbyHost_DradaVex csplobby;
	public GameObject []btnObj;
	/// <summary>
	/// Static, so it survives scene reloads; 0 means no intro has finished yet, and Start
	/// increments it only at its very end.
	/// </summary>
	private static int sceneIndex = 0;
	public Image BackGround;
	public Image Upper;
	public Image TextObj;
	public Image GameTextObj;
	public Sprite []GameTextSprite;
	public Image TitleObj;
	/// <summary>
	/// Selection gate: false until Start's intro finishes, and set false again once a selection
	/// runs, so only one choice is made per visit.
	/// </summary>
	private bool bselect;
	int Scenenum;
	int count = 0;

    GameObject nexusPoint;
    string logstring = null;

    public AudioClip adSelect;
	public AudioClip adSelectTextSound;
	public EMTransition transition1;

	/// <summary>
	/// The lookup by name needs a "_CSPLobby" object carrying the host lobby component in the
	/// scene. On repeat visits time is scaled so every WaitForSeconds runs 2.7 times faster until
	/// Start or OnDestroy resets timeScale to 1.
	/// </summary>
	void Awake() {
		csplobby = GameObject.Find("_CSPLobby").GetComponent<LobbyHost_DradaVex>();
		Scenenum = Application.loadedLevel;
		if(sceneIndex>=1) {
			Time.timeScale = 2.7f;
			this.gameObject.GetComponent<AudioSource>().enabled = true;
		}
	}

	/// <summary>
	/// Key mapping: Left is slot 0, Up 1, joystick button 0 2, Right 3, Down 4; presses before the
	/// intro ends are dropped inside BtnSelect.
	/// </summary>
	void Update() {
		if(Input.GetKeyDown(KeyCode.LeftArrow)) {
			BtnSelect(0);
		}else if(Input.GetKeyDown(KeyCode.UpArrow)) {
			BtnSelect(1);
		}else if(Input.GetKeyDown(KeyCode.JoystickButton0)) {
			BtnSelect(2);
		}else if(Input.GetKeyDown(KeyCode.RightArrow)) {
			BtnSelect(3);
		}else if(Input.GetKeyDown(KeyCode.DownArrow)) {
			BtnSelect(4);
		}
	}

	/// <summary>
	/// Restores normal time so a sped-up intro cannot carry into the next scene if this object is
	/// destroyed mid-intro.
	/// </summary>
	void OnDestroy() {
		Time.timeScale = 1.0f;
	}

    /// <summary>
    /// Steps i from 0 to 255 with a 0.01 s wait each, plus the nested fades, firing one-off events
    /// at steps 20, 70 and 125.
    /// </summary>
    IEnumerator Start() {
		float fscale = 0.005f;
		for (int i=0; i<256; i++) {
			if(sceneIndex>=1) {
				// On repeat visits alpha i/60 reaches full opacity at step 60 instead of 255, so
				// the background appears about four times sooner.
				BackGround.color = new Color(1, 1, 1, i/60.0f);
			}else{
				BackGround.color = new Color(1, 1, 1, i/255.0f);
			}
			// At step 20 the background scales to 1; on repeat visits the title and all five
			// buttons also slide in here instead of after the loop.
			if(i==20) {
				BackGround.transform.DOScale(new Vector3(1,1,1), 7).SetEase(Ease.OutQuart);
				if(sceneIndex>=1) {
					TitleObj.transform.DOLocalMoveY(425, 5).SetEase(Ease.OutQuart);
					// Delays of 0.4, 0.25, 0.1, 0.25 and 0.4 s make the middle button land first
					// and the outer pair last.
					for(int k=0;k<5;k++){
						switch(k){
						case 0:
							btnObj[k].transform.DOLocalMoveY(-270, 3).SetEase(Ease.InOutExpo).SetDelay(0.4f);
							break;
						case 1:
							btnObj[k].transform.DOLocalMoveY(-270, 3).SetEase(Ease.InOutExpo).SetDelay(0.25f);
							break;
						case 2:
							btnObj[k].transform.DOLocalMoveY(-270, 3).SetEase(Ease.InOutExpo).SetDelay(0.1f);
							break;
						case 3:
							btnObj[k].transform.DOLocalMoveY(-270, 3).SetEase(Ease.InOutExpo).SetDelay(0.25f);
							break;
						case 4:
							btnObj[k].transform.DOLocalMoveY(-270, 3).SetEase(Ease.InOutExpo).SetDelay(0.4f);
							break;
						}
					}
				}
			}else if(i==70) {
				// On repeat visits the outer loop pauses here while Upper fades in over 61
				// sub-steps, then the text bar scales out with its sound.
				if(sceneIndex>=1) {
					for (int j=0; j<61; j++) {
						Upper.color = new Color(1, 1, 1, j/60.0f);
						yield return new WaitForSeconds(0.001f);
					}
					TextObj.transform.DOScaleX(1, 5).SetEase(Ease.OutExpo);
					this.GetComponent<AudioSource>().PlayOneShot(adSelectTextSound);
				}
			}else if(i==125) {
				// First visit only: the title slides in at step 125, about halfway through the
				// background fade.
				if(sceneIndex==0) {
					TitleObj.transform.DOLocalMoveY(425, 5).SetEase(Ease.OutQuart);
				}
			}
			yield return new WaitForSeconds(0.01f);
		}
		Time.timeScale = 1.0f;
		// First visit: buttons slide in only after the background fade, then after 3 s Upper fades
		// in over 70 steps, i/69 reaching 1 on the last one, with the text bar and sound at step
		// 20.
		if(sceneIndex==0) {
			for(int k=0;k<5;k++){
				switch(k){
				case 0:
					btnObj[k].transform.DOLocalMoveY(-270, 3).SetEase(Ease.InOutExpo).SetDelay(0.4f);
					break;
				case 1:
					btnObj[k].transform.DOLocalMoveY(-270, 3).SetEase(Ease.InOutExpo).SetDelay(0.25f);
					break;
				case 2:
					btnObj[k].transform.DOLocalMoveY(-270, 3).SetEase(Ease.InOutExpo).SetDelay(0.1f);
					break;
				case 3:
					btnObj[k].transform.DOLocalMoveY(-270, 3).SetEase(Ease.InOutExpo).SetDelay(0.25f);
					break;
				case 4:
					btnObj[k].transform.DOLocalMoveY(-270, 3).SetEase(Ease.InOutExpo).SetDelay(0.4f);
					break;
				}
			}
			yield return new WaitForSeconds(3);
			for (int i=0; i<70; i++) {
				Upper.color = new Color(1, 1, 1, i/69.0f);
				if(i==20) {
					TextObj.transform.DOScaleX(1, 1).SetEase(Ease.OutExpo);
					this.GetComponent<AudioSource>().PlayOneShot(adSelectTextSound);
				}
				yield return new WaitForSeconds(0.001f);
			}
		}
		Time.timeScale = 1.0f;
		// Because the counter only advances here, leaving the scene before the intro ends keeps
		// the next visit on the full-length intro.
		sceneIndex++;
		bselect = true;
	}

	/// <summary>
	/// Starts the selection coroutine for slot 0 to 4 by name. The gate is cleared even when index
	/// matches no case, so BtnSelect(7) starts nothing yet blocks every later selection.
	/// </summary>
	public void BtnSelect(int index) {
		if(bselect==false) {
			return;
		}
		switch(index) {
		case 0:
			StartCoroutine("First");
			break;
			
		case 1:
			StartCoroutine("Second");
			break;
			
		case 2:
			StartCoroutine("Third");
			break;
			
		case 3:
			StartCoroutine("Fourth");
			break;
			
		case 4:
			StartCoroutine("Fifth");
			break;
		}
		this.bselect = false;
	}
	
	/// <summary>
	/// Same gate as BtnSelect but a different mapping: 0 starts Fifth, 1 First, 2 Fourth, 3 Second,
	/// 4 Third.
	/// </summary>
	public void MainUserSelect(int index) {
		if(bselect==false) {
			return;
		}
		switch(index) {
		case 0:
			StartCoroutine("Fifth");
			break;
			
		case 1:
			StartCoroutine("First");
			break;
			
		case 2:
			StartCoroutine("Fourth");
			break;
			
		case 3:
			StartCoroutine("Second");
			break;
			
		case 4:
			
			StartCoroutine("Third");
			break;
		}
		this.bselect = false;
	}

	/// <summary>
	/// Selection sequence for slot 0: the chosen button slides to x 0 while the other four drop to
	/// y -1000 and fade. Only this variant also plays adSelect locally.
	/// </summary>
	IEnumerator First() {
		// Global DOTween setting: the 0.7 s moves below, which set no ease, and any later tween
		// without an explicit ease become linear.
		DOTween.defaultEaseType = Ease.Linear;
		AudioManager_DradaVex.GetInstance().SoundStrat("Select");
		this.GetComponent<AudioSource>().PlayOneShot(adSelect);
		btnObj[0].transform.DOLocalMoveX(0, 0.7f);
		btnObj[1].transform.DOLocalMoveY(-1000, 0.7f);
		btnObj[2].transform.DOLocalMoveY(-1000, 0.7f);
		btnObj[3].transform.DOLocalMoveY(-1000, 0.7f);
		btnObj[4].transform.DOLocalMoveY(-1000, 0.7f);
		float alpha = 1f;
		bool bAlpha = true;
		// Alpha falls by 0.1 every 0.03 s from 1 until it is at or below -1.1, about 21 passes,
		// close to the 0.7 s slide.
		while (bAlpha){
			btnObj[1].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			btnObj[2].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			btnObj[3].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			btnObj[4].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			alpha -= 0.1f;
			if (alpha <= -1.1){
				bAlpha = false;
			}
			yield return new WaitForSeconds(0.03f);
		}
		TextObj.transform.DOLocalMoveY(-40, 3).SetEase(Ease.OutExpo);
		GameTextObj.sprite = GameTextSprite[0];
		GameTextObj.transform.DOScaleX(1, 1).SetEase(Ease.OutExpo);
		GameTextObj.SetNativeSize();
		float falpha = 0.1f;
		for (int j=0; j<60; j++) {
			// TextObj's alpha 1 - j/15 reaches zero at j = 15, so it is gone within a quarter of
			// the loop while GameTextObj fades in over all 60 steps.
			TextObj.color = new Color(1, 1, 1, 1.0f-j/15.0f);
			GameTextObj.color = new Color(1, 1, 1, j/60.0f);
			yield return new WaitForSeconds(0.001f);
		}
		// Waits 1 s, shows the transition, then gives it 2 s before asking the lobby host to start
		// game 1.
		yield return new WaitForSeconds(1);
		transition1.gameObject.SetActive(true);
		yield return new WaitForSeconds(2);
		csplobby.GameStart(1);
		StopCoroutine("First");
	}

	/// <summary>
	/// Same sequence as First for slot 1, sprite 1 and game 2.
	/// </summary>
	IEnumerator Second() {
		DOTween.defaultEaseType = Ease.Linear;
		AudioManager_DradaVex.GetInstance().SoundStrat("Select");
		btnObj[0].transform.DOLocalMoveY(-1000, 0.7f);
		btnObj[1].transform.DOLocalMoveX(0, 0.7f);
		btnObj[2].transform.DOLocalMoveY(-1000, 0.7f);
		btnObj[3].transform.DOLocalMoveY(-1000, 0.7f);
		btnObj[4].transform.DOLocalMoveY(-1000, 0.7f);
		float alpha = 1f;
		bool bAlpha = true;
		while (bAlpha){
			btnObj[0].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			btnObj[2].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			btnObj[3].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			btnObj[4].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			alpha -= 0.1f;
			if (alpha <= -1.1){
				bAlpha = false;
			}
			yield return new WaitForSeconds(0.03f);
		}
		TextObj.transform.DOLocalMoveY(-40, 3).SetEase(Ease.OutExpo);
		GameTextObj.sprite = GameTextSprite[1];
		GameTextObj.transform.DOScaleX(1, 1).SetEase(Ease.OutExpo);
		GameTextObj.SetNativeSize();
		float falpha = 0.1f;
		for (int j=0; j<60; j++) {
			TextObj.color = new Color(1, 1, 1, 1.0f-j/15.0f);
			GameTextObj.color = new Color(1, 1, 1, j/60.0f);
			yield return new WaitForSeconds(0.001f);
		}
		yield return new WaitForSeconds(1);
		transition1.gameObject.SetActive(true);
		yield return new WaitForSeconds(2);
		csplobby.GameStart(2);
		StopCoroutine("Second");
	}

	/// <summary>
	/// Same sequence as First for slot 2, sprite 2 and game 3.
	/// </summary>
	IEnumerator Third() {
		DOTween.defaultEaseType = Ease.Linear;
		AudioManager_DradaVex.GetInstance().SoundStrat("Select");
		btnObj[0].transform.DOLocalMoveY(-1000, 0.7f);
		btnObj[1].transform.DOLocalMoveY(-1000, 0.7f);
		btnObj[2].transform.DOLocalMoveX(0, 0.7f);
		btnObj[3].transform.DOLocalMoveY(-1000, 0.7f);
		btnObj[4].transform.DOLocalMoveY(-1000, 0.7f);
		float alpha = 1f;
		bool bAlpha = true;
		while (bAlpha){
			btnObj[0].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			btnObj[1].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			btnObj[3].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			btnObj[4].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			alpha -= 0.1f;
			if (alpha <= -1.1){
				bAlpha = false;
			}
			yield return new WaitForSeconds(0.03f);
		}
		TextObj.transform.DOLocalMoveY(-40, 3).SetEase(Ease.OutExpo);
		GameTextObj.sprite = GameTextSprite[2];
		GameTextObj.transform.DOScaleX(1, 1).SetEase(Ease.OutExpo);
		GameTextObj.SetNativeSize();
		float falpha = 0.1f;
		for (int j=0; j<60; j++) {
			TextObj.color = new Color(1, 1, 1, 1.0f-j/15.0f);
			GameTextObj.color = new Color(1, 1, 1, j/60.0f);
			yield return new WaitForSeconds(0.001f);
		}
		yield return new WaitForSeconds(1);
		transition1.gameObject.SetActive(true);
		yield return new WaitForSeconds(2);
		csplobby.GameStart(3);
		StopCoroutine("Third");
	}

	/// <summary>
	/// Same sequence as First for slot 3, sprite 3 and game 4.
	/// </summary>
	IEnumerator Fourth() {
		DOTween.defaultEaseType = Ease.Linear;
		AudioManager_DradaVex.GetInstance().SoundStrat("Select");
		btnObj[0].transform.DOLocalMoveY(-1000, 0.7f);
		btnObj[1].transform.DOLocalMoveY(-1000, 0.7f);
		btnObj[2].transform.DOLocalMoveY(-1000, 0.7f);
		btnObj[3].transform.DOLocalMoveX(0, 0.7f);
		btnObj[4].transform.DOLocalMoveY(-1000, 0.7f);
		float alpha = 1f;
		bool bAlpha = true;
		while (bAlpha){
			btnObj[0].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			btnObj[1].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			btnObj[2].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			btnObj[4].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			alpha -= 0.1f;
			if (alpha <= -1.1){
				bAlpha = false;
			}
			yield return new WaitForSeconds(0.03f);
		}
		TextObj.transform.DOLocalMoveY(-40, 3).SetEase(Ease.OutExpo);
		GameTextObj.sprite = GameTextSprite[3];
		GameTextObj.transform.DOScaleX(1, 1).SetEase(Ease.OutExpo);
		GameTextObj.SetNativeSize();
		float falpha = 0.1f;
		for (int j=0; j<60; j++) {
			TextObj.color = new Color(1, 1, 1, 1.0f-j/15.0f);
			GameTextObj.color = new Color(1, 1, 1, j/60.0f);
			yield return new WaitForSeconds(0.001f);
		}
		yield return new WaitForSeconds(1);
		transition1.gameObject.SetActive(true);
		yield return new WaitForSeconds(2);
		csplobby.GameStart(4);
		StopCoroutine("Fourth");
	}

	/// <summary>
	/// Same sequence as First for slot 4, sprite 4 and game 5.
	/// </summary>
	IEnumerator Fifth() {
		DOTween.defaultEaseType = Ease.Linear;
		AudioManager_DradaVex.GetInstance().SoundStrat("Select");
		btnObj[0].transform.DOLocalMoveY(-1000, 0.7f);
		btnObj[1].transform.DOLocalMoveY(-1000, 0.7f);
		btnObj[2].transform.DOLocalMoveY(-1000, 0.7f);
		btnObj[3].transform.DOLocalMoveY(-1000, 0.7f);
		btnObj[4].transform.DOLocalMoveX(0, 0.7f);
		float alpha = 1f;
		bool bAlpha = true;
		while (bAlpha){
			btnObj[0].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			btnObj[1].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			btnObj[2].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			btnObj[3].GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			alpha -= 0.1f;
			if (alpha <= -1.1){
				bAlpha = false;
			}
			yield return new WaitForSeconds(0.03f);
		}
		TextObj.transform.DOLocalMoveY(-40, 3).SetEase(Ease.OutExpo);
		GameTextObj.sprite = GameTextSprite[4];
		GameTextObj.transform.DOScaleX(1, 1).SetEase(Ease.OutExpo);
		GameTextObj.SetNativeSize();
		float falpha = 0.1f;
		for (int j=0; j<60; j++) {
			TextObj.color = new Color(1, 1, 1, 1.0f-j/15.0f);
			GameTextObj.color = new Color(1, 1, 1, j/60.0f);
			yield return new WaitForSeconds(0.001f);
		}
		yield return new WaitForSeconds(1);
		transition1.gameObject.SetActive(true);
		yield return new WaitForSeconds(2);
		csplobby.GameStart(5);
		StopCoroutine("Fifth");
	}

}
