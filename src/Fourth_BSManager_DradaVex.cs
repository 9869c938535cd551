/*
 * Runs a repeating four-player counting round on a UI canvas. Each round drops a random pile of 6
 * to 11 boxes onto a 16-cell grid, then shows four numbered answer buttons, and exactly one of
 * them equals the number of boxes dropped. Make builds the round and starts NextRound. NextRound
 * opens the answer window, removes the boxes one by one while counting them aloud on screen,
 * penalises players who never answered, and starts Make again by name. The two coroutines
 * alternate like this until gameEndCount reaches 10 and the end panel slides in. ChkTime is the
 * answer entry point: it reads the correct-or-wrong flag that NextRound writes into each button
 * label's object name, and awards 5, 3, 2 or 1 points by order of correct answers through
 * ScoreHud.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class Fourth_BSManager_DradaVex : MonoBehaviour
{
    /// <summary>
    /// Lobby host found by object name in Awake; it supplies the player names in Start and receives
    /// the GameStart calls from Update and the button handlers.
    /// </summary>
    LobbyHost_DradaVex csplobby;
    /// <summary>
    /// Four player characters, indexed 0 to 3 everywhere in this class; each must carry a
    /// CommonCharacter_DradaVex, whose SetChkNum, GetChkNum and WinTime calls are used to reset,
    /// gate and record a player's answer.
    /// </summary>
    public GameObject[] playerObj;                          //플레이어 Obj
    public Text[] playerName;                               //플레이어 닉네임
    public Text[] playerScoreText;                          //플레이어 점수 Text
    int sceneNum; 
    /// <summary>
    /// End panel, activated and bounced down to local Y 0 only when Make finds that ten rounds are
    /// done.
    /// </summary>
    public GameObject setEnd;   
    /// <summary>
    /// Box prefabs indexed by stack height j, so floorBox[0] is always the ground box of a stack
    /// and floorBox[2] the top one; at least three entries are needed.
    /// </summary>
    public GameObject[] floorBox;                           //바닥 box
    /// <summary>
    /// Shows the running count while NextRound removes the boxes one by one; it is cleared before
    /// the next round starts.
    /// </summary>
    public Text uiBoxCountText;                             //Dub 갯수
    /// <summary>
    /// Next box name to hand out. Make starts it at 1 and increments it after naming each box, so
    /// after building it is one more than the number of boxes, and the boxes are named "1" to
    /// cubeCount-1.
    /// </summary>
    int cubeCount = 0;                                      //Dub 갯수

    /// <summary>
    /// Number of finished rounds, incremented only at the end of NextRound; Make shows the end
    /// panel instead of building when it equals 10.
    /// </summary>
    int gameEndCount = 0;                                   //상황 카운트
    /// <summary>
    /// Only the dimensions are read: 16 grid cells by 3 stack heights bound the two build loops in
    /// Make.
    /// </summary>
    public int[,] arr = new int[16, 3];

    /// <summary>
    /// Index of the first correct answerer this round; Init sets 4, which matches no player, and
    /// ChkTime overwrites it only for rank 0.
    /// </summary>
    int playerWinNum = 0;                                   //승리한 Player 
    /// <summary>
    /// Running totals per player, raised one point at a time by ScoreHud so the label visibly
    /// counts up.
    /// </summary>
    public int[] playerScore = new int[4];                  //플레이어 점수
    /// <summary>
    /// Per-player penalty marker. While it is active ChkTime ignores that player, so a wrong answer
    /// also blocks any further answer until Init hides it.
    /// </summary>
    public GameObject[] penaltyObj;                         //벌점 Obj

    /// <summary>
    /// True only while the answer buttons are on screen in NextRound; ChkTime does nothing when it
    /// is false.
    /// </summary>
    bool bChkTime = false;                                  //시간체크
    /// <summary>
    /// Pulsed with STATE 1 once per drop sound after a round is built, then set back to STATE 0
    /// before NextRound starts.
    /// </summary>
    public Animator fourthEffect;                           //나의 Animator
    /// <summary>
    /// Set to 1, 2 or 3 as a column's top cell rolls a one, two or three-box stack (3 also needs at
    /// least three boxes still to place). The guards in Make only let it rise within a round, and
    /// it decides how many drop sounds play.
    /// </summary>
    int effectIndex = 0;                                    //Effect Index
    public bool bTutorial;                                  //튜토리얼인지?
    /// <summary>
    /// Boxes still to place this round: drawn from 6 to 11, decremented once per box placed, and
    /// once it reaches 0 no further box is made.
    /// </summary>
    int makeIndex = 0;                                      //만들 index
    int line = 0;

    /// <summary>
    /// Odds for the lower cells of a column. Such a box is placed only when Random.Range(0,
    /// balance) is non-zero, so with balance 4 the chance is 3 in 4, and with 0 or 1 the draw is
    /// always 0 and lower cells stay empty.
    /// </summary>
    public int balance = 0;                                 // 밸런스 맞추기
    int startBalance;                                       // the scene's balance, restored each round

    /// <summary>
    /// Rank markers for the first to fourth correct answer; ChkTime moves marker k onto the k-th
    /// correct player, and NextRound hides all four after the count.
    /// </summary>
    public GameObject[] rankObj;                            //순위 Obj
    /// <summary>
    /// Number of correct answers so far this round, used as the rank index; Init resets it to 0.
    /// </summary>
    int chkRank = 0;                                        //순위 체크

    /// <summary>
    /// Four answer-button holders: indices 0 and 1 slide to local X -779 to show and -1500 to hide,
    /// indices 2 and 3 to +779 and +1500.
    /// </summary>
    public Transform[] swipeManager;                        //Swipe 관리 Obj
    public Image[] swipeObject;                             //Swipe Button Object
    /// <summary>
    /// Sprites for the answer buttons; the index of the sprite drawn on a button is the swipe value
    /// ChkTime compares, so at least four entries are needed.
    /// </summary>
    public Sprite[] swipeRender;                            //Swipe Button Render
    /// <summary>
    /// Number labels of the four buttons. Each label's GameObject name is overwritten with
    /// "T,&lt;sprite index&gt;" or "F,&lt;sprite index&gt;" and serves as the answer key for
    /// ChkTime.
    /// </summary>
    public Text[] swipeText;                                //Swipe Button Text
    /// <summary>
    /// Sprite indices not yet given to a button this round; Init refills it with 0 to 3 and
    /// NextRound removes each one it uses, so the four buttons always get four different sprites.
    /// </summary>
    List<int> randomList = new List<int>();                 //랜덤 리스트
    public GameObject Shadow;                               //그림자
    /// <summary>
    /// Every shadow created in Make is appended here.
    /// </summary>
    List<GameObject> ShadowList = new List<GameObject>();   //그림자 List

    public AudioClip adBox;                                 //박스 올라오는 오디오 소스
    public AudioClip adDropBox;                             //박스 내려오는 오디오 소스
    public AudioClip adLastDropBox;                         //마지막 박스 내려오는 오디오 소스
    /// <summary>
    /// Frames shown in sequence on the "CountObj" image before the boxes are removed; NextRound
    /// reads indices 0 to 4, so at least five are needed.
    /// </summary>
    public Sprite[] CountObj;                               //Count 리소스
    
    void Awake()
    {
        // GameObject.Find returns null when no object has this name, and GetComponent on null
        // would throw, so an active object named _CSPLobby with a LobbyHost_DradaVex must exist
        // when this runs.
        csplobby = GameObject.Find("_CSPLobby").GetComponent<LobbyHost_DradaVex>();
    }

    void Start()
    {
        // Copies the four lobby names into the labels; iPlayerName and playerName both need at
        // least four entries.
        for(int i = 0; i < 4; i ++)
        {
            playerName[i].text = csplobby.iPlayerName[i];
        }
        gameEndCount = 0;
        // Keeps the inspector value of balance, because Make sets balance to 0 once a round's box
        // quota runs out; Make restores it from here at the start of every round.
        startBalance = balance;
        sceneNum = Application.loadedLevel;
    }

    /// <summary>
    /// Builds one round, or ends the game after ten. The order is: reset the per-round state, show
    /// the round banner, place boxes over the 16 cells, play one to three drop effects, then hand
    /// over to NextRound.
    /// </summary>
    IEnumerator Make()
    {
        GetComponent<AudioSource>().volume = 1;

        // Checked before Init, so after the tenth round nothing is reset. The panel appears 5 s
        // later, and StopAllCoroutines then halts every coroutine on this component, including any
        // ScoreHud still counting.
        if (gameEndCount == 10)
        {
            yield return new WaitForSeconds(5f);
            setEnd.SetActive(true);
            setEnd.transform.DOLocalMoveY(0f,0.3f).SetEase(Ease.OutBounce);
            StopAllCoroutines();
            yield break;
        }
        // Must run before any box is made: it refills randomList, which NextRound draws four
        // entries from, and clears the answer state that ChkTime reads.
        Init();

        //현재 라운드 
        UnityEngine.GameObject.Find("RoundBg").transform.DOScaleY(1f, 0.3f).SetEase(Ease.OutExpo);
        UnityEngine.GameObject.Find("RoundBg").transform.GetComponent<Image>().DOFade(1f, 0.3f);

        // Banner timing: RoundBg grows and fades in over 0.3 s, CommonRound shows the round for
        // 1.5 s, then RoundBg shrinks and fades out, and ExitRounding runs 0.5 s after that
        // starts.
        CommonRound_DradaVex.GetInstance().Rounding();
        yield return new WaitForSeconds(1.5f);

        UnityEngine.GameObject.Find("RoundBg").transform.DOScaleY(0, 0.3f).SetEase(Ease.OutExpo);
        UnityEngine.GameObject.Find("RoundBg").transform.GetComponent<Image>().DOFade(0, 0.1f);

        yield return new WaitForSeconds(0.5f);
        CommonRound_DradaVex.GetInstance().ExitRounding();
        
        // Box names start at "1", so after building cubeCount-1 equals the number of boxes;
        // NextRound relies on this for the correct answer and for removing boxes by name.
        cubeCount = 1;                              //초기화
        effectIndex = 0;                           //초기화
        // Decremented once at each column's top cell, so across the seven top cells it takes the
        // values 6, 5, 4, 3, 2, 1, 0: the number of columns left after the current one.
        int num = 7;                                //Line 3 length 
        // Local height limit, separate from the field of the same name. At a top cell it is the
        // highest stack index j allowed (0 to 2); the lower cells of that column may hold at most
        // line boxes.
        int line = 0;
        // The int overload of Random.Range excludes the maximum, so 6 to 11 boxes are requested.
        makeIndex = Random.Range(6, 12);            
        balance = startBalance;
        // Cells are visited 0 to 15, which walks the grid column by column from X slot 0 to 6 (1,
        // 2, 3, 4, 3, 2, 1 cells per column), and within each column from the highest base Y
        // downward.
        for (int i = 0; i < arr.GetLength(0); i++)
        {
            // Stays true while every height so far in this cell got a box. Once a height is
            // skipped, nothing is stacked above it and makeIndex is no longer decremented for this
            // cell.
            bool bChk = true;
            // Boxes placed in this cell so far; compared against line in the lower-cell cases.
            int lineChk = 0;
            // These seven indices are the top cell of each column. If the remaining num top cells,
            // at three boxes each, could not hold all of makeIndex, and only in the last four
            // columns, a full three-box stack is forced. Example: at i = 6, num is 3 and makeIndex
            // 10 gives 9 < 10, so line becomes 2.
            if (i == 0 || i == 1 || i == 3 || i == 6 || i == 10 || i == 13 || i == 15)  // line3의 length 구하는 수식
            {
                num -= 1;
                // 0, 1 or 2: the highest height index at this top cell, so one to three boxes.
                line = Random.Range(0, 3);
                if (num * 3 < makeIndex && num < 4)
                {
                    line = 2;
                }
                // A three-box roll with at least 3 boxes left sets 3, a two-box roll sets 2 unless
                // already 3, and a one-box roll sets 1 only from 0 or 1. A three-box roll with
                // just 1 or 2 boxes left takes this branch but changes nothing.
                if (line == 2 && makeIndex > 0)
                {
                    if (makeIndex >= 3)
                    {
                        effectIndex = 3;
                    }
                }
                else if (line == 1 && effectIndex != 3 && makeIndex > 0)
                {
                    effectIndex = 2;
                }
                else if (line == 0 && effectIndex != 2 && effectIndex != 3 && makeIndex > 0)
                {
                    effectIndex = 1;
                }
            }
            // j is the stack height from the ground up. Each box rests at its cell's base Y +
            // j*103 and starts falling after j*0.6 s, so higher boxes land after the ones beneath
            // them.
            for (int j = 0; j < arr.GetLength(1); j++)
            {
                //Make
                if (makeIndex <= 0) // 만들 박스가 전부 없다면
                {
                    balance = 0;
                    line = -1;
                }
                // Every case builds the same kind of box but with its own parent (line1 to line4),
                // X slot ((i - k) * 89) and base Y offset, which together lay the 16 cells out as
                // a diamond. Top cells test j <= line; lower cells test lineChk, the balance draw
                // and bChk.
                switch (i)
                {
                    // line1
                    case 0:
                        int rndd = Random.Range(0, balance);
                        if (j <= line) // j가 line의 갯수보다 작다면
                        {
                            // The box is created, put under the row parent at local Y 1200, then
                            // tweened down to its resting Y, so it visibly drops in.
                            GameObject floorObj = Instantiate(floorBox[j], new Vector3(0,0,0), Quaternion.identity);
                            floorObj.transform.SetParent(GameObject.Find("line1").transform);
                            floorObj.transform.localPosition = new Vector3(i * 89, 1200, 0);
                            floorObj.transform.localScale = new Vector3(1, 1, 1);

                            // This sets DOTween's global default ease, which applies to every
                            // tween created afterwards without its own ease, not only to this box.
                            DOTween.defaultEaseType = Ease.OutBounce;
                            var mySequence = DOTween.Sequence();
                            float rand = Random.Range(0.1f, 0.4f);
                            // The fall time is a random 0.1 to 0.4 s, and the same duration is
                            // passed to ShadowMake below.
                            mySequence.Append(floorObj.transform.DOLocalMoveY(j * 103, rand).SetDelay(j * 0.6f));

                            // Moves the box to sibling position j in its parent; UI children draw
                            // in sibling order, so lower positions are drawn beneath later
                            // siblings.
                            floorObj.GetComponent<RectTransform>().SetSiblingIndex(j);
                            // The name is the only link kept to this box: NextRound finds and
                            // destroys boxes by these number strings.
                            floorObj.name = cubeCount + "";
                            cubeCount++;
                            
                            // shadow
                            if (j == 0)
                            {
                                GameObject shadow = Instantiate(Shadow.gameObject, new Vector3(0, 0, 0), Quaternion.identity);
                                shadow.transform.SetParent(floorObj.transform);
                                shadow.transform.localScale = new Vector3(0, 0, 0);
                                shadow.GetComponent<Fourth_BoxShadow_DradaVex>().ShadowMake(rand, cubeCount);
                                ShadowList.Add(shadow);
                            }
                        }
                        else
                        {
                            // For a top cell, once j <= line fails it fails for every higher j
                            // too, so the stack simply stops growing.
                            bChk = false;
                        }
                        break;
                    // line2
                    case 1:
                        int rndd1 = Random.Range(0, balance);
                        if (j <= line)
                        {
                            GameObject floorObj = Instantiate(floorBox[j], new Vector3(0, 0, 0), Quaternion.identity);
                            floorObj.transform.SetParent(GameObject.Find("line1").transform);
                            floorObj.transform.localPosition = new Vector3(i * 89, 1200, 0);
                            floorObj.transform.localScale = new Vector3(1, 1, 1);

                            DOTween.defaultEaseType = Ease.OutBounce;
                            var mySequence = DOTween.Sequence();
                            float rand = Random.Range(0.1f, 0.4f);
                            // Base Y 51 lifts cell 1 half a box step above the ground line in X
                            // slot 1.
                            mySequence.Append(floorObj.transform.DOLocalMoveY(j * 103+51, rand).SetDelay(j * 0.6f));

                            floorObj.GetComponent<RectTransform>().SetSiblingIndex(j);
                            floorObj.name = cubeCount + "";
                            cubeCount++;
                            
                            // shadow
                            if (j == 0)
                            {
                                GameObject shadow1 = Instantiate(Shadow.gameObject, new Vector3(0, 0, 0), Quaternion.identity);
                                shadow1.transform.SetParent(floorObj.transform);
                                shadow1.transform.localScale = new Vector3(0, 0, 0);
                                shadow1.GetComponent<Fourth_BoxShadow_DradaVex>().ShadowMake(rand, cubeCount);
                                ShadowList.Add(shadow1);
                            }
                        }
                        else
                        {
                            bChk = false;
                        }
                        break;
                    // line3
                    case 2:
                        int rndd2 = Random.Range(0, balance);
                        if (lineChk < line && rndd2 != 0 && bChk)
                        {
                            GameObject floorObj = Instantiate(floorBox[j], new Vector3(0, 0, 0), Quaternion.identity);
                            floorObj.transform.SetParent(GameObject.Find("line2").transform);
                            // (i-1)*89 puts cell 2 in the same X slot as cell 1, one diamond row
                            // lower (base Y -51 against 51).
                            floorObj.transform.localPosition = new Vector3((i-1) * 89, 1200, 0);
                            floorObj.transform.localScale = new Vector3(1, 1, 1);

                            DOTween.defaultEaseType = Ease.OutBounce;
                            var mySequence = DOTween.Sequence();
                            float rand = Random.Range(0.1f, 0.4f);
                            mySequence.Append(floorObj.transform.DOLocalMoveY(j * 103-51, rand).SetDelay(j * 0.6f));

                            floorObj.GetComponent<RectTransform>().SetSiblingIndex(j);
                            floorObj.name = cubeCount + "";
                            cubeCount++;
                            lineChk++;
                            
                            // shadow
                            if (j == 0)
                            {
                                GameObject shadow2 = Instantiate(Shadow.gameObject, new Vector3(0, 0, 0), Quaternion.identity);
                                shadow2.transform.SetParent(floorObj.transform);
                                shadow2.transform.localScale = new Vector3(0, 0, 0);
                                shadow2.GetComponent<Fourth_BoxShadow_DradaVex>().ShadowMake(rand, cubeCount);
                                ShadowList.Add(shadow2);
                            }
                        }
                        else
                        {
                            bChk = false;
                        }
                        break;
                    // line4
                    case 3:
                        int rndd3 = Random.Range(0, balance);
                        // Top of column 2, X slot 2 and base Y 102; its roll limits cell 4 below.
                        if (j <= line)
                        {
                            GameObject floorObj = Instantiate(floorBox[j], new Vector3(0, 0, 0), Quaternion.identity);
                            floorObj.transform.SetParent(GameObject.Find("line1").transform);
                            floorObj.transform.localPosition = new Vector3((i-1) * 89, 1200, 0);
                            floorObj.transform.localScale = new Vector3(1, 1, 1);

                            DOTween.defaultEaseType = Ease.OutBounce;
                            var mySequence = DOTween.Sequence();
                            float rand = Random.Range(0.1f, 0.4f);
                            mySequence.Append(floorObj.transform.DOLocalMoveY(j * 103+102, rand).SetDelay(j * 0.6f));

                            floorObj.GetComponent<RectTransform>().SetSiblingIndex(j);
                            floorObj.name = cubeCount + "";
                            cubeCount++;
                            
                            // shadow
                            if (j == 0)
                            {
                                GameObject shadow3 = Instantiate(Shadow.gameObject, new Vector3(0, 0, 0), Quaternion.identity);
                                shadow3.transform.SetParent(floorObj.transform);
                                shadow3.transform.localScale = new Vector3(0, 0, 0);
                                shadow3.GetComponent<Fourth_BoxShadow_DradaVex>().ShadowMake(rand, cubeCount);
                                ShadowList.Add(shadow3);
                            }
                        }
                        else
                        {
                            bChk = false;
                        }
                        break;
                    // line5
                    case 4:
                        int rndd4 = Random.Range(0, balance);
                        // Middle cell of column 2. After its last height, line is replaced by this
                        // cell's own count, so cell 5 can hold no more boxes than this one.
                        if (lineChk < line && rndd4 != 0 && bChk)
                        {
                            GameObject floorObj = Instantiate(floorBox[j], new Vector3(0, 0, 0), Quaternion.identity);
                            floorObj.transform.SetParent(GameObject.Find("line2").transform);
                            floorObj.transform.localPosition = new Vector3((i-2) * 89, 1200, 0);
                            floorObj.transform.localScale = new Vector3(1, 1, 1);

                            DOTween.defaultEaseType = Ease.OutBounce;
                            var mySequence = DOTween.Sequence();
                            float rand = Random.Range(0.1f, 0.4f);
                            mySequence.Append(floorObj.transform.DOLocalMoveY(j * 103, rand).SetDelay(j * 0.6f));

                            floorObj.GetComponent<RectTransform>().SetSiblingIndex(j);
                            floorObj.name = cubeCount + "";
                            cubeCount++;
                            lineChk++;
                            
                            // shadow
                            if (j == 0)
                            {
                                GameObject shadow3 = Instantiate(Shadow.gameObject, new Vector3(0, 0, 0), Quaternion.identity);
                                shadow3.transform.SetParent(floorObj.transform);
                                shadow3.transform.localScale = new Vector3(0, 0, 0);
                                shadow3.GetComponent<Fourth_BoxShadow_DradaVex>().ShadowMake(rand, cubeCount);
                                ShadowList.Add(shadow3);
                            }
                        }
                        else
                        {
                            bChk = false;
                        }
                        if (j == 2)
                        {
                            line = lineChk;
                        }
                        break;
                    // line6
                    case 5:
                        int rndd5 = Random.Range(0, balance);
                        // Bottom cell of column 2, base Y -102, limited by cell 4's count.
                        if (lineChk < line && rndd5 != 0 && bChk)
                        {
                            GameObject floorObj = Instantiate(floorBox[j], new Vector3(0, 0, 0), Quaternion.identity);
                            floorObj.transform.SetParent(GameObject.Find("line3").transform);
                            floorObj.transform.localPosition = new Vector3((i-3) * 89, 1200, 0);
                            floorObj.transform.localScale = new Vector3(1, 1, 1);

                            DOTween.defaultEaseType = Ease.OutBounce;
                            var mySequence = DOTween.Sequence();
                            float rand = Random.Range(0.1f, 0.4f);
                            mySequence.Append(floorObj.transform.DOLocalMoveY(j * 103-102, rand).SetDelay(j * 0.6f));

                            floorObj.GetComponent<RectTransform>().SetSiblingIndex(j);
                            floorObj.name = cubeCount + "";
                            cubeCount++;
                            lineChk++;
                            
                            // shadow
                            if (j == 0)
                            {
                                GameObject shadow3 = Instantiate(Shadow.gameObject, new Vector3(0, 0, 0), Quaternion.identity);
                                shadow3.transform.SetParent(floorObj.transform);
                                shadow3.transform.localScale = new Vector3(0, 0, 0);
                                shadow3.GetComponent<Fourth_BoxShadow_DradaVex>().ShadowMake(rand, cubeCount);
                                ShadowList.Add(shadow3);
                            }
                        }
                        else
                        {
                            bChk = false;
                        }
                        break;
                    // line7
                    case 6:
                        int rndd6 = Random.Range(0, balance);
                        // Top of the middle column, the only column with four cells (6 to 9); from
                        // this cell on, the num rule can force a three-box stack.
                        if (j <= line)
                        {
                            GameObject floorObj = Instantiate(floorBox[j], new Vector3(0, 0, 0), Quaternion.identity);
                            floorObj.transform.SetParent(GameObject.Find("line1").transform);
                            floorObj.transform.localPosition = new Vector3((i-3) * 89, 1200, 0);
                            floorObj.transform.localScale = new Vector3(1, 1, 1);

                            DOTween.defaultEaseType = Ease.OutBounce;
                            var mySequence = DOTween.Sequence();
                            float rand = Random.Range(0.1f, 0.4f);
                            mySequence.Append(floorObj.transform.DOLocalMoveY(j * 103+153, rand).SetDelay(j * 0.6f));

                            floorObj.GetComponent<RectTransform>().SetSiblingIndex(j);
                            floorObj.name = cubeCount + "";
                            cubeCount++;
                            
                            // shadow
                            if (j == 0)
                            {
                                GameObject shadow3 = Instantiate(Shadow.gameObject, new Vector3(0, 0, 0), Quaternion.identity);
                                shadow3.transform.SetParent(floorObj.transform);
                                shadow3.transform.localScale = new Vector3(0, 0, 0);
                                shadow3.GetComponent<Fourth_BoxShadow_DradaVex>().ShadowMake(rand, cubeCount);
                                ShadowList.Add(shadow3);
                            }
                        }
                        else
                        {
                            bChk = false;
                        }
                        break;
                    // line8
                    case 7:
                        int rndd7 = Random.Range(0, balance);
                        // Cells 7 and 8 both pass their count down, so each lower cell of this
                        // column holds at most as many boxes as the cell above it.
                        if (lineChk < line && rndd7 != 0 && bChk)
                        {
                            GameObject floorObj = Instantiate(floorBox[j], new Vector3(0, 0, 0), Quaternion.identity);
                            floorObj.transform.SetParent(GameObject.Find("line2").transform);
                            floorObj.transform.localPosition = new Vector3((i-4) * 89, 1200, 0);
                            floorObj.transform.localScale = new Vector3(1, 1, 1);

                            DOTween.defaultEaseType = Ease.OutBounce;
                            var mySequence = DOTween.Sequence();
                            float rand = Random.Range(0.1f, 0.4f);
                            mySequence.Append(floorObj.transform.DOLocalMoveY(j * 103+51, rand).SetDelay(j * 0.6f));
                            
                            floorObj.GetComponent<RectTransform>().SetSiblingIndex(j);
                            floorObj.name = cubeCount + "";
                            cubeCount++;
                            lineChk++;
                            
                            // shadow
                            if (j == 0)
                            {
                                GameObject shadow3 = Instantiate(Shadow.gameObject, new Vector3(0, 0, 0), Quaternion.identity);
                                shadow3.transform.SetParent(floorObj.transform);
                                shadow3.transform.localScale = new Vector3(0, 0, 0);
                                shadow3.GetComponent<Fourth_BoxShadow_DradaVex>().ShadowMake(rand, cubeCount);
                                ShadowList.Add(shadow3);
                            }
                        }
                        else
                        {
                            bChk = false;
                        }
                        if (j == 2)
                        {
                            line = lineChk;
                        }
                        break;
                    // line9
                    case 8:
                        int rndd8 = Random.Range(0, balance);
                        if (lineChk < line && rndd8 != 0 && bChk)
                        {
                            GameObject floorObj = Instantiate(floorBox[j], new Vector3(0, 0, 0), Quaternion.identity);
                            floorObj.transform.SetParent(GameObject.Find("line3").transform);
                            floorObj.transform.localPosition = new Vector3((i-5) * 89, 1200, 0);
                            floorObj.transform.localScale = new Vector3(1, 1, 1);

                            DOTween.defaultEaseType = Ease.OutBounce;
                            var mySequence = DOTween.Sequence();
                            float rand = Random.Range(0.1f, 0.4f);
                            mySequence.Append(floorObj.transform.DOLocalMoveY(j * 103-51, rand).SetDelay(j * 0.6f));

                            floorObj.GetComponent<RectTransform>().SetSiblingIndex(j);
                            floorObj.name = cubeCount + "";
                            cubeCount++;
                            lineChk++;
                            
                            // shadow
                            if (j == 0)
                            {
                                GameObject shadow3 = Instantiate(Shadow.gameObject, new Vector3(0, 0, 0), Quaternion.identity);
                                shadow3.transform.SetParent(floorObj.transform);
                                shadow3.transform.localScale = new Vector3(0, 0, 0);
                                shadow3.GetComponent<Fourth_BoxShadow_DradaVex>().ShadowMake(rand, cubeCount);
                                ShadowList.Add(shadow3);
                            }
                        }
                        else
                        {
                            bChk = false;
                        }
                        if (j == 2)
                        {
                            line = lineChk;
                        }
                        break;
                    // line10
                    case 9:
                        int rndd9 = Random.Range(0, balance);
                        // Bottom of the middle column; base Y -153 is the lowest in the grid, and
                        // its limit comes from cell 8.
                        if (lineChk < line && rndd9 != 0 && bChk)
                        {
                            GameObject floorObj = Instantiate(floorBox[j], new Vector3(0, 0, 0), Quaternion.identity);
                            floorObj.transform.SetParent(GameObject.Find("line4").transform);
                            floorObj.transform.localPosition = new Vector3((i-6) * 89, 1200, 0);
                            floorObj.transform.localScale = new Vector3(1, 1, 1);

                            DOTween.defaultEaseType = Ease.OutBounce;
                            var mySequence = DOTween.Sequence();
                            float rand = Random.Range(0.1f, 0.4f);
                            mySequence.Append(floorObj.transform.DOLocalMoveY(j * 103-153, rand).SetDelay(j * 0.6f));

                            floorObj.GetComponent<RectTransform>().SetSiblingIndex(j);
                            floorObj.name = cubeCount + "";
                            cubeCount++;
                            lineChk++;
                            
                            // shadow
                            if (j == 0)
                            {
                                GameObject shadow3 = Instantiate(Shadow.gameObject, new Vector3(0, 0, 0), Quaternion.identity);
                                shadow3.transform.SetParent(floorObj.transform);
                                shadow3.transform.localScale = new Vector3(0, 0, 0);
                                shadow3.GetComponent<Fourth_BoxShadow_DradaVex>().ShadowMake(rand, cubeCount);
                                ShadowList.Add(shadow3);
                            }
                        }
                        else
                        {
                            bChk = false;
                        }
                        break;
                    // line11
                    case 10:
                        // Top of column 4, X slot 4 and base Y 102; cells 11 and 12 below follow
                        // its roll.
                        if (j <= line)
                        {
                            GameObject floorObj = Instantiate(floorBox[j], new Vector3(0, 0, 0), Quaternion.identity);
                            floorObj.transform.SetParent(GameObject.Find("line2").transform);
                            floorObj.transform.localPosition = new Vector3((i-6) * 89, 1200, 0);
                            floorObj.transform.localScale = new Vector3(1, 1, 1);

                            DOTween.defaultEaseType = Ease.OutBounce;
                            var mySequence = DOTween.Sequence();
                            float rand = Random.Range(0.1f, 0.4f);
                            mySequence.Append(floorObj.transform.DOLocalMoveY(j * 103+102, rand).SetDelay(j * 0.6f));

                            floorObj.GetComponent<RectTransform>().SetSiblingIndex(j);
                            floorObj.name = cubeCount + "";
                            cubeCount++;
                            
                            // shadow
                            if (j == 0)
                            {
                                GameObject shadow3 = Instantiate(Shadow.gameObject, new Vector3(0, 0, 0), Quaternion.identity);
                                shadow3.transform.SetParent(floorObj.transform);
                                shadow3.transform.localScale = new Vector3(0, 0, 0);
                                shadow3.GetComponent<Fourth_BoxShadow_DradaVex>().ShadowMake(rand, cubeCount);
                                ShadowList.Add(shadow3);
                            }
                        }
                        else
                        {
                            bChk = false;
                        }
                        break;
                    // line12
                    case 11:
                        int rndd10 = Random.Range(0, balance);
                        // Passes its count to cell 12 as the next limit, like cells 4, 7 and 8.
                        if (lineChk < line && rndd10 != 0 && bChk)
                        {
                            GameObject floorObj = Instantiate(floorBox[j], new Vector3(0, 0, 0), Quaternion.identity);
                            floorObj.transform.SetParent(GameObject.Find("line3").transform);
                            floorObj.transform.localPosition = new Vector3((i-7) * 89, 1200, 0);
                            floorObj.transform.localScale = new Vector3(1, 1, 1);

                            DOTween.defaultEaseType = Ease.OutBounce;
                            var mySequence = DOTween.Sequence();
                            float rand = Random.Range(0.1f, 0.4f);
                            mySequence.Append(floorObj.transform.DOLocalMoveY(j * 103, rand).SetDelay(j * 0.6f));

                            floorObj.GetComponent<RectTransform>().SetSiblingIndex(j);
                            floorObj.name = cubeCount + "";
                            cubeCount++;
                            lineChk++;
                            
                            // shadow
                            if (j == 0)
                            {
                                GameObject shadow3 = Instantiate(Shadow.gameObject, new Vector3(0, 0, 0), Quaternion.identity);
                                shadow3.transform.SetParent(floorObj.transform);
                                shadow3.transform.localScale = new Vector3(0, 0, 0);
                                shadow3.GetComponent<Fourth_BoxShadow_DradaVex>().ShadowMake(rand, cubeCount);
                                ShadowList.Add(shadow3);
                            }
                        }
                        else
                        {
                            bChk = false;
                        }
                        if (j == 2)
                        {
                            line = lineChk;
                        }
                        break;
                    // line13
                    case 12:
                        int rndd11 = Random.Range(0, balance);
                        if (lineChk < line && rndd11 != 0 && bChk)
                        {
                            GameObject floorObj = Instantiate(floorBox[j], new Vector3(0, 0, 0), Quaternion.identity);
                            floorObj.transform.SetParent(GameObject.Find("line4").transform);
                            floorObj.transform.localPosition = new Vector3((i-8) * 89, 1200, 0);
                            floorObj.transform.localScale = new Vector3(1, 1, 1);

                            DOTween.defaultEaseType = Ease.OutBounce;
                            var mySequence = DOTween.Sequence();
                            float rand = Random.Range(0.1f, 0.4f);
                            mySequence.Append(floorObj.transform.DOLocalMoveY(j * 103-102, rand).SetDelay(j * 0.6f));

                            floorObj.GetComponent<RectTransform>().SetSiblingIndex(j);
                            floorObj.name = cubeCount + "";
                            cubeCount++;
                            lineChk++;
                            
                            // shadow
                            if (j == 0)
                            {
                                GameObject shadow3 = Instantiate(Shadow.gameObject, new Vector3(0, 0, 0), Quaternion.identity);
                                shadow3.transform.SetParent(floorObj.transform);
                                shadow3.transform.localScale = new Vector3(0, 0, 0);
                                shadow3.GetComponent<Fourth_BoxShadow_DradaVex>().ShadowMake(rand, cubeCount);
                                ShadowList.Add(shadow3);
                            }
                        }
                        else
                        {
                            bChk = false;
                        }
                        break;
                    // line14
                    case 13:
                        // Top of column 5 at X slot 5; cell 14 below may hold at most line boxes.
                        if (j <= line)
                        {
                            GameObject floorObj = Instantiate(floorBox[j], new Vector3(0, 0, 0), Quaternion.identity);
                            floorObj.transform.SetParent(GameObject.Find("line3").transform);
                            floorObj.transform.localPosition = new Vector3((i-8) * 89, 1200, 0);
                            floorObj.transform.localScale = new Vector3(1, 1, 1);

                            DOTween.defaultEaseType = Ease.OutBounce;
                            var mySequence = DOTween.Sequence();
                            float rand = Random.Range(0.1f, 0.4f);
                            mySequence.Append(floorObj.transform.DOLocalMoveY(j * 103+51, rand).SetDelay(j * 0.6f));

                            floorObj.GetComponent<RectTransform>().SetSiblingIndex(j);
                            floorObj.name = cubeCount + "";
                            cubeCount++;
                            
                            // shadow
                            if (j == 0)
                            {
                                GameObject shadow3 = Instantiate(Shadow.gameObject, new Vector3(0, 0, 0), Quaternion.identity);
                                shadow3.transform.SetParent(floorObj.transform);
                                shadow3.transform.localScale = new Vector3(0, 0, 0);
                                shadow3.GetComponent<Fourth_BoxShadow_DradaVex>().ShadowMake(rand, cubeCount);
                                ShadowList.Add(shadow3);
                            }
                        }
                        else
                        {
                            bChk = false;
                        }
                        break;

                    // line15
                    case 14:
                        int rndd12 = Random.Range(0, balance);
                        // Last lower cell in the grid; its limit comes from cell 13's roll.
                        if (lineChk < line && rndd12 != 0 && bChk)
                        {
                            GameObject floorObj = Instantiate(floorBox[j], new Vector3(0, 0, 0), Quaternion.identity);
                            floorObj.transform.SetParent(GameObject.Find("line4").transform);
                            floorObj.transform.localPosition = new Vector3((i-9) * 89, 1200, 0);
                            floorObj.transform.localScale = new Vector3(1, 1, 1);

                            DOTween.defaultEaseType = Ease.OutBounce;
                            var mySequence = DOTween.Sequence();
                            float rand = Random.Range(0.1f, 0.4f);
                            mySequence.Append(floorObj.transform.DOLocalMoveY(j * 103-51, rand).SetDelay(j * 0.6f));

                            floorObj.GetComponent<RectTransform>().SetSiblingIndex(j);
                            floorObj.name = cubeCount + "";
                            cubeCount++;
                            lineChk++;
                            
                            // shadow
                            if (j == 0)
                            {
                                GameObject shadow3 = Instantiate(Shadow.gameObject, new Vector3(0, 0, 0), Quaternion.identity);
                                shadow3.transform.SetParent(floorObj.transform);
                                shadow3.transform.localScale = new Vector3(0, 0, 0);
                                shadow3.GetComponent<Fourth_BoxShadow_DradaVex>().ShadowMake(rand, cubeCount);
                                ShadowList.Add(shadow3);
                            }
                        }
                        else
                        {
                            bChk = false;
                        }
                        break;

                    // line16
                    case 15:
                        // Column 6 has this single cell. With num 0 here, any boxes still owed
                        // force a three-box roll, though the quota still stops it early.
                        if (j <= line)
                        {
                            GameObject floorObj = Instantiate(floorBox[j], new Vector3(0, 0, 0), Quaternion.identity);
                            floorObj.transform.SetParent(GameObject.Find("line4").transform);
                            floorObj.transform.localPosition = new Vector3((i-9) * 89, 1200, 0);
                            floorObj.transform.localScale = new Vector3(1, 1, 1);

                            DOTween.defaultEaseType = Ease.OutBounce;
                            var mySequence = DOTween.Sequence();
                            float rand = Random.Range(0.1f, 0.4f);
                            mySequence.Append(floorObj.transform.DOLocalMoveY(j * 103, rand).SetDelay(j * 0.6f));
                            floorObj.GetComponent<RectTransform>().SetSiblingIndex(j);
                            floorObj.name = cubeCount + "";
                            cubeCount++;
                            
                            // shadow
                            if (j == 0)
                            {
                                GameObject shadow3 = Instantiate(Shadow.gameObject, new Vector3(0, 0, 0), Quaternion.identity);
                                shadow3.transform.SetParent(floorObj.transform);
                                shadow3.transform.localScale = new Vector3(0, 0, 0);
                                shadow3.GetComponent<Fourth_BoxShadow_DradaVex>().ShadowMake(rand, cubeCount);
                                ShadowList.Add(shadow3);
                            }
                        }
                        else
                        {
                            bChk = false;
                        }
                        break;
                }
                // bChk is still true exactly when this height got a box, so makeIndex counts
                // placed boxes. The total never exceeds the 6 to 11 drawn, but it can fall short
                // when rolls are low or balance draws skip cells.
                if (bChk)
                {
                    makeIndex -= 1;
                }
            }
        }

        // Plays effectIndex drop pulses 0.7 s apart, the last of two or three using adLastDropBox.
        // With effectIndex 1 the loop matches no branch, so no sound plays and no time passes.
        fourthEffect.speed = 1.2f;
        yield return new WaitForSeconds(0.05f);
        //two box make
        for (int i = 0; i < effectIndex; i++)
        {
            if (effectIndex == 2)
            {
                if (i == 0)
                {
                    GetComponent<AudioSource>().PlayOneShot(adDropBox);
                    fourthEffect.SetInteger("STATE",1);
                    yield return new WaitForSeconds(0.7f);                    
                }
                else if (i == 1)
                {
                    GetComponent<AudioSource>().PlayOneShot(adLastDropBox);
                    fourthEffect.SetInteger("STATE", 1);
                    yield return new WaitForSeconds(0.7f);                    
                }
            }
            else if (effectIndex == 3)
            {
                if (i == 0 || i == 1)
                {
                    GetComponent<AudioSource>().PlayOneShot(adDropBox);
                    fourthEffect.SetInteger("STATE", 1);
                    yield return new WaitForSeconds(0.7f);
                }
                else if (i == 2)
                {
                    GetComponent<AudioSource>().PlayOneShot(adLastDropBox);
                    fourthEffect.SetInteger("STATE", 1);
                    yield return new WaitForSeconds(0.7f);
                }
            }

        }
        fourthEffect.SetInteger("STATE", 0);
        // NextRound runs as its own coroutine; Make then stops itself by name.
        StartCoroutine(NextRound(gameEndCount));
        StopCoroutine("Make");

    }

    //만든 후에 시간 속도 빠르게
    IEnumerator NextRound(int cubeNum)
    {
        // Answer phase. It shows the four buttons for 5 s, hides them, plays the count frames,
        // removes the boxes from the highest name down while counting them, penalises players who
        // never answered, then starts the next Make.
        yield return new WaitForSeconds(0.5f);
        List<int> countList = new List<int>();
        // The int Range(-3, 1) gives -3 to 0. Button i shows cubeLength + countListRandom + i:
        // four consecutive numbers whose span always contains cubeLength, so exactly one button is
        // right. Example: 8 boxes and an offset of -2 give 6, 7, 8, 9, and button 2 is correct.
        int countListRandom = Random.Range(-3, 1);
        // Opens the window in which ChkTime accepts answers; the labels below are written before
        // the next yield, so no answer can see stale names.
        bChkTime = true;

        // Number of boxes built, because their names ran from 1 to cubeCount-1.
        int cubeLength = cubeCount-1;

        for (int i = 0; i < 4; i++)
        {
            // Picks one of the still unused sprite indices; randomList must hold four entries
            // here, which Init provides.
            int random = Random.Range(0, randomList.Count);

            swipeObject[i].gameObject.SetActive(true);
            swipeObject[i].sprite = swipeRender[randomList[random]];

            countList.Add(cubeLength + countListRandom + i);
            swipeText[i].text = countList[i].ToString();
            if (cubeLength == countList[i])
            {
                // The label object's name carries the answer key that ChkTime reads, e.g. "T,2"
                // for the correct button drawn with swipeRender[2].
                swipeText[i].gameObject.name = "T," + randomList[random];

            }
            else
            {
                swipeText[i].gameObject.name = "F," + randomList[random];
            }

            if (i < 2)
            {
                swipeManager[i].transform.DOLocalMoveX(-779, 0.5f).SetEase(Ease.OutQuad);
            }
            else
            {
                swipeManager[i].transform.DOLocalMoveX(779, 0.5f).SetEase(Ease.OutQuad);
            }

            // Removed after use, so the next button draws a different sprite.
            randomList.RemoveAt(random);
        }

        yield return new WaitForSeconds(5f);

        for (int i = 0; i < 4; i++)
        {
            if (i < 2)
            {
                swipeManager[i].transform.DOLocalMoveX(-1500, 0.5f).SetEase(Ease.OutQuad);
            }
            else
            {
                swipeManager[i].transform.DOLocalMoveX(1500, 0.5f).SetEase(Ease.OutQuad);
            }
        }
        // The window closes as the buttons start sliding off, so later input is ignored.
        bChkTime = false;
        yield return new WaitForSeconds(0.5f);
      

        GameObject.Find("CountObj").GetComponent<Image>().enabled = true;                //Count Obj Enable true
        // Steps through five CountObj frames 0.01 s apart, looking the image up by name each time.
        for (int i=0; i<5; i++)
        {
            GameObject.Find("CountObj").GetComponent<Image>().sprite = CountObj[i];
            yield return new WaitForSeconds(0.01f);
        }
        
        int count = 1;

        // Removes boxes from the highest name down to "1", 0.1 s apart, while the label counts up
        // 1, 2, 3 and so on, so it ends on the total that was the correct answer.
        // GameObject.Find(i+"") must find every name from 1 to cubeCount-1.
        for (int i = cubeCount - 1; i > 0; i--)
        {
            Destroy(GameObject.Find(i+"").gameObject);
            // shadow Destroy
            Transform line1Obj = GameObject.Find("line1").GetComponentInChildren<Transform>();
            foreach (Transform Child in line1Obj)
            {
                if (Child.name == i + "shadow")
                {
                    Destroy(Child.gameObject);
                }
            }
            uiBoxCountText.text = count.ToString();
            count++;
            yield return new WaitForSeconds(0.1f);
        }

        // Any player whose GetChkNum() is still 0 after the window gets the penalty marker and
        // ScoreHud with -5; all four rank markers are hidden whichever branch runs.
        for(int i=0; i<4; i++)
        {
            if(playerObj[i].GetComponent<CommonCharacter_DradaVex>().GetChkNum() == 0)
            {
                penaltyObj[i].SetActive(true);
                StartCoroutine(ScoreHud(i,-5));
                rankObj[i].SetActive(false);
            }
            else
            {
                rankObj[i].SetActive(false);
            }
        }

        yield return new WaitForSeconds(1f);
        GameObject.Find("CountObj").GetComponent<Image>().enabled = false;               //Count Obj Enable false

        uiBoxCountText.text = string.Empty;
        // Counted here, after the boxes are gone; after ten rounds the next Make call sees 10 and
        // shows the end panel.
        gameEndCount += 1;
        yield return new WaitForSeconds(0.2f);
        // Started by name, to match the StopCoroutine("Make") call at the end of Make.
        StartCoroutine("Make");
        System.GC.Collect();
        StopCoroutine("NextRound");
    }


    /// <summary>
    /// Takes a player index 0 to 3 and the sprite index that player chose. It acts only while the
    /// window is open, the player shows no penalty and the character's GetChkNum() is not 1. A
    /// right answer earns the next rank's points and marker. A wrong one starts ScoreHud with -5
    /// and shows the penalty marker, which shuts the player out for the rest of the round.
    /// </summary>
    public void ChkTime(int player, int swipe)
    {
        if (bChkTime && penaltyObj[player].activeSelf == false && playerObj[player].GetComponent<CommonCharacter_DradaVex>().GetChkNum() != 1)
        {
            bool bFind = false;
            
            // Scans all four labels. Only the label marked T can match, and its sprite index must
            // equal swipe. A non-matching label sets bFind false, but the loop breaks on a match,
            // so a later label cannot undo it.
            for (int i = 0; i < 4; i++)
            {
                string pattern = ",";
                // Splits a key such as "T,2" into "T" and "2"; NextRound always writes both parts
                // before opening the window.
                string[] result = swipeText[i].gameObject.name.Split(pattern.ToCharArray(), StringSplitOptions.None);

                if (result[0] == "T")
                {
                    if (result[1] == swipe.ToString())
                    {
                        bFind = true;
                        playerObj[player].GetComponent<CommonCharacter_DradaVex>().WinTime();
                        // chkRank counts earlier correct answers this round: 0 earns 5 points, 1
                        // earns 3, 2 earns 2, 3 earns 1, and the rank marker with that index moves
                        // onto the player.
                        switch (chkRank)
                        {
                            case 0:
                                StartCoroutine(ScoreHud(player, 5));
                                // Only the first correct answerer is recorded here.
                                playerWinNum = player;
                                rankObj[0].SetActive(true);
                                rankObj[0].transform.localPosition = playerObj[player].transform.localPosition;
                                break;
                            case 1:
                                StartCoroutine(ScoreHud(player, 3));
                                rankObj[1].SetActive(true);
                                rankObj[1].transform.localPosition = playerObj[player].transform.localPosition;
                                break;
                            case 2:
                                StartCoroutine(ScoreHud(player, 2));
                                rankObj[2].SetActive(true);
                                rankObj[2].transform.localPosition = playerObj[player].transform.localPosition;
                                break;
                            case 3:
                                StartCoroutine(ScoreHud(player, 1));
                                rankObj[3].SetActive(true);
                                rankObj[3].transform.localPosition = playerObj[player].transform.localPosition;
                                break;
                        }
                        // Incremented even past 3, where no case matches and no points are given.
                        chkRank += 1;
                        break;
                    }
                    else
                    {
                        bFind = false;
                    }
                }
                else
                {
                    bFind = false;
                }
            }
            if (!bFind)
            {
                StartCoroutine(ScoreHud(player, -5));
                penaltyObj[player].SetActive(true);
            }
        }
	}

    /// <summary>
    /// Animates a score change: positive amounts are added one point every 0.03 s, with the label
    /// updated after each step, so +5 takes about 0.15 s.
    /// </summary>
    IEnumerator ScoreHud(int player, int score)
    {
        if (score > 0)
        {
            for (int i=0;i<score;i++)
            {
                playerScore[player]++;
                playerScoreText[player].text = playerScore[player].ToString();
                yield return new WaitForSeconds(0.03f);
            }
        }
        else
        {
            yield return new WaitForSeconds(1f);
            for (int i = 0; i < 5; i++)
            {
                yield return new WaitForSeconds(0.03f);
            }
        }
        StopCoroutine("ScoreHud");
    }

    /// <summary>
    /// Per-round reset, called by Make before building. Clearing before refilling keeps randomList
    /// at exactly four entries whatever the last round left in it, and hiding the penalties lets
    /// every player answer again.
    /// </summary>
    void Init()
    {
        randomList.Clear();
        for (int i = 0; i < 4; i++)
        {
            playerObj[i].GetComponent<CommonCharacter_DradaVex>().SetChkNum();
            randomList.Add(i);
            penaltyObj[i].SetActive(false);
        }
        playerWinNum = 4;
        // Make overwrites this with 1 right after the banner, before the first box is named.
        cubeCount = 0;
        bChkTime = false;
        chkRank = 0;
    }

    
    void Update()
    {
        // UpArrow calls GameStart(0) on the lobby, the same as SelectBtnMessage.
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            csplobby.GameStart(0);
            System.GC.Collect();
        }
        else if (Application.isEditor && Input.GetMouseButtonDown(0))
        {
            ChkTime(0, 0);
            ChkTime(1, 1);
            ChkTime(2, 2);
            ChkTime(3, 3);
        }
    }
    
    /// <summary>
    /// Public entry point that passes 0 to the lobby's GameStart and then forces a garbage
    /// collection.
    /// </summary>
    public void SelectBtnMessage()
    {

        csplobby.GameStart(0);
        System.GC.Collect();
    }

    /// <summary>
    /// Same as SelectBtnMessage, but passes 4 to GameStart.
    /// </summary>
    public void YesBtnMessage()
    {

        csplobby.GameStart(4);
        System.GC.Collect();
    }

}
