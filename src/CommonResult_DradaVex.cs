/*
 * Plays the end-of-minigame result screen and ranks the players. It fades in the background or
 * fades out the end canvas, depending on index. It then fades in the blur layers and copies four
 * player scores from the manager component that index selects. Rank-1 players are shown as one
 * centred winner or two side-by-side winners, with name plates filled from the lobby's player
 * names. Every other player is reparented here and lined up along the bottom in slot order with a
 * lose animation. The lobby host is sent "ResultStart" at the beginning and "Result" at the end,
 * after Ready and Select slide into place.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CommonResult_DradaVex : MonoBehaviour
{
	/// <summary>
	/// Found by object name in Awake. Start needs it for SendData and for player names, and Unity
	/// runs Awake before Start.
	/// </summary>
	LobbyHost_DradaVex csplobby;

	/// <summary>
	/// Picks the minigame this screen belongs to. Values 0 to 4 choose the score source in Start,
	/// and 2 also switches to the background-fade path.
	/// </summary>
	public int index;
	public Image resultText;
	public Image resultPanel;
    public GameObject gameManagerObj;
    public GameObject[] gameEndObj;
    public Text[] gameEndName;
    public GameObject[] winPlayerObj;
    /// <summary>
    /// Scores copied from the minigame manager, one per player slot 0 to 3.
    /// </summary>
    public int[] rankScore = new int[4];
    /// <summary>
    /// Per-slot place computed by RankChk, where 1 means nobody scored higher.
    /// </summary>
    int[] rank = new int[4];
    /// <summary>
    /// Number of rank-1 slots met so far in Start's placement loop; it decides between the
    /// single-winner and two-winner layouts.
    /// </summary>
    int count;
    /// <summary>
    /// Slot of the first rank-1 player, kept so the two-winner branch can move that player to the
    /// left.
    /// </summary>
    int saveCount;

    public Transform Halo;
    public GameObject endCanvas;
    public GameObject BakcGounrd;
    public Image background;

    public Image blur;
    public Image upper;
    public Transform Ready;
    public Transform Select;

    public AudioSource BS;
    public AudioClip adHamSung;

    /// <summary>
    /// For index 2 the background object and the scene's UICanvas are hidden. Otherwise endCanvas
    /// is shown so that Start can fade it out.
    /// </summary>
    void Awake()
    {
        csplobby = GameObject.Find("_CSPLobby").GetComponent<LobbyHost_DradaVex>();
        BS.GetComponent<AudioSource>().enabled = false;
        if (index == 2) 
        {
            BakcGounrd.SetActive(false);
            GameObject.Find("UICanvas").gameObject.SetActive(false);
        }
        else
            endCanvas.SetActive(true);
    }

	IEnumerator Start()
    {
        csplobby.SendData("ResultStart");
        yield return new WaitForSeconds(1.0f);
        GetComponent<AudioSource>().PlayOneShot(adHamSung);
        if (index == 2)
        {
            // Both 21-step fades wait 0.0005 s, which is less than a frame, so each step lasts
            // about one frame: roughly 21 frames from alpha 0 to 1.
            for (int i = 0; i <= 20; i++)
            {
                background.color = new Color(1, 1, 1, i / 20.0f);
                yield return new WaitForSeconds(0.0005f);
            }
        }
        else
        {
            // On this path the background is shown at once, and the end canvas image fades from
            // opaque to clear over it; step 10 gives alpha 0.5.
            background.color = new Color(1, 1, 1, 1);
            for (int i = 0; i <= 20; i++)
            {
                endCanvas.GetComponent<Image>().color = new Color(1, 1, 1, 1f - i / 20.0f);
                yield return new WaitForSeconds(0.0005f);
            }
        }

        yield return new WaitForSeconds(1.0f);
        blur.gameObject.SetActive(true);
        upper.gameObject.SetActive(true);
        // Blur and upper fade in together over 61 steps and reach alpha 1 at i = 60.
        for (int i = 0; i <= 60; i++)
		{
            blur.color = new Color(1, 1, 1, i / 60.0f);
            upper.color = new Color(1, 1, 1, i / 60.0f);
            yield return new WaitForSeconds(0.0005f);
        }
		
		// Sized to its sprite first, then stretched on X to scale 1 over 2 s from whatever X scale
		// the scene gives it.
		resultText.SetNativeSize();
		resultText.transform.DOScaleX(1.0f, 2.0f).SetEase(Ease.OutExpo);
        yield return new WaitForSeconds(1.0f);
        // Each case reads playerScore from a different manager type on gameManagerObj. Any index
        // outside 0 to 4 leaves rankScore with its initial values.
        switch (index)
        {
            case 0:
                for (int i = 0; i < 4; i++)
                {
                    rankScore[i] = gameManagerObj.GetComponent<First_BSManager_DradaVex>().playerScore[i];
                }
                break;
            case 1:
                for (int i = 0; i < 4; i++)
                {
                    rankScore[i] = gameManagerObj.GetComponent<Second_BSManager_DradaVex>().playerScore[i];
                }
                break;
            case 2:
                for (int i = 0; i < 4; i++)
                {
                    rankScore[i] = gameManagerObj.GetComponent<Third_BSManager_DradaVex>().playerScore[i];
                }
                break;
            case 3:
                for (int i = 0; i < 4; i++)
                {
                    rankScore[i] = gameManagerObj.GetComponent<Fourth_BSManager_DradaVex>().playerScore[i];
                }
                break;
            case 4:
                for (int i = 0; i < 4; i++)
                {
                    rankScore[i] = gameManagerObj.GetComponent<Fifth_BSManager_DradaVex>().playerScore[i];
                }
                break;
        }
        
        RankChk();
        // Counts non-winners in slot order and gives each one the next column on the bottom row.
        int rankNum = 1;
        for (int i=0; i < 4; i++)
        {
            if (rank[i] == 1)
            {
                // The first winner is drawn full size and centred, with a Y offset per colour, and
                // name plate 0 sits centred below. If no other slot ties for first, this layout
                // stays.
                if (count == 0)
                {
                    winPlayerObj[i].gameObject.SetActive(true);
                    winPlayerObj[i].transform.localScale = new Vector3(1, 1, 1);
                    switch (i)
                    {
                        case 0:
                            winPlayerObj[i].transform.localPosition = new Vector3(0, -78, 0);
                            winPlayerObj[i].GetComponent<Animator>().SetInteger("PINK", 0);
                            break;
                        case 1:
                            winPlayerObj[i].transform.localPosition = new Vector3(0, -85, 0);
                            winPlayerObj[i].GetComponent<Animator>().SetInteger("BLUE", 0);
                            break;
                        case 2:
                            winPlayerObj[i].transform.localPosition = new Vector3(0, -39, 0);
                            winPlayerObj[i].GetComponent<Animator>().SetInteger("GREEN", 0);
                            break;
                        case 3:
                            winPlayerObj[i].transform.localPosition = new Vector3(0, -37, 0);
                            winPlayerObj[i].GetComponent<Animator>().SetInteger("PURPLE", 0);
                            break;
                    }
                    gameEndObj[0].gameObject.SetActive(true);
                    gameEndObj[0].transform.localPosition = new Vector3(0, -245, 0);
                    gameEndObj[0].transform.localScale = new Vector3(1, 1, 1);
                    gameEndName[0].text = csplobby.iPlayerName[i];
                    saveCount = i;
                }
                else if (count == 1)
                {
                    // For a second winner, the earlier one (saveCount) is shrunk to 0.6 and moved
                    // left, and the new one goes right. Slots are visited in order, so saveCount
                    // is always lower than i here. That is why the first switch lists slots 0 to 2
                    // and the second lists 1 to 3.
                    winPlayerObj[i].gameObject.SetActive(true);
                    
                    winPlayerObj[saveCount].gameObject.SetActive(true);
                    winPlayerObj[saveCount].transform.localScale = new Vector3(0.6f, 0.6f, 1);

                    switch (saveCount)
                    {
                        case 0:
                            winPlayerObj[saveCount].transform.localPosition = new Vector3(-115, -124, 0);
                            winPlayerObj[saveCount].transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                            winPlayerObj[saveCount].GetComponent<Animator>().SetInteger("PINK", 0);
                            break;
                        case 1:
                            winPlayerObj[saveCount].transform.localPosition = new Vector3(-111, -133.5f, 0);
                            winPlayerObj[saveCount].transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                            winPlayerObj[saveCount].GetComponent<Animator>().SetInteger("BLUE", 0);
                            break;
                        case 2:
                            winPlayerObj[saveCount].transform.localPosition = new Vector3(-110, -105, 0);
                            winPlayerObj[saveCount].transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                            winPlayerObj[saveCount].GetComponent<Animator>().SetInteger("GREEN", 0);
                            break;
                    }
                    switch (i)
                    {
                        case 1:
                            winPlayerObj[i].transform.localPosition = new Vector3(115, -133, 0);
                            winPlayerObj[i].transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                            winPlayerObj[i].GetComponent<Animator>().SetInteger("BLUE", 0);
                            break;
                        case 2:
                            winPlayerObj[i].transform.localPosition = new Vector3(120, -105, 0);
                            winPlayerObj[i].transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                            winPlayerObj[i].GetComponent<Animator>().SetInteger("GREEN", 0);
                            break;
                        case 3:
                            winPlayerObj[i].transform.localPosition = new Vector3(116, -123, 0);
                            winPlayerObj[i].transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                            winPlayerObj[i].GetComponent<Animator>().SetInteger("PURPLE", 0);
                            break;
                    }
                    // Both name plates shrink to 0.7 and split to x = -115 and x = 115 under their
                    // players.
                    gameEndObj[0].gameObject.SetActive(true);
                    gameEndObj[0].transform.localPosition = new Vector3(-115, -226, 0);
                    gameEndObj[0].transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    gameEndName[0].text = csplobby.iPlayerName[saveCount];
                    gameEndObj[1].gameObject.SetActive(true);
                    gameEndObj[1].transform.localPosition = new Vector3(115, -226, 0);
                    gameEndObj[1].transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    gameEndName[1].text = csplobby.iPlayerName[i];
                }
                // Increases for every rank-1 slot. A third or fourth tied winner matches neither
                // branch above.
                count++;
            }
            else
            {
                // Losers are placed by rankNum, not by their actual rank: x = -800 + rankNum *
                // 150. With scores {5, 9, 9, 2}, slots 0 and 3 land at x = -650 and x = -500,
                // while slots 1 and 2 take the two-winner layout.
                winPlayerObj[i].gameObject.SetActive(true);
                winPlayerObj[i].transform.SetParent(this.transform);
                winPlayerObj[i].transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                switch (i)
                {
                    case 0:
                        winPlayerObj[i].GetComponent<Animator>().Play("PinkLose");
                        winPlayerObj[i].transform.localPosition = new Vector2(-800 + rankNum * 150, -470);
                        break;
                    case 1:
                        winPlayerObj[i].GetComponent<Animator>().Play("BlueLose");
                        winPlayerObj[i].transform.localPosition = new Vector2(-800 + rankNum * 150, -470);
                        break;
                    case 2:
                        winPlayerObj[i].GetComponent<Animator>().Play("GreenLose");
                        winPlayerObj[i].transform.localPosition = new Vector2(-800 + rankNum * 150, -431);
                        break;
                    case 3:
                        winPlayerObj[i].GetComponent<Animator>().Play("PurpleLose");
                        winPlayerObj[i].transform.localPosition = new Vector2(-800 + rankNum * 150, -441);
                        break;
                }
                rankNum++;
            }
        }
        // The panel slides to Y = 110. Only after it arrives does the halo appear and spin a full
        // turn every 10 s, looping without end.
        resultPanel.transform.DOLocalMoveY(110, 0.7f).SetEase(Ease.OutExpo).OnComplete(()=>
        {
            Halo.gameObject.SetActive(true);
            Halo.DOLocalRotate(new Vector3(0, 0, 360), 10, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1,LoopType.Restart);
        });
        yield return new WaitForSeconds(3.0f);
        // Ready and Select slide in 3 s after the panel starts moving. The end canvas is turned
        // off here except for index 2, which never showed it.
        Ready.DOLocalMoveY(410, 1.0f).SetEase(Ease.OutExpo);
        Select.DOLocalMoveY(-410, 1.0f).SetEase(Ease.OutExpo);
        if (index != 2)
        {
            endCanvas.SetActive(false);
        }
        yield return new WaitForSeconds(1.0f);
        // Sent one second after Ready and Select start moving, as the last step of the sequence.
        csplobby.SendData("Result");
    }

    /// <summary>
    /// Competition ranking. Each slot starts at 1 and gains one for every slot with a strictly
    /// higher score, so tied scores share a place and a slot never counts itself. Scores {5, 9, 9,
    /// 2} give ranks {3, 1, 1, 4}.
    /// </summary>
    void RankChk()
    {
        for (int i = 0; i < 4; i++)
        {
            rank[i] = 1;
            for (int j = 0; j < 4; j++)
            {
                if (rankScore[i] < rankScore[j])
                {
                    rank[i] += 1;
                }
            }
        }
    }
}
