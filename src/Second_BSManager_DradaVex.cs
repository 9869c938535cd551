/*
 * Runs a four-player quiz round loop. Each round shows a question, deals one correct and three
 * wrong answer cards face up, shuffles them face down with animated swaps of slot pairs, then
 * opens a short window in which players answer by swipe symbol and are scored by finishing order.
 * Control cycles through three coroutines, Question to ShuffleStart to ChkGame and back to
 * Question, each starting the next by name. Question resets the shared state through Init and ends
 * the game after ten rounds. Card identity travels through the card objects' names ("T", "F1" to
 * "F3"): ShuffleStart looks cards up by these names with GameObject.Find, and ChkGame reads them
 * to choose the matching swipe symbol and the true or false marks.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Second_BSManager_DradaVex : MonoBehaviour
{
    /// <summary>
    /// Lobby object found by name in Awake; it supplies the player names and receives the GameStart
    /// calls.
    /// </summary>
    LobbyHost_DradaVex csplobby = null;

    public GameObject[] playerObj = null;
    public Text[] playerName = null;
    public Text[] playerScoreText = null;
    /// <summary>
    /// Running totals for the four players, raised through ScoreHud and mirrored into
    /// playerScoreText.
    /// </summary>
    public int[] playerScore = new int[4];

    int sceneNum = 0;
    public GameObject setEnd;

    /// <summary>
    /// True only during ChkGame's answer window; ChkTime ignores input while it is false.
    /// </summary>
    bool bChkTime = false;
    /// <summary>
    /// Keeps ShuffleStart's swap loop running; Init sets it and the loop clears it after the last
    /// swap.
    /// </summary>
    bool bShuffle = false;

    /// <summary>
    /// Added to 1 for every card Animator's speed; Init sets 0.8, giving a speed of 1.8.
    /// </summary>
    float aniSpeed = 0f;
    /// <summary>
    /// Swaps performed this round; the loop stops once it exceeds 15, that is after 16 swaps.
    /// </summary>
    float shuffleCount = 0;
    float timeSpeed = 0;

    /// <summary>
    /// Rounds started so far. It chooses easy data (1 to 4) or middle data (5 and up), which panel
    /// slides in (odd or even), and the shuffle time scale, and it ends the game at 10.
    /// </summary>
    int gameEndCount = 0;
    /// <summary>
    /// Player index of the round's first correct answer; Init sets 4, outside the 0 to 3 player
    /// range, until someone takes first place.
    /// </summary>
    int playerWinNum = 0;

    public RuntimeAnimatorController cardAnimator = null;
    public GameObject[] cardObj = null;
    public GameObject[] penaltyObj = null;

    public Image[] cardImage = null;
    public Text[] cardText = null;
    public Text[] questionText = null;
    public Image[] falseChk = null;
    public Image[] trueChk = null;

    public Sprite[] cardRender = null;

    public bool bTutorial = false;

    public Transform[] questionPanel = null;

    /// <summary>
    /// Index of the swipe sprite that ChkGame gives the card named "T"; a player's swipe must equal
    /// it to score.
    /// </summary>
    int swipeChk = 0;
    public Image[] swipeObject = null;
    public Sprite[] swipeRender = null;

    /// <summary>
    /// Card objects in screen-slot order during the shuffle; index i holds whichever card sits in
    /// slot i, so each swap exchanges two entries.
    /// </summary>
    ArrayList cardList = new ArrayList();
    /// <summary>
    /// Slots 0 to 3 not yet dealt this round; Question removes one per card, so each slot gets
    /// exactly one card.
    /// </summary>
    ArrayList numList = new ArrayList();
    /// <summary>
    /// Swipe sprite indices 0 to 3 not yet handed out; ChkGame removes one per card, so no two
    /// cards share a symbol.
    /// </summary>
    List<int> randomList = new List<int>();

    /// <summary>
    /// Number of correct answers so far this round; it selects the 5, 3, 2 or 1 point award and the
    /// rank badge.
    /// </summary>
    int chkRank = 0;
    public GameObject[] rankObj = null;

    public AudioClip adCardStart = null;
    public AudioClip adCardBack = null;

    void Awake()
    {
        // Looks up the lobby host by object name; without a _CSPLobby object in the scene,
        // GetComponent is called on null and Awake throws.
        csplobby = GameObject.Find("_CSPLobby").GetComponent<LobbyHost_DradaVex>();

        Screen.orientation = ScreenOrientation.Landscape;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Copies the four lobby player names into the name labels; both arrays need at least four
        // entries.
        for (int i = 0; i < 4; i++)
        {
            playerName[i].text = csplobby.iPlayerName[i];
        }
    }

    /// <summary>
    /// Parameterless wrapper, so the DOTween OnComplete callback in Question can start the
    /// ShakePanel coroutine.
    /// </summary>
    void StartShakePanel()
    {
        StartCoroutine("ShakePanel");
    }

    /// <summary>
    /// Jiggles both question panels 10 units right and left twice, then parks the panel that just
    /// left the screen at x 2142 so it can slide in from the right next round. Example: on round 1
    /// panel 1 ends at 0 and panel 0 at -2142, so panel 0 moves to 2142 while panel 1 returns to
    /// its captured spot.
    /// </summary>
    IEnumerator ShakePanel()
    {
        // Positions captured before the jiggle are what the panels go back to afterwards.
        Vector3 vp0 = questionPanel[0].transform.localPosition;
        Vector3 vp1 = questionPanel[1].transform.localPosition;

        for(int i = 0; i < 2; i++)
        {
            // A 0.001 s wait resumes on a following frame, so each offset shows for roughly one
            // frame.
            yield return new WaitForSeconds(0.001f);
            questionPanel[0].transform.localPosition = new Vector3(vp0.x + 10.0f, vp0.y, vp0.z);
            questionPanel[1].transform.localPosition = new Vector3(vp1.x + 10.0f, vp1.y, vp1.z);
            yield return new WaitForSeconds(0.001f);
            questionPanel[0].transform.localPosition = new Vector3(vp0.x - 10.0f, vp0.y, vp0.z);
            questionPanel[1].transform.localPosition = new Vector3(vp1.x - 10.0f, vp1.y, vp1.z);
        }

        // Uses the same parity as Question: on odd rounds panel 0 went off to the left, on even
        // rounds panel 1 did.
        if (gameEndCount % 2 == 1)
        {
            questionPanel[0].transform.localPosition = new Vector3(2142, vp0.y, vp0.z);
            questionPanel[1].transform.localPosition = new Vector3(vp1.x, vp1.y, vp1.z);
        }
        else if (gameEndCount % 2 == 0)
        {
            questionPanel[0].transform.localPosition = new Vector3(vp0.x, vp0.y, vp0.z);
            questionPanel[1].transform.localPosition = new Vector3(2142, vp1.y, vp1.z);
        }
    }

    /// <summary>
    /// Starts a round. It may end the game, then resets state, plays the round banner and advances
    /// the round count. It brings in the question panel and deals the correct text and three wrong
    /// texts to random slots before handing over to ShuffleStart.
    /// </summary>
    IEnumerator Question()
    {
        GetComponent<AudioSource>().volume = 1f;

        // Reached at the start of the eleventh call, after ten rounds; the end panel drops in and
        // StopAllCoroutines stops every coroutine on this component, this one included, so no
        // further round is dealt.
        if (gameEndCount == 10)
        {
            yield return new WaitForSeconds(5.1f);
            setEnd.SetActive(true);
            setEnd.transform.DOLocalMoveY(0, 0.3f, false).SetEase(Ease.OutBounce);
            StopAllCoroutines();
        }
        yield return new WaitForSeconds(0.1f);

        // Init must run before dealing: it refills numList and randomList and removes the previous
        // round's Animators.
        Init();

        GameObject.Find("RoundBg").transform.DOScaleY(1, 0.3f).SetEase(Ease.OutExpo);
        GameObject.Find("RoundBg").transform.GetComponent<Image>().DOFade(1, 0.3f);

        CommonRound_DradaVex.GetInstance().Rounding();

        yield return new WaitForSeconds(1.5f);

        GameObject.Find("RoundBg").transform.DOScaleY(0, 0.3f).SetEase(Ease.OutExpo);
        GameObject.Find("RoundBg").transform.GetComponent<Image>().DOFade(0, 0.1f);

        // Incremented before any data is chosen, so round 1 sees gameEndCount 1: rounds 1 to 4 use
        // easy data and rounds from 5 on use middle data.
        gameEndCount++;
        if (gameEndCount < 5) { WebDatabase_DradaVex.GetInstance().RndMethod("easy"); }
        else { WebDatabase_DradaVex.GetInstance().RndMethod("middle"); }

        yield return new WaitForSeconds(1f);

        CommonRound_DradaVex.GetInstance().ExitRounding();

        // Alternates panels each round. Odd rounds nudge both panels 110 to the right, then slide
        // panel 1 to x 0 and panel 0 off to -2142; even rounds do the mirror image with a 70
        // nudge. The new question text goes to the panel sliding in.
        if (gameEndCount % 2 == 1)
        {
            Sequence mySequence = DOTween.Sequence();
            Sequence mySequence1 = DOTween.Sequence();
            mySequence.Append(questionPanel[1].DOLocalMoveX(questionPanel[1].transform.localPosition.x + 110.0f, 0.35f, false).SetEase(Ease.OutExpo));
            mySequence1.Append(questionPanel[0].DOLocalMoveX(questionPanel[0].transform.localPosition.x + 110.0f, 0.35f, false).SetEase(Ease.OutExpo));
            mySequence.Append(questionPanel[1].DOLocalMoveX(0, 0.6f, false).SetEase(Ease.InQuad));
            // Only panel 0's sequence triggers the shake; both sequences last 0.95 s, so the
            // panels have settled when it starts.
            mySequence1.Append(questionPanel[0].DOLocalMoveX(-2142, 0.6f, false).SetEase(Ease.InQuad)).OnComplete(StartShakePanel);

            if (gameEndCount < 5) { questionText[1].text = WebDatabase_DradaVex.GetInstance().GetData("easy", 1); }
            else { questionText[1].text = WebDatabase_DradaVex.GetInstance().GetData("middle", 1); }
        }
        else if (gameEndCount % 2 == 0)
        {
            Sequence mySequence = DOTween.Sequence();
            Sequence mySequence1 = DOTween.Sequence();
            mySequence.Append(questionPanel[1].DOLocalMoveX(questionPanel[1].transform.localPosition.x + 70.0f, 0.35f, false).SetEase(Ease.OutExpo));
            mySequence1.Append(questionPanel[0].DOLocalMoveX(questionPanel[0].transform.localPosition.x + 70.0f, 0.35f, false).SetEase(Ease.OutExpo));
            mySequence.Append(questionPanel[1].DOLocalMoveX(-2142, 0.6f, false).SetEase(Ease.InQuad));
            mySequence1.Append(questionPanel[0].DOLocalMoveX(0, 0.6f, false).SetEase(Ease.InQuad)).OnComplete(StartShakePanel);

            if (gameEndCount < 5) { questionText[0].text = WebDatabase_DradaVex.GetInstance().GetData("easy", 1); }
            else { questionText[0].text = WebDatabase_DradaVex.GetInstance().GetData("middle", 1); }
        }

        yield return new WaitForSeconds(2f);

        // Shows all four cards; ShuffleStart clears cardList and rebuilds it in slot order.
        for(int i=0; i<4; i++) 
        {
            cardList.Add(cardObj[i].gameObject);
            cardObj[i].SetActive(true);
        }

        // Draws a random free slot for the correct card from the four in numList and removes it,
        // so the wrong cards below can only take the remaining three, two and one slots.
        int randNum = Random.Range(0, 4);
        int num = (int)numList[randNum];
        numList.RemoveAt(randNum);

        // Answer text uses / as a line separator: for example "red/blue" is shown as red and blue
        // on two lines. Text without a / splits into one word and is shown unchanged.
        string splitchar = "/";
        string[] words = null;

        if(gameEndCount < 5)
        {
            string msg = WebDatabase_DradaVex.GetInstance().GetData("easy", 2);
            words = msg.Split(splitchar.ToCharArray());
            string tmpCardText = "";
            for (int i = 0; i < words.Length - 1; i++)
            {
                tmpCardText += words[i];
                tmpCardText += "\n";
            }
            tmpCardText += words[words.Length - 1];

            cardText[num].text = tmpCardText;
        }
        else
        {
            string msg = WebDatabase_DradaVex.GetInstance().GetData("middle", 2);
            words = msg.Split(splitchar.ToCharArray());
            string tmpCardText = "";
            for (int i = 0; i < words.Length - 1; i++)
            {
                tmpCardText += words[i];
                tmpCardText += "\n";
            }
            tmpCardText += words[words.Length - 1];

            cardText[num].text = tmpCardText;
        }

        // The name marks the correct card. ChkGame tests for "T" and ShuffleStart finds cards by
        // name, so the four names must stay unique in the scene.
        cardObj[num].gameObject.name = "T";

        // Moves the card to its slot's x position (-680, -225, 227, 684 for slots 0 to 3) while
        // spinning it through two 0.25 s full turns; the move delay grows by 0.4 s per slot.
        switch (num)
        {
            case 0:
                Sequence mySequence = DOTween.Sequence();
                mySequence.Append(cardObj[num].transform.DOLocalMove(new Vector2(-680, 0), 1f, false).SetEase(Ease.OutExpo));
                mySequence.Join(cardObj[num].transform.DORotate(new Vector3(0, 0, 360), 0.25f, RotateMode.FastBeyond360).SetLoops(2, LoopType.Restart).SetEase(Ease.Linear));
                break;

            case 1:
                Sequence mySequence2 = DOTween.Sequence();
                mySequence2.Append(cardObj[num].transform.DOLocalMove(new Vector2(-225, 0), 1f, false).SetEase(Ease.OutExpo).SetDelay(0.4f));
                mySequence2.Join(cardObj[num].transform.DORotate(new Vector3(0, 0, 360), 0.25f, RotateMode.FastBeyond360).SetLoops(2, LoopType.Restart).SetEase(Ease.Linear));
                break;
            case 2:
                Sequence mySequence3 = DOTween.Sequence();
                mySequence3.Append(cardObj[num].transform.DOLocalMove(new Vector2(227, 0), 1f, false).SetEase(Ease.OutExpo).SetDelay(0.8f));
                mySequence3.Join(cardObj[num].transform.DORotate(new Vector3(0, 0, 360), 0.25f, RotateMode.FastBeyond360).SetLoops(2, LoopType.Restart).SetEase(Ease.Linear));
                break;

            case 3:
                Sequence mySequence4 = DOTween.Sequence();
                mySequence4.Append(cardObj[num].transform.DOLocalMove(new Vector2(684, 0), 1f, false).SetEase(Ease.OutExpo).SetDelay(1.2f));
                mySequence4.Join(cardObj[num].transform.DORotate(new Vector3(0, 0, 360), 0.25f, RotateMode.FastBeyond360).SetLoops(2, LoopType.Restart).SetEase(Ease.Linear));
                break;
        }



        // The first wrong card is dealt the same way, drawn from the three remaining slots, with
        // text field 3 and the name F1.
        randNum = Random.Range(0, 3);
        num = (int)numList[randNum];
        numList.RemoveAt(randNum);

        words = null;
        if (gameEndCount < 5)
        {
            string msg = WebDatabase_DradaVex.GetInstance().GetData("easy", 3);
            words = msg.Split(splitchar.ToCharArray());
            string tmpCardText = "";
            for (int i = 0; i < words.Length - 1; i++)
            {
                tmpCardText += words[i];
                tmpCardText += "\n";
            }
            tmpCardText += words[words.Length - 1];

            cardText[num].text = tmpCardText;
        }
        else
        {
            string msg = WebDatabase_DradaVex.GetInstance().GetData("middle", 3);
            words = msg.Split(splitchar.ToCharArray());
            string tmpCardText = "";
            for(int i=0; i<words.Length-1; i++)
            {
                tmpCardText += words[i];
                tmpCardText += "\n";
            }
            tmpCardText += words[words.Length - 1];

            cardText[num].text = tmpCardText;
        }

        cardObj[num].gameObject.name = "F1";

        switch (num)
        {
            case 0:
                Sequence mySequence = DOTween.Sequence();
                mySequence.Append(cardObj[num].transform.DOLocalMove(new Vector2(-680, 0), 1f, false).SetEase(Ease.OutExpo));
                mySequence.Join(cardObj[num].transform.DORotate(new Vector3(0, 0, 360), 0.25f, RotateMode.FastBeyond360).SetLoops(2, LoopType.Restart).SetEase(Ease.Linear));
                break;

            case 1:
                Sequence mySequence2 = DOTween.Sequence();
                mySequence2.Append(cardObj[num].transform.DOLocalMove(new Vector2(-225, 0), 1f, false).SetEase(Ease.OutExpo).SetDelay(0.4f));
                mySequence2.Join(cardObj[num].transform.DORotate(new Vector3(0, 0, 360), 0.25f, RotateMode.FastBeyond360).SetLoops(2, LoopType.Restart).SetEase(Ease.Linear));
                break;

            case 2:
                Sequence mySequence3 = DOTween.Sequence();
                mySequence3.Append(cardObj[num].transform.DOLocalMove(new Vector2(227, 0), 1f, false).SetEase(Ease.OutExpo).SetDelay(0.8f));
                mySequence3.Join(cardObj[num].transform.DORotate(new Vector3(0, 0, 360), 0.25f, RotateMode.FastBeyond360).SetLoops(2, LoopType.Restart).SetEase(Ease.Linear));
                break;

            case 3:
                Sequence mySequence4 = DOTween.Sequence();
                mySequence4.Append(cardObj[num].transform.DOLocalMove(new Vector2(684, 0), 1f, false).SetEase(Ease.OutExpo).SetDelay(1.2f));
                mySequence4.Join(cardObj[num].transform.DORotate(new Vector3(0, 0, 360), 0.25f, RotateMode.FastBeyond360).SetLoops(2, LoopType.Restart).SetEase(Ease.Linear));
                break;
        }



        // Second wrong card: two slots are left; it takes text field 4 and the name F2.
        randNum = Random.Range(0, 2);
        num = (int)numList[randNum];
        numList.RemoveAt(randNum);

        words = null;
        if (gameEndCount < 5)
        {
            string msg = WebDatabase_DradaVex.GetInstance().GetData("easy", 4);
            words = msg.Split(splitchar.ToCharArray());
            string tmpCardText = "";
            for (int i = 0; i < words.Length - 1; i++)
            {
                tmpCardText += words[i];
                tmpCardText += "\n";
            }
            tmpCardText += words[words.Length - 1];

            cardText[num].text = tmpCardText;
        }
        else
        {
            string msg = WebDatabase_DradaVex.GetInstance().GetData("middle", 4);
            words = msg.Split(splitchar.ToCharArray());
            string tmpCardText = "";
            for (int i = 0; i < words.Length - 1; i++)
            {
                tmpCardText += words[i];
                tmpCardText += "\n";
            }
            tmpCardText += words[words.Length - 1];

            cardText[num].text = tmpCardText;
        }

        cardObj[num].gameObject.name = "F2";

        switch (num)
        {
            case 0:
                Sequence mySequence = DOTween.Sequence();
                mySequence.Append(cardObj[num].transform.DOLocalMove(new Vector2(-680, 0), 1f, false).SetEase(Ease.OutExpo));
                mySequence.Join(cardObj[num].transform.DORotate(new Vector3(0, 0, 360), 0.25f, RotateMode.FastBeyond360).SetLoops(2, LoopType.Restart).SetEase(Ease.Linear));
                break;

            case 1:
                Sequence mySequence2 = DOTween.Sequence();
                mySequence2.Append(cardObj[num].transform.DOLocalMove(new Vector2(-225, 0), 1f, false).SetEase(Ease.OutExpo).SetDelay(0.4f));
                mySequence2.Join(cardObj[num].transform.DORotate(new Vector3(0, 0, 360), 0.25f, RotateMode.FastBeyond360).SetLoops(2, LoopType.Restart).SetEase(Ease.Linear));
                break;

            case 2:
                Sequence mySequence3 = DOTween.Sequence();
                mySequence3.Append(cardObj[num].transform.DOLocalMove(new Vector2(227, 0), 1f, false).SetEase(Ease.OutExpo).SetDelay(0.8f));
                mySequence3.Join(cardObj[num].transform.DORotate(new Vector3(0, 0, 360), 0.25f, RotateMode.FastBeyond360).SetLoops(2, LoopType.Restart).SetEase(Ease.Linear));
                break;

            case 3:
                Sequence mySequence4 = DOTween.Sequence();
                mySequence4.Append(cardObj[num].transform.DOLocalMove(new Vector2(684, 0), 1f, false).SetEase(Ease.OutExpo).SetDelay(1.2f));
                mySequence4.Join(cardObj[num].transform.DORotate(new Vector3(0, 0, 360), 0.25f, RotateMode.FastBeyond360).SetLoops(2, LoopType.Restart).SetEase(Ease.Linear));
                break;
        }



        // The last free slot needs no draw; it takes text field 5 and the name F3, which leaves
        // numList empty.
        num = (int)numList[0];

        numList.RemoveAt(0);

        words = null;
        if (gameEndCount < 5)
        {
            string msg = WebDatabase_DradaVex.GetInstance().GetData("easy", 5);
            words = msg.Split(splitchar.ToCharArray());
            string tmpCardText = "";
            for (int i = 0; i < words.Length - 1; i++)
            {
                tmpCardText += words[i];
                tmpCardText += "\n";
            }
            tmpCardText += words[words.Length - 1];

            cardText[num].text = tmpCardText;
        }
        else
        {
            string msg = WebDatabase_DradaVex.GetInstance().GetData("middle", 5);
            words = msg.Split(splitchar.ToCharArray());
            string tmpCardText = "";
            for (int i = 0; i < words.Length - 1; i++)
            {
                tmpCardText += words[i];
                tmpCardText += "\n";
            }
            tmpCardText += words[words.Length - 1];

            cardText[num].text = tmpCardText;
        }

        cardObj[num].gameObject.name = "F3";

        switch (num)
        {
            case 0:
                Sequence mySequence = DOTween.Sequence();
                mySequence.Append(cardObj[num].transform.DOLocalMove(new Vector2(-680, 0), 1f, false).SetEase(Ease.OutExpo));
                mySequence.Join(cardObj[num].transform.DORotate(new Vector3(0, 0, 360), 0.25f, RotateMode.FastBeyond360).SetLoops(2, LoopType.Restart).SetEase(Ease.Linear));
                break;

            case 1:
                Sequence mySequence2 = DOTween.Sequence();
                mySequence2.Append(cardObj[num].transform.DOLocalMove(new Vector2(-225, 0), 1f, false).SetEase(Ease.OutExpo).SetDelay(0.4f));
                mySequence2.Join(cardObj[num].transform.DORotate(new Vector3(0, 0, 360), 0.25f, RotateMode.FastBeyond360).SetLoops(2, LoopType.Restart).SetEase(Ease.Linear));
                break;

            case 2:
                Sequence mySequence3 = DOTween.Sequence();
                mySequence3.Append(cardObj[num].transform.DOLocalMove(new Vector2(227, 0), 1f, false).SetEase(Ease.OutExpo).SetDelay(0.8f));
                mySequence3.Join(cardObj[num].transform.DORotate(new Vector3(0, 0, 360), 0.25f, RotateMode.FastBeyond360).SetLoops(2, LoopType.Restart).SetEase(Ease.Linear));
                break;

            case 3:
                Sequence mySequence4 = DOTween.Sequence();
                mySequence4.Append(cardObj[num].transform.DOLocalMove(new Vector2(684, 0), 1f, false).SetEase(Ease.OutExpo).SetDelay(1.2f));
                mySequence4.Join(cardObj[num].transform.DORotate(new Vector3(0, 0, 360), 0.25f, RotateMode.FastBeyond360).SetLoops(2, LoopType.Restart).SetEase(Ease.Linear));
                break;
        }

        // Four card sounds spaced 0.4 s apart, matching the per-slot move delays.
        for (int i = 0; i < 4; i++)
        {
            yield return new WaitForSeconds(0.4f);
            GetComponent<AudioSource>().PlayOneShot(adCardStart);
        }

        // Starts the shuffle stage, then Question stops itself by name.
        StartCoroutine("ShuffleStart");
        StopCoroutine("Question");
    }

    /// <summary>
    /// Flips the cards face down, swaps random pairs of slots 16 times through Animator states,
    /// then starts ChkGame.
    /// </summary>
    IEnumerator ShuffleStart()
    {
        cardList.Clear();

        // DeleteData is called for the same level that Question read the texts from.
        if(gameEndCount < 5) { WebDatabase_DradaVex.GetInstance().DeleteData("easy"); }
        else { WebDatabase_DradaVex.GetInstance().DeleteData("middle"); }

        yield return new WaitForSeconds(.5f);

        // Each card gets a fresh Animator at speed 1.8, since Init destroyed the old one. cardList
        // is rebuilt so that index i holds card i, which sits in slot i after the deal.
        for (int i = 0; i < 4; i++)
        {
            cardObj[i].gameObject.AddComponent<Animator>().runtimeAnimatorController = cardAnimator;
            cardObj[i].gameObject.GetComponent<Animator>().applyRootMotion = false;
            cardObj[i].gameObject.GetComponent<Animator>().speed = 1f + aniSpeed;
            cardList.Add(cardObj[i].gameObject);
        }

        yield return new WaitForSeconds(1f);

        // Two-step flip: turning to 90 degrees on Y shows the card edge-on. While it is edge-on,
        // the face is swapped to the back sprite and the text is hidden; then the card turns back
        // to 0.
        for (int i = 0; i < 4; i++)
        {
            cardObj[i].transform.DORotate(new Vector3(0, 90, 0), 0.3f, RotateMode.Fast).SetEase(Ease.Linear);
            GetComponent<AudioSource>().PlayOneShot(adCardBack);
        }
        
        yield return new WaitForSeconds(0.3f);

        for(int i = 0; i < 4; i++)
        {
            cardObj[i].transform.DORotate(new Vector3(0, 0, 0), 0.3f, RotateMode.Fast).SetEase(Ease.Linear);
            cardImage[i].sprite = cardRender[0];
            cardText[i].enabled = false;
        }

        yield return new WaitForSeconds(1f);

        while (bShuffle)
        {
            // Speeds up the whole game as rounds advance: 1 + round / 10 × 1.5, for example 1.15
            // on round 1 and 2.5 on round 10. It also shortens the 0.5 s wait between swaps in
            // real time.
            Time.timeScale = 1f + (gameEndCount / 10f) * 1.5f;
            // Picks the slot whose card moves; the inner case then picks one of the other three
            // slots.
            int rand = Random.Range(0, 4);

            GameObject firstobj = (GameObject)cardList[rand];
            AudioManager_DradaVex.GetInstance().SoundStrat("Card");

            // State codes encode a move from one slot to another as 3 × from + k, with k from 1 to
            // 3 over the other slots in ascending order. So codes 1 to 3 move slot 0 to slots 1 to
            // 3, and codes 10 to 12 move slot 3 to slots 0 to 2. The partner card gets the reverse
            // code: slot 1 to 2 is 5, slot 2 to 1 is 8.
            switch (rand)
            {
                case 0:

                    int rand2 = Random.Range(1, 4);
                    // Cards are found by name, which is why the deal gives each one a distinct
                    // name.
                    GameObject.Find(firstobj.gameObject.name).GetComponent<Animator>().SetInteger("State", rand2);

                    if (rand2 == 1)
                    {
                        GameObject secondobj = (GameObject)cardList[1];
                        GameObject.Find(secondobj.gameObject.name).GetComponent<Animator>().SetInteger("State", 4);
                        // Each RemoveAt/Insert pair writes one card into the other's index. This
                        // swaps the two entries, so cardList keeps matching the screen slots: for
                        // example [A,B,C,D] becomes [B,A,C,D] when slots 0 and 1 trade.
                        cardList.RemoveAt(0); cardList.Insert(0, secondobj);
                        cardList.RemoveAt(1); cardList.Insert(1, firstobj);
                    }
                    else if (rand2 == 2)
                    {
                        GameObject secondobj = (GameObject)cardList[2];
                        GameObject.Find(secondobj.gameObject.name).GetComponent<Animator>().SetInteger("State", 7);
                        cardList.RemoveAt(0); cardList.Insert(0, secondobj);
                        cardList.RemoveAt(2); cardList.Insert(2, firstobj);
                    }
                    else if (rand2 == 3)
                    {
                        GameObject secondobj = (GameObject)cardList[3];
                        GameObject.Find(secondobj.gameObject.name).GetComponent<Animator>().SetInteger("State", 10);
                        cardList.RemoveAt(0); cardList.Insert(0, secondobj);
                        cardList.RemoveAt(3); cardList.Insert(3, firstobj);
                    }
                    break;


                case 1:

                    int rand3 = Random.Range(4, 7);
                    GameObject.Find(firstobj.gameObject.name).GetComponent<Animator>().SetInteger("State", rand3);

                    if (rand3 == 4)
                    {
                        GameObject secondobj = (GameObject)cardList[0];
                        GameObject.Find(secondobj.gameObject.name).GetComponent<Animator>().SetInteger("State", 1);
                        cardList.RemoveAt(1); cardList.Insert(1, secondobj);
                        cardList.RemoveAt(0); cardList.Insert(0, firstobj);
                    }
                    else if (rand3 == 5)
                    {
                        GameObject secondobj = (GameObject)cardList[2];
                        GameObject.Find(secondobj.gameObject.name).GetComponent<Animator>().SetInteger("State", 8);
                        cardList.RemoveAt(1); cardList.Insert(1, secondobj);
                        cardList.RemoveAt(2); cardList.Insert(2, firstobj);
                    }
                    else if (rand3 == 6)
                    {
                        GameObject secondobj = (GameObject)cardList[3];
                        GameObject.Find(secondobj.gameObject.name).GetComponent<Animator>().SetInteger("State", 11);
                        cardList.RemoveAt(1); cardList.Insert(1, secondobj);
                        cardList.RemoveAt(3); cardList.Insert(3, firstobj);
                    }
                    break;

                case 2:

                    int rand4 = Random.Range(7, 10);
                    GameObject.Find(firstobj.gameObject.name).GetComponent<Animator>().SetInteger("State", rand4);

                    if (rand4 == 7)
                    {
                        GameObject secondobj = (GameObject)cardList[0];
                        GameObject.Find(secondobj.gameObject.name).GetComponent<Animator>().SetInteger("State", 2);
                        cardList.RemoveAt(2); cardList.Insert(2, secondobj);
                        cardList.RemoveAt(0); cardList.Insert(0, firstobj);
                    }
                    else if (rand4 == 8)
                    {
                        GameObject secondobj = (GameObject)cardList[1];
                        GameObject.Find(secondobj.gameObject.name).GetComponent<Animator>().SetInteger("State", 5);
                        cardList.RemoveAt(2); cardList.Insert(2, secondobj);
                        cardList.RemoveAt(1); cardList.Insert(1, firstobj);
                    }
                    else if (rand4 == 9)
                    {
                        GameObject secondobj = (GameObject)cardList[3];
                        GameObject.Find(secondobj.gameObject.name).GetComponent<Animator>().SetInteger("State", 12);
                        cardList.RemoveAt(2); cardList.Insert(2, secondobj);
                        cardList.RemoveAt(3); cardList.Insert(3, firstobj);
                    }
                    break;

                case 3:

                    int rand5 = Random.Range(10, 13);
                    GameObject.Find(firstobj.gameObject.name).GetComponent<Animator>().SetInteger("State", rand5);

                    if (rand5 == 10)
                    {
                        GameObject secondobj = (GameObject)cardList[0];
                        GameObject.Find(secondobj.gameObject.name).GetComponent<Animator>().SetInteger("State", 3);
                        cardList.RemoveAt(3); cardList.Insert(3, secondobj);
                        cardList.RemoveAt(0); cardList.Insert(0, firstobj);
                    }

                    else if (rand5 == 11)
                    {
                        GameObject secondobj = (GameObject)cardList[1];
                        GameObject.Find(secondobj.gameObject.name).GetComponent<Animator>().SetInteger("State", 6);
                        cardList.RemoveAt(3); cardList.Insert(3, secondobj);
                        cardList.RemoveAt(1); cardList.Insert(1, firstobj);
                    }
                    else if (rand5 == 12)
                    {
                        GameObject secondobj = (GameObject)cardList[2];
                        GameObject.Find(secondobj.gameObject.name).GetComponent<Animator>().SetInteger("State", 9);
                        cardList.RemoveAt(3); cardList.Insert(3, secondobj);
                        cardList.RemoveAt(2); cardList.Insert(2, firstobj);
                    }
                    break;
            }

            for (int i = 0; i < 4; i++)
            {
                GameObject speedSet = (GameObject)cardList[i];
                speedSet.GetComponent<Animator>().speed = 1f + aniSpeed;
            }

            shuffleCount++;


            yield return new WaitForSeconds(.5f);

            // Checked after the wait, so the 16th swap still gets its 0.5 s before the loop ends;
            // timeScale returns to 1 so the answer window runs at normal speed.
            if (shuffleCount > 15f)
            {
                bShuffle = false;
                Time.timeScale = 1f;
            }
        }

        yield return new WaitForSeconds(0.3f);

        StartCoroutine("ChkGame");
        StopCoroutine("ShuffleStart");

    }

    /// <summary>
    /// Opens the answer window and gives each card a distinct swipe symbol, accepting ChkTime input
    /// for 4.3 s. It then reveals the cards, marks true and false, penalizes players whose
    /// character reports 0, and starts the next round.
    /// </summary>
    IEnumerator ChkGame()
    {
        yield return new WaitForSeconds(0.5f);

        bChkTime = true;

        for(int i=0;i<4;i++)
        {
            // Draws a random unused symbol for card i; the symbol on the card named T becomes
            // swipeChk, the value ChkTime compares against.
            int rand = Random.Range(0, randomList.Count);

            swipeObject[i].transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutElastic);
            swipeObject[i].sprite = swipeRender[randomList[rand]];

            if (cardObj[i].name == "T") { swipeChk = randomList[rand]; }

            randomList.RemoveAt(rand);
        }


        // Length of the answer window; bChkTime stays true until the cards have turned edge-on 0.3
        // s later.
        yield return new WaitForSeconds(4.3f);

        for (int i = 0; i < 4; i++)
        {
            cardObj[i].transform.DORotate(new Vector3(0, 90, 0), 0.3f, RotateMode.Fast).SetEase(Ease.Linear);
        }

        yield return new WaitForSeconds(0.3f);

        bChkTime = false;

        for (int i = 0; i < 4; i++)
        {
            cardObj[i].transform.DORotate(new Vector3(0, 0, 0), 0.3f, RotateMode.Fast).SetEase(Ease.Linear);
            cardImage[i].sprite = cardRender[1];
            cardText[i].enabled = true;

            swipeObject[i].transform.DOScale(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.OutElastic);

            // Cards named F1 to F3 get the false mark and the T card gets the true mark, each
            // popping in 0.3 s after the reveal starts.
            if (cardObj[i].gameObject.name.Substring(0, 1) == "F")
            {
                falseChk[i].transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.4f).SetEase(Ease.OutElastic).SetDelay(0.3f);
            }

            else
            {
                trueChk[i].transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.4f).SetEase(Ease.OutElastic).SetDelay(0.3f);
            }

            // A character still reporting 0 when the cards are revealed gets the penalty object
            // and a -5 ScoreHud call.
            if (playerObj[i].GetComponent<CommonCharacter_DradaVex>().GetChkNum() == 0)
            {
                penaltyObj[i].SetActive(true);
                StartCoroutine(ScoreHud(i, -5));
            }

            // This round's rank badges are hidden before the next Question.
            rankObj[i].SetActive(false);
        }

        yield return new WaitForSeconds(2f);

        // Loops back to Question for the next round, then stops itself by name.
        StartCoroutine("Question");
        StopCoroutine("ChkGame");
    }

    /// <summary>
    /// Handles one player's answer, where swipe is the chosen symbol index. It does nothing outside
    /// the answer window, for a player already showing a penalty, or for one whose character
    /// reports 1. A match calls WinTime and awards points by order; a mismatch calls ScoreHud with
    /// -5 and shows the penalty.
    /// </summary>
    public void ChkTime(int player, int swipe)
    {
        if (bChkTime == true && penaltyObj[player].activeSelf == false && playerObj[player].GetComponent<CommonCharacter_DradaVex>().GetChkNum() != 1)
        {
            if (swipeChk == swipe)
            {
                playerObj[player].GetComponent<CommonCharacter_DradaVex>().WinTime();

                // chkRank counts earlier correct answers this round: the first scores 5, the
                // second 3, the third 2 and the fourth 1, and the matching rank badge moves to
                // that player's position. Values above 3 match no case and award nothing.
                switch (chkRank)
                {
                    case 0:
                        StartCoroutine(ScoreHud(player, 5));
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
    /// Adds a positive score one point every 0.03 s so the label counts up; 5 points take about
    /// 0.15 s.
    /// </summary>
    IEnumerator ScoreHud(int player, int score)
    {
        if (score > 0)
        {
            for(int i = 0; i < score; i++)
            {
                playerScore[player]++;
                playerScoreText[player].text = playerScore[player].ToString();
                yield return new WaitForSeconds(.03f);
            }
        }
        else
        {
            yield return new WaitForSeconds(1f);
            for(int i=0;i<5;i++)
            {
                yield return new WaitForSeconds(.03f);
            }
        }
        StopCoroutine("ScoreHud");
    }

    /// <summary>
    /// Resets per-round state before a deal. Slots and swipe symbols go back to 0 to 3, and each
    /// character is reset through SetChkNum. The marks are hidden, the cards are moved below the
    /// screen to y -700, and their Animators are destroyed so ShuffleStart can add fresh ones.
    /// </summary>
    void Init()
    {
        randomList.Clear();
        numList.Clear();

        for (int i = 0; i < 4; i++)
        {
            randomList.Add(i);
            numList.Add(i);

            playerObj[i].GetComponent<CommonCharacter_DradaVex>().SetChkNum();

            falseChk[i].transform.localScale = new Vector3(0, 0, 0);
            trueChk[i].transform.localScale = new Vector3(0, 0, 0);
            cardObj[i].gameObject.transform.localPosition = new Vector3(0, -700, 0);

            Destroy(cardObj[i].GetComponent<Animator>());
        }
        bShuffle = true;
        playerWinNum = 4;
        chkRank = 0;
        aniSpeed = 0.8f;
        shuffleCount = 0;
        timeSpeed = 0;
    }

    /// <summary>
    /// UpArrow makes the same GameStart(0) call as SelectBtnMessage. In the editor a mouse click
    /// feeds each player the swipe equal to its own index, which drives ChkTime without any other
    /// input.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            csplobby.GameStart(0);
            System.GC.Collect();
        }

        else if(Application.isEditor && Input.GetMouseButtonDown(0))
        {
            ChkTime(0, 0);
            ChkTime(1, 1);
            ChkTime(2, 2);
            ChkTime(3, 3);
        }
    }
    /// <summary>
    /// Passes 0 to the lobby's GameStart and forces a garbage collection, like the UpArrow key in
    /// Update.
    /// </summary>
    public void SelectBtnMessage()
    {
        csplobby.GameStart(0);
        System.GC.Collect();
    }

    /// <summary>
    /// Same as SelectBtnMessage but passes 2 to GameStart.
    /// </summary>
    public void YesBtnMessage()
    {
        csplobby.GameStart(2);
        System.GC.Collect();
    }
}
