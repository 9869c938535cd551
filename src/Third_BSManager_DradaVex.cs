/*
 * Runs a four-player card-sorting round on a landscape UI, where each player keeps a stack of ten
 * cards and sorts its front card left or right. MakeCard builds every stack, and two seconds later
 * StartTimer sets bMake so ChkCard starts accepting input. ChkCard compares a Left or Right choice
 * with the front card's name. A match slides the card away, re-stacks the rest, scores a point and
 * appends a new card at the back; a miss shows that player's penalty object and clears their
 * streak. Every third match in a row calls ThirdSuccess on the player's character.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

using DG.Tweening;

/// <summary>
/// Assumes four players throughout: the per-player arrays are indexed 0 to 3 and PanelObj 0 to 7,
/// and an object named _CSPLobby must exist when Awake runs.
/// </summary>
public class Third_BSManager_DradaVex : MonoBehaviour {
	/// <summary>
	/// Lobby component found in Awake; it supplies player names and receives the GameStart calls
	/// from Update and the button handlers.
	/// </summary>
	private LobbyHost_DradaVex csplobby;
	/// <summary>
	/// Per-player character objects; ChkCard reads bThird from their CommonCharacter_DradaVex
	/// component to ignore input, and calls ThirdSuccess on it after a three-match streak.
	/// </summary>
	public GameObject[] playerObj;
	/// <summary>
	/// Runs before Start, so csplobby is already set when Start copies the names.
	/// </summary>
	void Awake() {
		// Forces landscape-left orientation each time this component wakes.
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		// GameObject.Find matches active objects by exact name; if none is found it returns null
		// and the GetComponent call throws.
		csplobby = GameObject.Find("_CSPLobby").GetComponent<LobbyHost_DradaVex>();
	}

	private int sceneNum;


	/// <summary>
	/// Points per player; ChkCard adds one per correct sort and writes the value into the matching
	/// playerScoreText.
	/// </summary>
	public int[] playerScore = new int[4];
	public Text[] playerName;
	public Text[] playerScoreText;
	/// <summary>
	/// Card templates, one per player; each is cloned and activated, and its direct children are
	/// the images that receive random sprites.
	/// </summary>
	public GameObject[] cardObject;
	/// <summary>
	/// Each list is one player's stack with the front card at index 0. MakeCard fills it with ten
	/// cards, and ChkCard removes the front and appends one after every match, so the count stays
	/// at ten.
	/// </summary>
	private ArrayList playerCard0 = new ArrayList();
	private ArrayList playerCard1 = new ArrayList();
	private ArrayList playerCard2 = new ArrayList();
	private ArrayList playerCard3 = new ArrayList();
	
	public bool bTutorial;
	
	void Start() {
		for (int i = 0; i < 4; i++) {
			// Needs at least four entries in both playerName and the lobby's iPlayerName.
			playerName[i].text = csplobby.iPlayerName[i];
		}
	}

	/// <summary>
	/// Sprite pools for card faces; the indices drawn run from 0 to 18, so each pool needs at least
	/// 19 sprites.
	/// </summary>
	public Sprite[] CategoryA;
	public Sprite[] CategoryB;
	public Sprite[] CategoryC;
	public Sprite[] CategoryD;
	/// <summary>
	/// One per player; while active, ChkCard ignores that player's input. In this class only a miss
	/// in ChkCard activates it.
	/// </summary>
	public GameObject[] penaltyObj;
	public GameObject timerUI;

	/// <summary>
	/// bEnd blocks all sorting once set; bMake stays false until StartTimer, so input arriving
	/// while the stacks are being built is ignored.
	/// </summary>
	public bool bEnd, bMake;
	public AudioClip adMakeCard;
	public AudioClip adCardMove;

	public Image[] fadeImage;
	/// <summary>
	/// SpearObj is read as four transforms and Uppear as five by ThirtySecond and Question.
	/// </summary>
	public Transform[] SpearObj;
	public Transform[] Uppear;
	public Sprite[] UISpriteChange;

	/// <summary>
	/// Swaps the sprites of the four SpearObj images to UISpriteChange[0] and the five Uppear
	/// images to UISpriteChange[1], so UISpriteChange needs at least two entries.
	/// </summary>
	public void ThirtySecond() {
		for(int i=0;i<4;i++) {
			SpearObj[i].GetComponent<Image>().sprite = UISpriteChange[0];	
		}
		for(int i=0;i<5;i++) {
			Uppear[i].GetComponent<Image>().sprite = UISpriteChange[1];	
		}
	}

	public GameObject[] TenSecondObj;
	/// <summary>
	/// Activates the first three TenSecondObj entries; nothing in this class deactivates them.
	/// </summary>
	public void TenSecond() {
		for(int i=0;i<3;i++) {
			TenSecondObj[i].SetActive(true);	
		}
	}

	/// <summary>
	/// Eight panels, two per player: ChkCard calls Left on index 2*player and Right on index
	/// 2*player+1.
	/// </summary>
	public Third_BS_Panel_DradaVex[] PanelObj;
	/// <summary>
	/// Slides in the header pieces, fades in four images, then builds the stacks through MakeCard;
	/// the 1.5 s wait only delays the end of the coroutine.
	/// </summary>
	IEnumerator  Question() {
		// The delay depends on position so the middle piece moves first and the outer ones last: i
		// from 0 to 4 gives 0.5, 0.3, 0.1, 0.3 and 0.5 s.
		for(int i=0;i<5;i++) {
			float delay = 0f;
			if(i==2) {
				delay = 0.1f;
			} else if(i==1||i==3) {
				delay = 0.3f;
			} else {
				delay = 0.5f;
			}
			// OutExpo makes each piece move fast at first and then settle at y=-11 over one
			// second.
			Uppear[i].DOLocalMoveY(-11, 1f).SetEase(Ease.OutExpo).SetDelay(delay);	
		}
		for(int i=0;i<4;i++) {
			SpearObj[i].DOLocalMoveY(488, 1f).SetEase(Ease.OutExpo);
		}
		
		for(int i=0;i<4;i++) {
			// DOFade tweens the Image alpha to 1 over one second.
			fadeImage[i].GetComponent<Image>().DOFade(1f,1f);
		}
		MakeCard();
		yield return new WaitForSeconds(1.5f);
	}

	/// <summary>
	/// Consecutive correct sorts per player; reset to zero on a miss and after each third match.
	/// </summary>
	int[] successNum = new int[4];

	/// <summary>
	/// Builds the four stacks with the same steps, differing only in template, list and parent name
	/// CardPlayer0 to CardPlayer3, each of which must exist as an active object.
	/// </summary>
	void MakeCard() {
		// Sets full volume on this object's AudioSource, which ChkCard later uses for the card
		// sound.
		GetComponent<AudioSource>().volume = 1;
		for (int i = 0; i < 4; i++) {
			switch (i) {
			case 0:
				// Card j drops from y=900 to y=j*40 after 1+0.15*j seconds and gets 0.95 times the
				// scale of the card before it. For example, j=3 lands at y=120, starts at 1.45 s,
				// and has scale 0.95^3, about 0.857.
				for(int j=0;j<10;j++) {
					// The clone is created at the world origin and repositioned after parenting.
					GameObject playerCardInstance = Instantiate(cardObject[0].gameObject, new Vector3(0, 0, 0), Quaternion.identity);
					playerCardInstance.SetActive(true);
					// The front card keeps full scale, lands at y=0 and leaves its child images
					// enabled, so it alone shows its face.
					if(j==0) {
						// Parenting first makes the following scale and position values relative
						// to CardPlayer0.
						playerCardInstance.transform.SetParent(GameObject.Find("CardPlayer0").transform);
						playerCardInstance.transform.localScale = new Vector3(1,1,1);
						playerCardInstance.transform.localPosition = new Vector3(0,900,0);
						playerCardInstance.transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.OutExpo).SetDelay(1f);

						// GetComponentInChildren returns the card's own Transform first, so the
						// foreach walks that card's direct children.
						Transform target = playerCardInstance.GetComponentInChildren<Transform>();
						foreach(Transform clone in target) {
							// Each child picks a category. Case 0 draws from CategoryA and names
							// the card Left; case 1 draws from CategoryB and names it Right. The
							// name is overwritten for each child, so the last child's pick decides
							// which answer ChkCard expects.
							int index = Random.Range(0,2);
							switch(index) {
							case 0:
								clone.GetComponent<Image>().sprite = CategoryA[Random.Range(0,19)];
								playerCardInstance.name = "Left";
								break;
							case 1:
								clone.GetComponent<Image>().sprite = CategoryB[Random.Range(0,19)];
								playerCardInstance.name = "Right";
								break;
							case 2:
								clone.GetComponent<Image>().sprite = CategoryC[Random.Range(0,19)];
								playerCardInstance.name = "Left";
								break;
							case 3:
								clone.GetComponent<Image>().sprite = CategoryD[Random.Range(0,19)];
								playerCardInstance.name = "Left";
								break;
							}
						}
					} else {
						// Reads the previous card's scale, so cards must be added to the list in
						// order for the 0.95 shrink to compound.
						GameObject target = (GameObject)playerCard0[j-1];
						playerCardInstance.transform.SetParent(GameObject.Find("CardPlayer0").transform);
						// Only x and y shrink; z stays 1.
						playerCardInstance.transform.localScale = new Vector3(target.transform.localScale.x*0.95f,target.transform.localScale.y*0.95f,1);
						playerCardInstance.transform.localPosition = new Vector3(0,900,0);
						playerCardInstance.transform.DOLocalMoveY(j*40, 0.5f).SetEase(Ease.OutExpo).SetDelay(j*0.15f + 1f);

						Transform target1 = playerCardInstance.GetComponentInChildren<Transform>();
						foreach(Transform clone in target1) {
							int index = Random.Range(0,2);
							// Faces of cards behind the front stay hidden until ChkCard makes that
							// card the front.
							clone.GetComponent<Image>().enabled = false;
							switch(index) {
							case 0:
								clone.GetComponent<Image>().sprite = CategoryA[Random.Range(0,19)];
								playerCardInstance.name = "Left";
								break;
							case 1:
								clone.GetComponent<Image>().sprite = CategoryB[Random.Range(0,19)];
								playerCardInstance.name = "Right";
								break;
							case 2:
								clone.GetComponent<Image>().sprite = CategoryC[Random.Range(0,19)];
								playerCardInstance.name = "Left";
								break;
							case 3:
								clone.GetComponent<Image>().sprite = CategoryD[Random.Range(0,19)];
								playerCardInstance.name = "Left";
								break;
							}
						}
					}
					// Each new card is moved to first sibling, so it draws behind all earlier ones
					// and card 0 ends up on top.
					playerCard0.Add(playerCardInstance);
					playerCardInstance.GetComponent<RectTransform>().SetAsFirstSibling();
				}
				break;
			case 1:
				for(int j=0;j<10;j++) {
					// Player 1's stack is built exactly as player 0's, under CardPlayer1 from
					// cardObject[1].
					GameObject playerCardInstance = Instantiate(cardObject[1].gameObject, new Vector3(0, 0, 0), Quaternion.identity);
					playerCardInstance.SetActive(true);
					if(j==0) {
						playerCardInstance.transform.SetParent(GameObject.Find("CardPlayer1").transform);
						playerCardInstance.transform.localScale = new Vector3(1,1,1);
						playerCardInstance.transform.localPosition = new Vector3(0,900,0);
						playerCardInstance.transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.OutExpo).SetDelay(1f);

						Transform target = playerCardInstance.GetComponentInChildren<Transform>();
						foreach(Transform clone in target) {
							int index = Random.Range(0,2);
							switch(index) {
							case 0:
								clone.GetComponent<Image>().sprite = CategoryA[Random.Range(0,19)];
								playerCardInstance.name = "Left";
								break;
							case 1:
								clone.GetComponent<Image>().sprite = CategoryB[Random.Range(0,19)];
								playerCardInstance.name = "Right";
								break;
							case 2:
								clone.GetComponent<Image>().sprite = CategoryC[Random.Range(0,19)];
								playerCardInstance.name = "Left";
								break;
							case 3:
								clone.GetComponent<Image>().sprite = CategoryD[Random.Range(0,19)];
								playerCardInstance.name = "Left";
								break;
							}
						}
					} else {
						GameObject target = (GameObject)playerCard1[j-1];
						playerCardInstance.transform.SetParent(GameObject.Find("CardPlayer1").transform);
						playerCardInstance.transform.localScale = new Vector3(target.transform.localScale.x*0.95f,target.transform.localScale.y*0.95f,1);
						playerCardInstance.transform.localPosition = new Vector3(0,900,0);
						playerCardInstance.transform.DOLocalMoveY(j*40, 0.5f).SetEase(Ease.OutExpo).SetDelay(j*0.15f + 1f);

						Transform target1 = playerCardInstance.GetComponentInChildren<Transform>();
						foreach(Transform clone in target1) {
							int index = Random.Range(0,2);
							clone.GetComponent<Image>().enabled = false;
							switch(index) {
							case 0:
								clone.GetComponent<Image>().sprite = CategoryA[Random.Range(0,19)];
								playerCardInstance.name = "Left";
								break;
							case 1:
								clone.GetComponent<Image>().sprite = CategoryB[Random.Range(0,19)];
								playerCardInstance.name = "Right";
								break;
							case 2:
								clone.GetComponent<Image>().sprite = CategoryC[Random.Range(0,19)];
								playerCardInstance.name = "Left";
								break;
							case 3:
								clone.GetComponent<Image>().sprite = CategoryD[Random.Range(0,19)];
								playerCardInstance.name = "Left";
								break;
							}
						}
					}
					playerCard1.Add(playerCardInstance);
					playerCardInstance.GetComponent<RectTransform>().SetAsFirstSibling();
				}
				break;
			case 2:
				for(int j=0;j<10;j++) {
					// Player 2's stack, under CardPlayer2 from cardObject[2].
					GameObject playerCardInstance = Instantiate(cardObject[2].gameObject, new Vector3(0, 0, 0), Quaternion.identity);
					playerCardInstance.SetActive(true);
					if(j==0) {
						playerCardInstance.transform.SetParent(GameObject.Find("CardPlayer2").transform);
						playerCardInstance.transform.localScale = new Vector3(1,1,1);
						playerCardInstance.transform.localPosition = new Vector3(0,900,0);
						playerCardInstance.transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.OutExpo).SetDelay(1f);

						Transform target = playerCardInstance.GetComponentInChildren<Transform>();
						foreach(Transform clone in target) {
							int index = Random.Range(0,2);
							switch(index) {
							case 0:
								clone.GetComponent<Image>().sprite = CategoryA[Random.Range(0,19)];
								playerCardInstance.name = "Left";
								break;
							case 1:
								clone.GetComponent<Image>().sprite = CategoryB[Random.Range(0,19)];
								playerCardInstance.name = "Right";
								break;
							case 2:
								clone.GetComponent<Image>().sprite = CategoryC[Random.Range(0,19)];
								playerCardInstance.name = "Left";
								break;
							case 3:
								clone.GetComponent<Image>().sprite = CategoryD[Random.Range(0,19)];
								playerCardInstance.name = "Left";
								break;
							}
						}
					} else {
						GameObject target = (GameObject)playerCard2[j-1];
						playerCardInstance.transform.SetParent(GameObject.Find("CardPlayer2").transform);
						playerCardInstance.transform.localScale = new Vector3(target.transform.localScale.x*0.95f,target.transform.localScale.y*0.95f,1);
						playerCardInstance.transform.localPosition = new Vector3(0,900,0);
						playerCardInstance.transform.DOLocalMoveY(j*40, 0.5f).SetEase(Ease.OutExpo).SetDelay(j*0.15f + 1f);

						Transform target1 = playerCardInstance.GetComponentInChildren<Transform>();
						foreach(Transform clone in target1) {
							int index = Random.Range(0,2);
							clone.GetComponent<Image>().enabled = false;
							switch(index) {
							case 0:
								clone.GetComponent<Image>().sprite = CategoryA[Random.Range(0,19)];
								playerCardInstance.name = "Left";
								break;
							case 1:
								clone.GetComponent<Image>().sprite = CategoryB[Random.Range(0,19)];
								playerCardInstance.name = "Right";
								break;
							case 2:
								clone.GetComponent<Image>().sprite = CategoryC[Random.Range(0,19)];
								playerCardInstance.name = "Left";
								break;
							case 3:
								clone.GetComponent<Image>().sprite = CategoryD[Random.Range(0,19)];
								playerCardInstance.name = "Left";
								break;
							}
						}
					}
					playerCard2.Add(playerCardInstance);
					playerCardInstance.GetComponent<RectTransform>().SetAsFirstSibling();
				}
				break;
			case 3:
				for(int j=0;j<10;j++) {
					// Player 3's stack, under CardPlayer3 from cardObject[3].
					GameObject playerCardInstance = Instantiate(cardObject[3].gameObject, new Vector3(0, 0, 0), Quaternion.identity);
					playerCardInstance.SetActive(true);
					if(j==0) {
						playerCardInstance.transform.SetParent(GameObject.Find("CardPlayer3").transform);
						playerCardInstance.transform.localScale = new Vector3(1,1,1);
						playerCardInstance.transform.localPosition = new Vector3(0,900,0);
						playerCardInstance.transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.OutExpo).SetDelay(1f);

						Transform target = playerCardInstance.GetComponentInChildren<Transform>();
						foreach(Transform clone in target) {
							int index = Random.Range(0,2);
							switch(index) {
							case 0:
								clone.GetComponent<Image>().sprite = CategoryA[Random.Range(0,19)];
								playerCardInstance.name = "Left";
								break;
							case 1:
								clone.GetComponent<Image>().sprite = CategoryB[Random.Range(0,19)];
								playerCardInstance.name = "Right";
								break;
							case 2:
								clone.GetComponent<Image>().sprite = CategoryC[Random.Range(0,19)];
								playerCardInstance.name = "Left";
								break;
							case 3:
								clone.GetComponent<Image>().sprite = CategoryD[Random.Range(0,19)];
								playerCardInstance.name = "Left";
								break;
							}
						}
					} else {
						GameObject target = (GameObject)playerCard3[j-1];
						playerCardInstance.transform.SetParent(GameObject.Find("CardPlayer3").transform);
						playerCardInstance.transform.localScale = new Vector3(target.transform.localScale.x*0.95f,target.transform.localScale.y*0.95f,1);
						playerCardInstance.transform.localPosition = new Vector3(0,900,0);
						playerCardInstance.transform.DOLocalMoveY(j*40, 0.5f).SetEase(Ease.OutExpo).SetDelay(j*0.15f + 1f);

						Transform target1 = playerCardInstance.GetComponentInChildren<Transform>();
						foreach(Transform clone in target1) {
							int index = Random.Range(0,2);
							clone.GetComponent<Image>().enabled = false;
							switch(index) {
							case 0:
								clone.GetComponent<Image>().sprite = CategoryA[Random.Range(0,19)];
								playerCardInstance.name = "Left";
								break;
							case 1:
								clone.GetComponent<Image>().sprite = CategoryB[Random.Range(0,19)];
								playerCardInstance.name = "Right";
								break;
							case 2:
								clone.GetComponent<Image>().sprite = CategoryC[Random.Range(0,19)];
								playerCardInstance.name = "Left";
								break;
							case 3:
								clone.GetComponent<Image>().sprite = CategoryD[Random.Range(0,19)];
								playerCardInstance.name = "Left";
								break;
							}
						}
					}
					playerCard3.Add(playerCardInstance);
					playerCardInstance.GetComponent<RectTransform>().SetAsFirstSibling();
				}
				break;
			}
		}
		// Input opens two seconds after building. The last card's drop starts at 2.35 s and ends
		// at 2.85 s, so sorting can begin while that card is still moving.
		Invoke("StartTimer",2f);
	}

	/// <summary>
	/// Called through Invoke from MakeCard; setting bMake here is what allows ChkCard to act.
	/// </summary>
	void StartTimer() {
		bMake = true;
		timerUI.SetActive(true);
	}	

	/// <summary>
	/// Handles one sort choice for a player index 0 to 3 and a point of Left or Right; any other
	/// player value does nothing. The four cases follow the same flow, each with its own list,
	/// template, parent name and panel pair.
	/// </summary>
	public void ChkCard(int player, string point) {
		if(!bMake) {return;}
		switch(player) {
		case 0:
			// Ignores input while the penalty object is active, after the round has ended, or
			// while the character's bThird is set.
			if(penaltyObj[player].activeSelf||bEnd||playerObj[player].GetComponent<CommonCharacter_DradaVex>().bThird) {return;}
			// The front card is the one judged; after MakeCard the list always holds ten cards.
			GameObject card = (GameObject)playerCard0[0];
			// Scale multiplier for re-stacking. It starts at 1, so the card at s=1 gets 0.95 and
			// s=2 gets 0.9025, matching MakeCard's shrink.
			float index = 1f;
			bool chk = false;
			if(point==card.name&&point=="Left") {
				chk = true;
				// Resets z to 0 while keeping x and y, then slides the card 500 units left over
				// 0.25 s.
				card.transform.localPosition = new Vector3(card.transform.localPosition.x,card.transform.localPosition.y);
				card.transform.DOLocalMoveX(-500f,0.25f).SetEase(Ease.Linear);
				// Removing the front shifts every card one index forward before the re-stack loop
				// runs.
				playerCard0.RemoveAt(0);
				PanelObj[0].Left();
				// Moves each remaining card to the slot for its new index: y=s*40 with shrinking
				// scale, and the new front card to y=0 at full scale.
				for(int s = 0; s<playerCard0.Count;s++) {
					GameObject target = (GameObject)playerCard0[s];
					if(s == 0) {
						// Reveals the new front card's child images and brings them to z=-1.
						Transform target1 = target.GetComponentInChildren<Transform>();
						foreach(Transform clone in target1) {
							clone.GetComponent<Image>().enabled = true;
							clone.transform.localPosition = new Vector3(0,0,-1);
						}
						Sequence seq = DOTween.Sequence();
						// The move to y=0 and the scale to 1 are joined, so both 0.1 s tweens play
						// together.
						seq.Append(target.transform.DOLocalMoveY(0,0.1f).SetEase(Ease.Linear));
						seq.Join(target.transform.DOScale(new Vector3(1f,1f,1),0.1f).SetEase(Ease.Linear));
					} else {
						Sequence seq = DOTween.Sequence();
						seq.Append(target.transform.DOLocalMoveY(s*40,0.1f).SetEase(Ease.Linear));
						seq.Join(target.transform.DOScale(new Vector3(index*0.95f,index*0.95f,1),0.1f).SetEase(Ease.Linear));
						index *= 0.95f;
					}
				}
			} else if(point==card.name&&point=="Right") {
				// Same as the Left case, but the card slides to x=500 and the panel's Right is
				// called. The moves here take 0.05 s, while the front card's scale still takes 0.1
				// s.
				chk = true;
				card.transform.localPosition = new Vector3(0,0,-1);
				card.transform.DOLocalMoveX(500f,0.25f).SetEase(Ease.Linear);
				playerCard0.RemoveAt(0);
				PanelObj[1].Right();
				for(int s = 0; s<playerCard0.Count;s++) {
					GameObject target = (GameObject)playerCard0[s];
					if(s == 0) {
						Transform target1 = target.GetComponentInChildren<Transform>();
						foreach(Transform clone in target1) {
							clone.GetComponent<Image>().enabled = true;
							clone.transform.localPosition = new Vector3(0,0,-1);
						}
						Sequence seq = DOTween.Sequence();
						seq.Append(target.transform.DOLocalMoveY(0,0.05f).SetEase(Ease.Linear));
						seq.Join(target.transform.DOScale(new Vector3(1f,1f,1),0.1f).SetEase(Ease.Linear));
					} else {
						Sequence seq = DOTween.Sequence();
						seq.Append(target.transform.DOLocalMoveY(s*40,0.05f).SetEase(Ease.Linear));
						seq.Join(target.transform.DOScale(new Vector3(index*0.95f,index*0.95f,1),0.05f).SetEase(Ease.Linear));
						index *= 0.95f;
					}
				}
			} else if(point!=card.name) {
				// A mismatch clears the streak and shows the penalty object, which then blocks
				// this player's input through the check at the top.
				successNum[player] = 0;
				chk = false;
				penaltyObj[player].SetActive(true);
			}
			// On a match, the code counts the streak, adds a point and refills the stack so it
			// stays at ten cards.
			if(chk==true) {
				successNum[player] +=1;
				// Three matches in a row take successNum to 1, 2 and 3. At 3, ThirdSuccess fires
				// and the count returns to 0, so the next trigger needs three more matches.
				if(successNum[player]==3) {
					playerObj[player].GetComponent<CommonCharacter_DradaVex>().ThirdSuccess();
					successNum[player] = 0;
				}
				// PlayOneShot lets overlapping card sounds play without cutting each other off.
				GetComponent<AudioSource>().PlayOneShot(adCardMove);
				playerScore[player]+=1;
				// The score text is rebuilt from the number on each match.
				playerScoreText[player].text = "" + playerScore[player];
				GameObject playerCardInstance = Instantiate(cardObject[0].gameObject, new Vector3(0, 0, 0), Quaternion.identity);
				playerCardInstance.SetActive(true);
				// The new card copies the current last card's scale and y, so it sits directly
				// behind it; it is not tweened.
				GameObject target = (GameObject)playerCard0[playerCard0.Count-1];
				playerCardInstance.transform.SetParent(GameObject.Find("CardPlayer0").transform);
				playerCardInstance.transform.localScale = new Vector3(target.transform.localScale.x,target.transform.localScale.y,0);
				playerCardInstance.transform.localPosition = new Vector3(0,target.transform.localPosition.y ,0);
				
				Transform target1 = playerCardInstance.GetComponentInChildren<Transform>();
				foreach(Transform clone in target1) {
					// Hidden until this card reaches the front.
					clone.GetComponent<Image>().enabled = false;
					int categoryIndex = Random.Range(0,2);
					switch(categoryIndex) {
					case 0:
						clone.GetComponent<Image>().sprite = CategoryA[Random.Range(0,19)];
						playerCardInstance.name = "Left";
						break;
					case 1:
						clone.GetComponent<Image>().sprite = CategoryB[Random.Range(0,19)];
						playerCardInstance.name = "Right";
						break;
					case 2:
						clone.GetComponent<Image>().sprite = CategoryC[Random.Range(0,19)];
						playerCardInstance.name = "Left";
						break;
					case 3:
						clone.GetComponent<Image>().sprite = CategoryD[Random.Range(0,19)];
						playerCardInstance.name = "Left";
						break;
					}
				}
				playerCard0.Add(playerCardInstance);
				// First sibling, so it draws behind the rest of the stack.
				playerCardInstance.GetComponent<RectTransform>().SetAsFirstSibling();
			}
			break;

		case 1:
			// Player 1 follows the same flow as player 0, using playerCard1, cardObject[1],
			// CardPlayer1 and panels 2 and 3.
			if(penaltyObj[player].activeSelf||bEnd||playerObj[player].GetComponent<CommonCharacter_DradaVex>().bThird) {return;}
			GameObject card1 = (GameObject)playerCard1[0];
			float index1 = 1f;
			bool chk1 = false;
			if(point==card1.name&&point=="Left") {
				chk1 = true;
				card1.transform.localPosition = new Vector3(0,0,-1);
				card1.transform.DOLocalMoveX(-500f,0.25f).SetEase(Ease.Linear);
				playerCard1.RemoveAt(0);
				PanelObj[2].Left();
				for(int s = 0; s<playerCard1.Count;s++) {
					GameObject target = (GameObject)playerCard1[s];
					if(s == 0) {
						Transform target1 = target.GetComponentInChildren<Transform>();
						foreach(Transform clone in target1) {
							clone.GetComponent<Image>().enabled = true;
							clone.transform.localPosition = new Vector3(0,0,-1);
						}
						// Also enables the card's own Image, besides its children's.
						target.GetComponent<Image>().enabled = true;
						Sequence seq = DOTween.Sequence();
						seq.Append(target.transform.DOLocalMoveY(0,0.1f).SetEase(Ease.Linear));
						seq.Join(target.transform.DOScale(new Vector3(1f,1f,1),0.1f).SetEase(Ease.Linear));
					} else {
						Sequence seq = DOTween.Sequence();
						seq.Append(target.transform.DOLocalMoveY(s*40,0.1f).SetEase(Ease.Linear));
						seq.Join(target.transform.DOScale(new Vector3(index1*0.95f,index1*0.95f,1),0.1f).SetEase(Ease.Linear));
						index1 *= 0.95f;
					}
				}
			} else if(point==card1.name&&point=="Right") {
				chk1 = true;
				card1.transform.localPosition = new Vector3(0,0,-1);
				card1.transform.DOLocalMoveX(500f,0.25f).SetEase(Ease.Linear);
				playerCard1.RemoveAt(0);
				PanelObj[3].Right();
				for(int s = 0; s<playerCard1.Count;s++) {
					GameObject target = (GameObject)playerCard1[s];
					if(s == 0) {
						Transform target1 = target.GetComponentInChildren<Transform>();
						foreach(Transform clone in target1) {
							clone.GetComponent<Image>().enabled = true;
							clone.transform.localPosition = new Vector3(0,0,-1);
						}
						target.GetComponent<Image>().enabled = true;
						Sequence seq = DOTween.Sequence();
						seq.Append(target.transform.DOLocalMoveY(0,0.05f).SetEase(Ease.Linear));
						seq.Join(target.transform.DOScale(new Vector3(1f,1f,1),0.1f).SetEase(Ease.Linear));
					} else {
						Sequence seq = DOTween.Sequence();
						seq.Append(target.transform.DOLocalMoveY(s*40,0.05f).SetEase(Ease.Linear));
						seq.Join(target.transform.DOScale(new Vector3(index1*0.95f,index1*0.95f,1),0.05f).SetEase(Ease.Linear));
						index1 *= 0.95f;
					}
				}
			} else if(point!=card1.name) {
				chk1 = false;
				penaltyObj[player].SetActive(true);
				successNum[player] = 0;
			}
			if(chk1==true) {
				successNum[player] +=1;
				if(successNum[player]==3) {
					playerObj[player].GetComponent<CommonCharacter_DradaVex>().ThirdSuccess();
					successNum[player] = 0;
				}
				GetComponent<AudioSource>().PlayOneShot(adCardMove);
				playerScore[player]+=1;
				playerScoreText[player].text = "" + playerScore[player];
				GameObject playerCardInstance = Instantiate(cardObject[1].gameObject, new Vector3(0, 0, 0), Quaternion.identity);
				playerCardInstance.SetActive(true);
				GameObject target = (GameObject)playerCard1[playerCard1.Count-1];
				playerCardInstance.transform.SetParent(GameObject.Find("CardPlayer1").transform);
				playerCardInstance.transform.localScale = new Vector3(target.transform.localScale.x,target.transform.localScale.y,0);
				// The new card's z is taken from Time.time, the seconds since startup.
				playerCardInstance.transform.localPosition = new Vector3(0,target.transform.localPosition.y,Time.time);
				
				Transform target1 = playerCardInstance.GetComponentInChildren<Transform>();
				foreach(Transform clone in target1) {
					clone.GetComponent<Image>().enabled = false;
					int categoryIndex = Random.Range(0,2);
					switch(categoryIndex) {
					case 0:
						clone.GetComponent<Image>().sprite = CategoryA[Random.Range(0,19)];
						playerCardInstance.name = "Left";
						break;
					case 1:
						clone.GetComponent<Image>().sprite = CategoryB[Random.Range(0,19)];
						playerCardInstance.name = "Right";
						break;
					case 2:
						clone.GetComponent<Image>().sprite = CategoryC[Random.Range(0,19)];
						playerCardInstance.name = "Left";
						break;
					case 3:
						clone.GetComponent<Image>().sprite = CategoryD[Random.Range(0,19)];
						playerCardInstance.name = "Left";
						break;
					}
				}
				playerCard1.Add(playerCardInstance);
				playerCardInstance.GetComponent<RectTransform>().SetAsFirstSibling();
			}
			break;

		case 2:
			// Player 2 follows the same flow, using playerCard2, cardObject[2], CardPlayer2 and
			// panels 4 and 5.
			if(penaltyObj[player].activeSelf||bEnd||playerObj[player].GetComponent<CommonCharacter_DradaVex>().bThird) {return;}
			GameObject card2 = (GameObject)playerCard2[0];
			float index2 = 1f;
			bool chk2 = false;
			if(point==card2.name&&point=="Left") {
				chk2 = true;
				card2.transform.localPosition = new Vector3(0,0,-1);
				card2.transform.DOLocalMoveX(-500f,0.25f).SetEase(Ease.Linear);
				playerCard2.RemoveAt(0);
				PanelObj[4].Left();
				for(int s = 0; s<playerCard2.Count;s++) {
					GameObject target = (GameObject)playerCard2[s];
					if(s == 0) {
						Transform target1 = target.GetComponentInChildren<Transform>();
						foreach(Transform clone in target1) {
							clone.GetComponent<Image>().enabled = true;
							clone.transform.localPosition = new Vector3(0,0,-1);
						}
						target.GetComponent<Image>().enabled = true;
						Sequence seq = DOTween.Sequence();
						seq.Append(target.transform.DOLocalMoveY(0,0.1f).SetEase(Ease.Linear));
						seq.Join(target.transform.DOScale(new Vector3(1f,1f,1),0.1f).SetEase(Ease.Linear));
					} else {
						Sequence seq = DOTween.Sequence();
						seq.Append(target.transform.DOLocalMoveY(s*40,0.1f).SetEase(Ease.Linear));
						seq.Join(target.transform.DOScale(new Vector3(index2*0.95f,index2*0.95f,1),0.1f).SetEase(Ease.Linear));
						index2 *= 0.95f;
					}
				}
			} else if(point==card2.name&&point=="Right") {
				chk2 = true;
				card2.transform.localPosition = new Vector3(0,0,-1);
				card2.transform.DOLocalMoveX(500f,0.25f).SetEase(Ease.Linear);
				playerCard2.RemoveAt(0);
				PanelObj[5].Right();
				for(int s = 0; s<playerCard2.Count;s++) {
					GameObject target = (GameObject)playerCard2[s];
					if(s == 0) {
						Transform target1 = target.GetComponentInChildren<Transform>();
						foreach(Transform clone in target1) {
							clone.GetComponent<Image>().enabled = true;
							clone.transform.localPosition = new Vector3(0,0,-1);
						}
						target.GetComponent<Image>().enabled = true;
						Sequence seq = DOTween.Sequence();
						seq.Append(target.transform.DOLocalMoveY(0,0.05f).SetEase(Ease.Linear));
						seq.Join(target.transform.DOScale(new Vector3(1f,1f,1),0.1f).SetEase(Ease.Linear));
					} else {
						Sequence seq = DOTween.Sequence();
						seq.Append(target.transform.DOLocalMoveY(s*40,0.05f).SetEase(Ease.Linear));
						seq.Join(target.transform.DOScale(new Vector3(index2*0.95f,index2*0.95f,1),0.05f).SetEase(Ease.Linear));
						index2 *= 0.95f;
					}
				}
			} else if(point!=card2.name) {
				chk2 = false;
				penaltyObj[player].SetActive(true);
				successNum[player] = 0;
			}
			if(chk2==true) {
				successNum[player] +=1;
				if(successNum[player]==3) {
					playerObj[player].GetComponent<CommonCharacter_DradaVex>().ThirdSuccess();
					successNum[player] = 0;
				}
				GetComponent<AudioSource>().PlayOneShot(adCardMove);
				playerScore[player]+=1;
				playerScoreText[player].text = "" + playerScore[player];
				GameObject playerCardInstance = Instantiate(cardObject[2].gameObject, new Vector3(0, 0, 0), Quaternion.identity);
				playerCardInstance.SetActive(true);
				GameObject target = (GameObject)playerCard2[playerCard2.Count-1];
				playerCardInstance.transform.SetParent(GameObject.Find("CardPlayer2").transform);
				playerCardInstance.transform.localScale = new Vector3(target.transform.localScale.x,target.transform.localScale.y,0);
				playerCardInstance.transform.localPosition = new Vector3(0,target.transform.localPosition.y,Time.time);
				
				Transform target1 = playerCardInstance.GetComponentInChildren<Transform>();
				foreach(Transform clone in target1) {
					clone.GetComponent<Image>().enabled = false;
					int categoryIndex = Random.Range(0,2);
					switch(categoryIndex) {
					case 0:
						clone.GetComponent<Image>().sprite = CategoryA[Random.Range(0,19)];
						playerCardInstance.name = "Left";
						break;
					case 1:
						clone.GetComponent<Image>().sprite = CategoryB[Random.Range(0,19)];
						playerCardInstance.name = "Right";
						break;
					case 2:
						clone.GetComponent<Image>().sprite = CategoryC[Random.Range(0,19)];
						playerCardInstance.name = "Left";
						break;
					case 3:
						clone.GetComponent<Image>().sprite = CategoryD[Random.Range(0,19)];
						playerCardInstance.name = "Left";
						break;
					}
				}
				playerCard2.Add(playerCardInstance);
				playerCardInstance.GetComponent<RectTransform>().SetAsFirstSibling();
			}
			break;


		case 3:
			// Player 3 follows the same flow, using playerCard3, cardObject[3], CardPlayer3 and
			// panels 6 and 7.
			if(penaltyObj[player].activeSelf||bEnd||playerObj[player].GetComponent<CommonCharacter_DradaVex>().bThird) {return;}
			GameObject card3 = (GameObject)playerCard3[0];
			float index3 = 1f;
			bool chk3 = false;
			// Sets the front card to (0,0,-1) before judging, so this happens on a miss as well.
			card3.transform.localPosition = new Vector3(0,0,-1);
			if(point==card3.name&&point=="Left") {
				chk3 = true;
				card3.transform.localPosition = new Vector3(0,0,-1);
				card3.transform.DOLocalMoveX(-500f,0.25f).SetEase(Ease.Linear);
				playerCard3.RemoveAt(0);
				PanelObj[6].Left();
				for(int s = 0; s<playerCard3.Count;s++) {
					GameObject target = (GameObject)playerCard3[s];
					if(s == 0) {
						Transform target1 = target.GetComponentInChildren<Transform>();
						foreach(Transform clone in target1) {
							clone.GetComponent<Image>().enabled = true;
							clone.transform.localPosition = new Vector3(0,0,-1);
						}
						target.GetComponent<Image>().enabled = true;
						Sequence seq = DOTween.Sequence();
						seq.Append(target.transform.DOLocalMoveY(0,0.1f).SetEase(Ease.Linear));
						seq.Join(target.transform.DOScale(new Vector3(1f,1f,1),0.1f).SetEase(Ease.Linear));
					} else {
						Sequence seq = DOTween.Sequence();
						seq.Append(target.transform.DOLocalMoveY(s*40,0.1f).SetEase(Ease.Linear));
						seq.Join(target.transform.DOScale(new Vector3(index3*0.95f,index3*0.95f,1),0.1f).SetEase(Ease.Linear));
						index3 *= 0.95f;
					}
				}
			} else if(point==card3.name&&point=="Right") {
				chk3 = true;
				card3.transform.localPosition = new Vector3(0,0,-1);
				card3.transform.DOLocalMoveX(500f,0.25f).SetEase(Ease.Linear);
				playerCard3.RemoveAt(0);
				PanelObj[7].Right();
				for(int s = 0; s<playerCard3.Count;s++) {
					GameObject target = (GameObject)playerCard3[s];
					if(s == 0) {
						Transform target1 = target.GetComponentInChildren<Transform>();
						foreach(Transform clone in target1) {
							clone.GetComponent<Image>().enabled = true;
							clone.transform.localPosition = new Vector3(0,0,-1);
						}
						target.GetComponent<Image>().enabled = true;
						Sequence seq = DOTween.Sequence();
						seq.Append(target.transform.DOLocalMoveY(0,0.05f).SetEase(Ease.Linear));
						seq.Join(target.transform.DOScale(new Vector3(1f,1f,1),0.1f).SetEase(Ease.Linear));
					} else {
						Sequence seq = DOTween.Sequence();
						seq.Append(target.transform.DOLocalMoveY(s*40,0.05f).SetEase(Ease.Linear));
						seq.Join(target.transform.DOScale(new Vector3(index3*0.95f,index3*0.95f,1),0.05f).SetEase(Ease.Linear));
						index3 *= 0.95f;
					}
				}
			} else if(point!=card3.name) {
				chk3 = false;
				penaltyObj[player].SetActive(true);
				successNum[player] = 0;
			}
			if(chk3==true) {
				successNum[player] +=1;
				if(successNum[player]==3) {
					playerObj[player].GetComponent<CommonCharacter_DradaVex>().ThirdSuccess();
					successNum[player] = 0;
				}
				GetComponent<AudioSource>().PlayOneShot(adCardMove);
				playerScore[player]+=1;
				playerScoreText[player].text = "" + playerScore[player];
				GameObject playerCardInstance = Instantiate(cardObject[3].gameObject, new Vector3(0, 0, 0), Quaternion.identity);
				playerCardInstance.SetActive(true);
				GameObject target = (GameObject)playerCard3[playerCard3.Count-1];
				playerCardInstance.transform.SetParent(GameObject.Find("CardPlayer3").transform);
				playerCardInstance.transform.localScale = new Vector3(target.transform.localScale.x,target.transform.localScale.y,0);
				playerCardInstance.transform.localPosition = new Vector3(0,target.transform.localPosition.y,Time.time);

				Transform target1 = playerCardInstance.GetComponentInChildren<Transform>();
				foreach(Transform clone in target1) {
					clone.GetComponent<Image>().enabled = false;
					int index4 = Random.Range(0,2);
					switch(index4) {
					case 0:
						clone.GetComponent<Image>().sprite = CategoryA[Random.Range(0,19)];
						playerCardInstance.name = "Left";
						break;
					case 1:
						clone.GetComponent<Image>().sprite = CategoryB[Random.Range(0,19)];
						playerCardInstance.name = "Right";
						break;
					case 2:
						clone.GetComponent<Image>().sprite = CategoryC[Random.Range(0,19)];
						playerCardInstance.name = "Left";
						break;
					case 3:
						clone.GetComponent<Image>().sprite = CategoryD[Random.Range(0,19)];
						playerCardInstance.name = "Left";
						break;
					}
				}
				playerCard3.Add(playerCardInstance);
				playerCardInstance.GetComponent<RectTransform>().SetAsFirstSibling();
			}
			break;

		}
	}
	/// <summary>
	/// Keyboard and editor shortcuts; only one branch runs per frame, and UpArrow is checked first.
	/// </summary>
	void Update () {	
		if(Input.GetKeyDown(KeyCode.UpArrow)) {
			// Passes 0 to GameStart, as SelectBtnMessage does, but without forcing a collection.
			csplobby.GameStart(0);
		}
		else if(Application.isEditor && Input.GetMouseButtonDown(0)) {
			// In the editor, one mouse click sends the same choice to all four players at once;
			// each ChkCard call still applies its own guards.
			ChkCard(0, "Left");
			ChkCard(1, "Left");
			ChkCard(2, "Left");
			ChkCard(3, "Left");
		} else if(Application.isEditor && Input.GetMouseButtonDown(1)) {
			ChkCard(0, "Right");
			ChkCard(1, "Right");
			ChkCard(2, "Right");
			ChkCard(3, "Right");
		}
	}

	/// <summary>
	/// UI button handler: asks the lobby to run GameStart(0), then forces a garbage collection.
	/// </summary>
	public void SelectBtnMessage() {
		csplobby.GameStart(0);
		System.GC.Collect();
	}
	
	/// <summary>
	/// UI button handler like SelectBtnMessage, but it passes 3 to GameStart.
	/// </summary>
	public void YesBtnMessage() {
		csplobby.GameStart(3);
		System.GC.Collect();
	}
}
