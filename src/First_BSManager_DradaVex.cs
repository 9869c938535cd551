/*
 * Runs a four-player arithmetic quiz over ten rounds: each round spins three slots (first number,
 * operator, second number), freezes them one by one, shows a result that is either true or off by
 * a little, and scores players who judge it. Question, QuestionStop and NextRound are coroutines
 * that start one another by name in that cycle, sharing q1, operation, q2 and the bq flags.
 * ChkTime takes player input and ranks correct answers by arrival order through chkRank, while
 * ScoreHud counts scores up on screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class First_BSManager_DradaVex : MonoBehaviour {

	/// <summary>
	/// Lobby host found in Awake; supplies player names and receives GameStart calls.
	/// </summary>
	LobbyHost_DradaVex csplobby;

	/// <summary>
	/// Per-player arrays are indexed by player 0-3 and need at least four entries, since the loops
	/// run to 4.
	/// </summary>
	public GameObject[]		playerObj;
	public Text[]			playerName;
	public Text[]			playerScoreText;

	/// <summary>
	/// Running totals shown by playerScoreText; only positive ScoreHud amounts change them.
	/// </summary>
	public int[]			playerScore = new int[4];

	/// <summary>
	/// bq0-bq2 keep each slot rerolling in Question while true; bRight records whether the shown
	/// answer equals the real result.
	/// </summary>
	bool					bq0, bq1, bq2, bRight;

	public GameObject		setEnd;
	public Animator[]		questionEffect;
	public Text[]			questionText;
	public GameObject[]		penaltyObj;

	/// <summary>
	/// bChkTime opens answering once the board drops; gameEndCount counts rounds started, and a
	/// Question call after the tenth ends the game.
	/// </summary>
	bool					bChkTime;
	int						gameEndCount;
	int						playerWinNum;
	public bool				bTutorial;


	/// <summary>
	/// operation 0-3 maps to +, -, × and ÷ in every switch below.
	/// </summary>
	int					q1;
	int					operation;
	int					q2;

	public Transform		answer;
	public Transform		L, R;
	public Text				answerText;

	/// <summary>
	/// Correct answers so far this round; selects 5, 3, 2 or 1 points in ChkTime.
	/// </summary>
	int						chkRank;

	public GameObject[]		rankObj;

	// 소리
	public AudioClip		adSlot0;
	public AudioClip		adSlot1;
	public AudioClip		adPanelDown;

	// 눌러오는 패널 움직이기
	public Transform		AnswerPanelLeft;
	public Transform		AnswerPanelRight;

	// 테스트
	public Sprite[]			AnswerSprite;
	/// <summary>
	/// 0 puts AnswerSprite[0] on the left panel, 1 on the right; ChkTime compares the chosen side
	/// against it.
	/// </summary>
	int						rndAnswerIndex;

	void Awake()
	{
		// A NullReferenceException follows if no object named _CSPLobby exists, and Start relies
		// on csplobby being set here first.
		csplobby = GameObject.Find("_CSPLobby").GetComponent<LobbyHost_DradaVex>();
	}

	// Use this for initialization
	void Start ()
	{
		for(int i = 0; i < 4; ++i)
		{
			playerName[i].text = csplobby.iPlayerName[i];
		}
	}

	/// <summary>
	/// Shows the round banner for 1.5 s, resets round state, starts QuestionStop, then rerolls each
	/// unfrozen slot every 0.08 s until QuestionStop stops this coroutine by name, which only works
	/// if it was started with the string overload. After ten rounds it instead waits 5 s, drops in
	/// setEnd and stops every coroutine on this component.
	/// </summary>
	IEnumerator Question()
	{
		GetComponent<AudioSource>().volume = 1;

		if( gameEndCount == 10 )
		{
			yield return new WaitForSeconds(5);
			setEnd.SetActive(true);
			setEnd.transform.DOLocalMoveY(0, 0.3f).SetEase(Ease.OutBounce);
			StopAllCoroutines();
		}
		else
		{
			GameObject.Find("RoundBg").transform.DOScaleY(1, 0.3f).SetEase(Ease.OutExpo);
			GameObject.Find("RoundBg").transform.GetComponent<Image>().DOFade(1, 0.3f);
			CommonRound_DradaVex.GetInstance().Rounding();
			yield return new WaitForSeconds(1.5f);
			GameObject.Find("RoundBg").transform.DOScaleY(0, 0.3f).SetEase(Ease.OutExpo);
			GameObject.Find("RoundBg").transform.GetComponent<Image>().DOFade(0, 0.1f);
			// Incremented before the tier checks below, so the first round counts as 1.
			gameEndCount++;
			InitGame();
			StartCoroutine("QuestionStop");
			while(true)
			{
				if( bq0 )
				{
					GetComponent<AudioSource>().PlayOneShot(adSlot0);

					// Rounds 1-3 draw q1 from 0-49, later rounds from 0-99, because Random.Range's
					// int max is exclusive.
					if( gameEndCount <= 3 )
					{
						q1 = Random.Range(0, 50);
					}
					else if( gameEndCount > 3 && gameEndCount <= 7 )
					{
						q1 = Random.Range(0, 100);
					}
					else if( gameEndCount > 7 )
					{
						q1 = Random.Range(0, 100);
					}

					questionText[0].text = q1.ToString();
				}
			
				if( bq1 )
				{
					if( gameEndCount <= 3 )
					{
						// In rounds 1-3 the operator flips between + and - each tick, so where it
						// lands depends on the tick count; rounds 4-7 draw from +, -, × and rounds
						// 8-10 from all four.
						operation++;
						operation = operation % 2;
					}
					else if( gameEndCount > 3 && gameEndCount <= 7 )
					{
						operation = Random.Range(0, 3);
					}
					else if( gameEndCount > 7 )
					{
						operation = Random.Range(0, 4);
					}
			
					switch( operation )
					{
						case 0:
							questionText[1].text = "<color=#2f970f>+</color>";
						break;
					
						case 1:
							questionText[1].text = "<color=#e7305f>-</color>";
						break;
					
						case 2:
							questionText[1].text = "<color=#1c9ccb>×</color>";
						break;
					
						case 3:
							questionText[1].text = "<color=#dc6c11>÷</color>";
						break;
					}

				}
			
				if( bq2 )
				{
					if( gameEndCount <= 3 )
					{
						// When q1 is 2 or more, q2 falls below it, e.g. q1 = 12 gives 1-11,
						// keeping differences positive.
						q2 = Random.Range(1, q1);
					}
					else if( gameEndCount > 3 && gameEndCount <= 7 )
					{
						q2 = Random.Range(1, q1);
					}
					else if( gameEndCount > 7 )
					{
						q2 = Random.Range(1, q1);
					}
	
					questionText[2].text = q2.ToString();
				}

				yield return new WaitForSeconds(0.08f);
			}
		}
	}

	/// <summary>
	/// Freezes the slots left to right 0.4 s apart, stops Question, drops the board and panels,
	/// opens answering and decides whether the shown result is true, then hands over to NextRound.
	/// </summary>
	IEnumerator QuestionStop()
	{
		yield return new WaitForSeconds(1.5f);

		int		i = 0;

		CommonRound_DradaVex.GetInstance().ExitRounding();

		questionText[0].text = q1.ToString();
		questionText[0].color = new Color(1, 1, 0.38f);
		questionText[0].DOColor(new Color(0, 0, 0, 255), 0.5f);
		
		// Clearing the flag stops Question rerolling q1, so the value written above stays.
		bq0 = false;
		questionEffect[0].SetInteger("STATE", 1);
		GetComponent<AudioSource>().PlayOneShot(adSlot1);
		
		yield return new WaitForSeconds(0.4f);

		bq1 = false;

		switch( operation )
		{
			case 0:
				questionText[1].text = "+";
				questionText[1].DOColor(new Color(0.184f, 0.592f, 0.05f, 255), 0.5f);
			break;
				
			case 1:
				questionText[1].text = "-";
				questionText[1].DOColor(new Color(0.9f, 0.3f, 0.37f, 255), 0.5f);
			break;
				
			case 2:
				questionText[1].text = "×";
				questionText[1].DOColor(new Color(0.109f, 0.61f, 0.796f, 255), 0.5f);
			break;
				
			case 3:
				questionText[1].text = "÷";
				questionText[1].DOColor(new Color(0.862f, 0.423f, 0.06f, 255), 0.5f);
			break;
		}
		questionEffect[1].SetInteger("STATE", 1);
		questionText[1].color = new Color(1, 0.99f, 0.38f);
		GetComponent<AudioSource>().PlayOneShot(adSlot1);

		yield return new WaitForSeconds(0.4f);

		bq2 = false;

		questionText[2].text = q2.ToString();
		questionText[2].color = new Color(1, 0.99f, 0.38f);
		// Ends Question's endless loop; by now all three slot flags are false.
		StopCoroutine("Question");
		
		questionEffect[2].SetInteger("STATE", 1);
		questionText[2].DOColor(new Color(0, 0, 0, 255), 0.5f);
		GetComponent<AudioSource>().PlayOneShot(adSlot1);

		yield return new WaitForSeconds(0.4f);
		// First_GearRotate_DradaVex must sit on this same GameObject.
		GetComponent<First_GearRotate_DradaVex>().ChainDown();
		yield return new WaitForSeconds(0.1f);
		answer.transform.DOLocalMoveY(0, 0.7f).SetEase(Ease.OutBounce);
		L.transform.DORotate(new Vector3(0, 0, 0), 0.3f).SetEase(Ease.Linear);
		R.transform.DORotate(new Vector3(0, 0, 360), 0.3f).SetEase(Ease.Linear);
		
		AnswerPanelLeft.DOLocalMoveX(-800, 0.5f).SetEase(Ease.OutExpo);
		AnswerPanelRight.DOLocalMoveX(800, 0.5f).SetEase(Ease.OutExpo);

		bChkTime = true;
		
		// Swaps which panel carries which sprite, so the correct side changes between rounds.
		rndAnswerIndex = Random.Range(0, 2);
		if( rndAnswerIndex == 0 )
		{
			AnswerPanelLeft.FindChild("Image").GetComponent<Image>().sprite = AnswerSprite[0];
			AnswerPanelRight.FindChild("Image").GetComponent<Image>().sprite = AnswerSprite[1];
		}
		else
		{
			AnswerPanelLeft.FindChild("Image").GetComponent<Image>().sprite = AnswerSprite[1];
			AnswerPanelRight.FindChild("Image").GetComponent<Image>().sprite = AnswerSprite[0];
		}

		AnswerPanelLeft.FindChild("Image").GetComponent<Image>().SetNativeSize();
		AnswerPanelRight.FindChild("Image").GetComponent<Image>().SetNativeSize();
		// Half the time the shown result is the true one.
		if( Random.Range(0, 2) != 0 )
		{
			int answerIndex = 0;
			switch( operation )
			{
				case 0:
					answerIndex = q1 + q2;
				break;

				case 1:
					answerIndex = q1 - q2;
				break;

				case 2:
					answerIndex = q1 * q2;
				break;

				case 3:
					// Integer division truncates, so 17 ÷ 5 shows 3.
					answerIndex = q1 / q2;
				break;
			} 
			answerText.text = answerIndex.ToString();
			bRight = true;
		}
		else
		{
			// Offset comes from -3 to 2 with 0 replaced by 1, so it is one of -3, -2, -1, 1, 2;
			// e.g. 12 + 5 with rnd = -2 shows 15.
			int rnd = Random.Range(-3, 3);
			if(rnd == 0) rnd = 1;

			int answerIndex = 0;
			switch( operation )
			{
				case 0:
					answerIndex = q1 + q2;
				break;
					
				case 1:
					answerIndex = q1 - q2;
				break;
					
				case 2:
					answerIndex = q1 * q2;
				break;
					
				case 3:
					answerIndex = q1 / q2;
				break;
			} 
			answerText.text = (answerIndex + rnd).ToString();
			bRight = false;
		}

		GetComponent<AudioSource>().PlayOneShot(adPanelDown);

		// The StopCoroutine on the next line only affects runs started by name.
		StartCoroutine("NextRound");
		StopCoroutine("QuestionStop");

	}


	/// <summary>
	/// Waits 0.03 s and does nothing else.
	/// </summary>
	IEnumerator TextColorAlpah()
	{

		yield return new WaitForSeconds(0.03f);
	}


	/// <summary>
	/// Leaves 4 s to answer, then raises the board and panels, penalises players whose character
	/// still reports GetChkNum() == 0, hides rank markers and loops back to Question.
	/// </summary>
	IEnumerator NextRound()
	{
		// bChkTime is not cleared here; answers stay accepted until InitGame runs in the next
		// Question.
		yield return new WaitForSeconds(4f);

		GetComponent<First_GearRotate_DradaVex>().ChainUp();
		yield return new WaitForSeconds(0.1f);

		answer.transform.DOLocalMoveY(850, 0.7f).SetEase(Ease.InBack);
		L.transform.DORotate(new Vector3(0, 0, 90), 0.7f).SetEase(Ease.InBack);
		R.transform.DORotate(new Vector3(0, 0, 270), 0.7f).SetEase(Ease.InBack);

		AnswerPanelLeft.DOLocalMoveX(-1200, 0.5f).SetEase(Ease.OutExpo);
		AnswerPanelRight.DOLocalMoveX(1200, 0.5f).SetEase(Ease.OutExpo);

		yield return new WaitForSeconds(1f);

		for( int i = 0; i < 4; ++i )
		{
			// 벌칙
			if( playerObj[i].GetComponent<CommonCharacter_DradaVex>().GetChkNum() == 0 )
			{
				penaltyObj[i].SetActive(true);
				StartCoroutine(ScoreHud(i, -5));
			}

			// 등수
			rankObj[i].SetActive(false);
		}

		StartCoroutine("Question");
		StopCoroutine("NextRound");
	}

	/// <summary>
	/// Takes a player index and chosen side (0 or 1). Input counts only while answering is open,
	/// the player has no penalty and their character's GetChkNum() is not 1. A choice is correct
	/// when it picks the rndAnswerIndex side for a true result or the other side for a false one;
	/// correct players get 5, 3, 2 or 1 points in arrival order and the rank marker, while a miss
	/// sets the penalty marker, which blocks further input this round.
	/// </summary>
	public void ChkTime(int player, int swipe)
	{
		if( bChkTime && !penaltyObj[player].activeSelf && playerObj[player].GetComponent<CommonCharacter_DradaVex>().GetChkNum() != 1 )
		{
			if( (bRight && swipe == rndAnswerIndex) || (!bRight && swipe != rndAnswerIndex) )
			{
				switch( chkRank )
				{
				case 0:
					if( bChkTime && !penaltyObj[player].activeSelf && playerObj[player].GetComponent<CommonCharacter_DradaVex>().GetChkNum() != 1 )
					{
						playerObj[player].GetComponent<CommonCharacter_DradaVex>().WinTime();
						playerWinNum = player;
	
						StartCoroutine(ScoreHud(player, 5));
	
						rankObj[0].SetActive(true);
						rankObj[0].transform.localPosition = playerObj[player].transform.localPosition;
					}
					break;
				case 1:
					if( bChkTime && !penaltyObj[player].activeSelf && playerObj[player].GetComponent<CommonCharacter_DradaVex>().GetChkNum() != 1 )
					{
						playerObj[player].GetComponent<CommonCharacter_DradaVex>().WinTime();
						StartCoroutine(ScoreHud(player, 3));
						rankObj[1].SetActive(true);
						rankObj[1].transform.localPosition = playerObj[player].transform.localPosition;
					}
					break;
				case 2:
					if( bChkTime && !penaltyObj[player].activeSelf && playerObj[player].GetComponent<CommonCharacter_DradaVex>().GetChkNum() != 1 )
					{
						playerObj[player].GetComponent<CommonCharacter_DradaVex>().WinTime();
						StartCoroutine(ScoreHud(player, 2));
						rankObj[2].SetActive(true);
						rankObj[2].transform.localPosition = playerObj[player].transform.localPosition;
					}
					break;
				case 3:
					if( bChkTime && !penaltyObj[player].activeSelf && playerObj[player].GetComponent<CommonCharacter_DradaVex>().GetChkNum() != 1 )
					{
						playerObj[player].GetComponent<CommonCharacter_DradaVex>().WinTime();
						StartCoroutine(ScoreHud(player, 1));
						rankObj[3].SetActive(true);
						rankObj[3].transform.localPosition = playerObj[player].transform.localPosition;
					}
					break;
				}
				// Past the fourth correct answer no case matches, but the count still rises.
				chkRank++;
			}
			else
			{
				StartCoroutine(ScoreHud(player, -5));
				penaltyObj[player].SetActive(true);
			}
		}
	}

	/// <summary>
	/// Adds a positive amount one point every 0.03 s so the text counts up, e.g. +5 takes about
	/// 0.15 s. Non-positive amounts only wait about 1.15 s and leave playerScore unchanged.
	/// </summary>
	IEnumerator ScoreHud(int player, int score)
	{
		if( score > 0 )
		{
			for( int i = 0; i < score; ++i )
			{
				playerScore[player]++;
				playerScoreText[player].text = playerScore[player].ToString();
				yield return new WaitForSeconds(0.03f);
			}
		}
		else
		{
			yield return new WaitForSeconds(1f);
			for( int i = 0; i < 5; ++i )
			{
				yield return new WaitForSeconds(0.03f);
			}
		}


		StopCoroutine("ScoreHud");
	}

	/// <summary>
	/// Must run before QuestionStop reads the flags; calls SetChkNum on every character and reopens
	/// all three slots.
	/// </summary>
	void InitGame()
	{
		for(int i = 0; i < 4; i++)
		{
			playerObj[i].GetComponent<CommonCharacter_DradaVex>().SetChkNum();
		}

		for(int i=0;i<4;++i)
		{
			penaltyObj[i].SetActive(false);
		}
		bChkTime = false;
		chkRank = 0;

		// 어떤 플레이어가 승리했는지 초기화
		playerWinNum = 4;
		
		bq0 = true;
		bq1 = true;
		bq2 = true;
	}

	void Update() {
	
		// Left or right click in the editor submits side 0 or 1 for all four players at once;
		// UpArrow works in any build and matches SelectBtnMessage.
		if( Application.isEditor && Input.GetMouseButtonDown(0) )
		{
			ChkTime(0, 0);
			ChkTime(1, 0);
			ChkTime(2, 0);
			ChkTime(3, 0);
		}
		else if( Application.isEditor && Input.GetMouseButtonDown(1) )
		{
			ChkTime(0, 1);
			ChkTime(1, 1);
			ChkTime(2, 1);
			ChkTime(3, 1);
		}
		else if( Input.GetKeyDown(KeyCode.UpArrow) )
		{
			csplobby.GameStart(0);
			System.GC.Collect();
		}
	}

	/// <summary>
	/// Removes this manager's GameObject and everything under it.
	/// </summary>
	void DestroyGameObject()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Each handler passes its own value to the lobby host's GameStart, then forces a full garbage
	/// collection.
	/// </summary>
	public void SelectBtnMessage()
	{
		csplobby.GameStart(0);
		System.GC.Collect();
	}

	public void YesBtnMessage()
	{
		csplobby.GameStart(1);
		System.GC.Collect();
	}
}
