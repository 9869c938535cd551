/*
 * Runs the tutorial intro. After a black cover lifts, the how-to title fades and the game preview,
 * character and text area slide in, and then a finger hint starts. FingerFirstSwipe and
 * FingerSecondSwipe call each other from tween callbacks, so the hint loops until the object goes
 * away. StartGame is started by name from elsewhere. It tells the lobby, slides the tutorial
 * pieces off, shows "Ready", and then GameSet starts the minigame coroutine that index selects.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CommonTutorialManager_DradaVex : MonoBehaviour
{
	LobbyHost_DradaVex csplobby;

	public Transform HowToPlayObj = default;
	public Image BlurBG = default;
	public Transform FingerObj = default;
	public GameObject blackImage;
	public GameObject CharacterObj;
	public Sprite CharacterSprite;
	public Transform ObjGame = default;
    public Transform TextArea;

	public GameObject tutoString;

    public int index;

    void Awake()
    {
		csplobby = GameObject.Find("_CSPLobby").GetComponent<LobbyHost_DradaVex>();
        ObjGame.GetComponent<Image>().SetNativeSize();
    }

	IEnumerator Start()
	{
        yield return new WaitForSeconds(1.0f);
        blackImage.SetActive(false);
        yield return new WaitForSeconds(2.0f);
        HowToPlayObj.GetComponent<Text>().DOFade(0, 1.0f);
        yield return new WaitForSeconds(1.0f);
        ObjGame.DOLocalMoveX(353, 1.0f).SetEase(Ease.OutExpo);
        CharacterObj.transform.DOLocalMoveX(-544, 1.0f).SetEase(Ease.OutExpo);
        TextArea.DOLocalMoveY(-445, 1.0f).SetEase(Ease.OutExpo);
        yield return new WaitForSeconds(1.5f);
		FingerFirstSwipe();
        tutoString.SetActive(true);
    }

    void FingerFirstSwipe() 
    {
		// For index 0 and 2 the finger simply slides between x = 25 and x = 193. Otherwise it
		// jumps to (25, -235), fades in, swipes to x = 173 and back (Yoyo, two loops), fades out
		// and then hands over to the second swipe.
		if (index == 0 || index ==2 )
			FingerObj.DOLocalMoveX(193, 1.0f).OnComplete(FingerSecondSwipe).SetDelay(0.5f);

		else
		{
			FingerObj.transform.localPosition = new Vector3(25, -235, 0);
			FingerObj.GetComponent<Image>().DOFade(1, 0.002f).SetDelay(0.2f);

			Sequence sequence = DOTween.Sequence();
			sequence.Append(FingerObj.DOLocalMoveX(173, 1.0f).SetDelay(0.7f).SetLoops(2, LoopType.Yoyo));
			sequence.Append(FingerObj.GetComponent<Image>().DOFade(0, 0.5f).SetDelay(0.2f).OnComplete(FingerSecondSwipe));
		}

		
    }
	/// <summary>
	/// Mirrors the first swipe. On the non-0/2 path this is a vertical swipe from (82, -286) up to
	/// y = -95 and back.
	/// </summary>
	void FingerSecondSwipe() 
	{
		if(index == 0 || index == 2)
			FingerObj.DOLocalMoveX(25, 1.0f).OnComplete(FingerFirstSwipe).SetDelay(0.5f);
        else
		{
			FingerObj.transform.localPosition = new Vector3(82, -286, 0);
			FingerObj.GetComponent<Image>().DOFade(1, 0.002f).SetDelay(0.2f);

			Sequence sequence = DOTween.Sequence();
			sequence.Append(FingerObj.DOLocalMoveY(-95, 1.0f).SetDelay(0.7f).SetLoops(2, LoopType.Yoyo));
			sequence.Append(FingerObj.GetComponent<Image>().DOFade(0, 0.5f).SetDelay(0.2f).OnComplete(FingerFirstSwipe));
		}
	}

	public IEnumerator StartGame() 
	{
		csplobby.SendData("SkipSuccess");
        CharacterObj.GetComponent<Image>().sprite = CharacterSprite;
		yield return new WaitForSeconds(1.0f);
        CharacterObj.transform.DOLocalMoveX(-1744, 1.0f).SetEase(Ease.OutExpo);
        ObjGame.DOLocalMoveX(1553, 1.0f).SetEase(Ease.OutExpo);
        TextArea.DOLocalMoveY(-700, 1.0f).SetEase(Ease.OutExpo);

        // The title object is reused as a "Ready" banner: it is reset to zero scale, full alpha
        // and a large font, then grown to scale 1.
        HowToPlayObj.transform.localScale = new Vector3(0, 0, 0);
        HowToPlayObj.GetComponent<Text>().color = new Color(1, 1, 1, 1);
        HowToPlayObj.GetComponent<Text>().fontSize = 300;
        HowToPlayObj.transform.DOScale(new Vector3(1, 1, 1), 1.0f).SetEase(Ease.OutExpo);
        HowToPlayObj.GetComponent<Text>().text = "Ready";
        yield return new WaitForSeconds(1.0f);
        // For any index but 2, the PlayerManager object slides to Y = 0 and the game starts only
        // when the 2 s blur fade completes. Index 2 starts the game at once while the blur fades
        // over 1 s.
        if (index != 2)
        {
            GameObject.Find("PlayerManager").transform.DOLocalMoveY(0, 1.0f).SetEase(Ease.OutExpo).SetDelay(1.0f);
        }
        HowToPlayObj.GetComponent<Text>().DOFade(0, 0.5f);
        if (index != 2)
        {
            BlurBG.DOFade(0, 2.0f).OnComplete(GameSet);
        }
        else 
        {

            GameSet();
            BlurBG.DOFade(0, 1.0f);
        }
	}

	/// <summary>
	/// Each coroutine is started by its string name on the matching manager component of the object
	/// named "BS", so that method name must exist on that type.
	/// </summary>
	void GameSet() 
	{
        HowToPlayObj.GetComponent<Text>().enabled = false;
        switch (index) 
        {
            case 0:
                GameObject.Find("BS").GetComponent<First_BSManager_DradaVex>().StartCoroutine("Question");
                break;
            case 1:
                GameObject.Find("BS").GetComponent<Second_BSManager_DradaVex>().StartCoroutine("Question");
                break;
            case 2:
                GameObject.Find("BS").GetComponent<Third_BSManager_DradaVex>().StartCoroutine("Question");
                break;
            case 3:
                GameObject.Find("BS").GetComponent<Fourth_BSManager_DradaVex>().StartCoroutine("Make");
                break;
            case 4:
                GameObject.Find("BS").GetComponent<Fifth_BSManager_DradaVex>().StartCoroutine("MakeBall");
                break;
        }
        // After this, index 10 matches no GameSet case, and the finger loop takes its non-0/2
        // branch from then on.
        index = 10;
    }
}
