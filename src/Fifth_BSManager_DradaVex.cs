/*
 * Drives a four-player minigame that is played over successive rounds. For each round, one row of
 * arrayRound gives a count per player, and PlayerWiner hands those counts to the four cat objects.
 * MakeBall then spawns waves of fish at four lanes under a rising time scale, while Update watches
 * colCount and switches to NextRound once Fifth_Round waves have spawned. NextRound opens a
 * two-second answer window. During it, ChkTime ranks players by the order of their correct picks
 * among four shuffled swipe images; afterwards NextRound reveals the counts, marks players who did
 * not answer and loads the next row. Init must run before each NextRound, because NextRound draws
 * its four sprites from randomList and Init is what refills it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;
using Random = UnityEngine.Random;

public class Fifth_BSManager_DradaVex : MonoBehaviour {
    /// <summary>
    /// Found by name in Awake, so a "_CSPLobby" object with this component must exist in the scene
    /// or Awake throws; it supplies the player names and receives the GameStart calls.
    /// </summary>
    private LobbyHost_DradaVex csplobby;
    /// <summary>
    /// Assigned only in Start here, so code that reads it before this object's Start sees the
    /// field's earlier value (null at first).
    /// </summary>
    public static Fifth_BSManager_DradaVex Instance;
    /// <summary>
    /// Each entry must carry a CommonCharacter_DradaVex. Its GetChkNum value gates answers in
    /// ChkTime and picks out players who did not answer in NextRound.
    /// </summary>
    public GameObject[] playerObj;  
    public Text[] playerName;
    public Text[] playerScoreText;
    private int sceneNum;
    public GameObject setEnd;

    /// <summary>
    /// Round data. Row randomSetting holds the four per-player counts in variable[0..3]. Rows are
    /// used in bands of four per round, so indices 0 through 39 are read.
    /// </summary>
    public arrayCount[] arrayRound;
    public GameObject fishObj;
    public GameObject[] penaltyObj;
    public Text[] gameRoundText;
    /// <summary>
    /// Rounds finished so far, incremented in NextRound. It chooses the next band of arrayRound
    /// rows, and at 10 it makes MakeBall show setEnd.
    /// </summary>
    public int gameEndCount;
    /// <summary>
    /// Fish waves in the current round; it is also the length of each cat's arraySetting and drives
    /// the time scale in MakeBall.
    /// </summary>
    public int Fifth_Round;
    public int randomSetting;
    /// <summary>
    /// Waves started in the current round, incremented by MakeBall and reset to 0 by Update when
    /// the round hands off to NextRound.
    /// </summary>
    public int colCount;
    /// <summary>
    /// True only during NextRound's two-second answer window; ChkTime ignores all input outside it.
    /// </summary>
    private bool bChkTime;
    /// <summary>
    /// Only raised by ScoreHud, one point at a time.
    /// </summary>
    public int[] playerScore = new int[4];
    /// <summary>
    /// Holds the sprite indices 0–3 not yet placed in this answer window; Init refills it and
    /// NextRound removes one index per swipe image.
    /// </summary>
    private List<int> randomList = new List<int>();
    /// <summary>
    /// Position (0–3) of the swipe image whose sprite is the correct answer. It equals
    /// randomSetting%4, which is the row's offset inside its band of four.
    /// </summary>
    private int resultChk;
    /// <summary>
    /// 4 means nobody has answered correctly yet; the first correct player's index replaces it.
    /// </summary>
    private int playerWinNum;
    public bool bTutorial;

    public Image[] swipeObject;
    public Sprite[] swipeRender;
    /// <summary>
    /// Sprite index shown at position resultChk; a ChkTime call scores only when its swipe argument
    /// matches it.
    /// </summary>
    private int swipeChk;
    public GameObject[] rankObj;
    /// <summary>
    /// Number of correct answers so far in this window; it picks both the points and the rank
    /// badge.
    /// </summary>
    private int chkRank;

    void Awake(){
        csplobby = GameObject.Find("_CSPLobby").GetComponent<LobbyHost_DradaVex>();  
    }
    // Use this for initialization
    void Start () {
        Instance = this;
        
    	// Copies the four lobby names; playerName and the lobby's iPlayerName both need at least
    	// four entries.
    	for(int i=0; i<4; i++){
            playerName[i].text = csplobby.iPlayerName[i];
        }
        sceneNum = Application.loadedLevel;
        Fifth_Round = 5;
        // The first round draws from rows 0–3. For example, randomSetting 2 gives resultChk 2, so
        // the image at position 2 carries the answer.
        randomSetting = Random.Range(0, 4);
        resultChk = randomSetting%4;
        PlayerWiner(arrayRound[randomSetting].variable[0],arrayRound[randomSetting].variable[1],arrayRound[randomSetting].variable[2],arrayRound[randomSetting].variable[3], Fifth_Round);
    }

    /// <summary>
    /// Runs one round of fish waves until Update stops it. It first resets round state through Init
    /// and shows the RoundBg banner for about 1.5 s, then loops without end.
    /// </summary>
    IEnumerator MakeBall(){
        GetComponent<AudioSource>().volume = 1.0f;
        // After the tenth finished round, waits 5 s and then drops the setEnd panel in with a
        // bounce.
        if (gameEndCount == 10) {
            yield return new WaitForSeconds(5.0f);
            StopCoroutine("MakeBall");
            setEnd.SetActive(true);
            setEnd.transform.DOLocalMoveY(0.0f, 0.3f).SetEase(Ease.OutBounce);
        }
        yield return new WaitForSeconds(0.2f);
        // Init has to come before NextRound, because NextRound takes four entries out of
        // randomList.
        Init();
        GameObject.Find("RoundBg").transform.DOScaleY(1.0f, 0.3f).SetEase(Ease.OutExpo);
        GameObject.Find("RoundBg").transform.GetComponent<Image>().DOFade(1.0f, 0.3f);
        CommonRound_DradaVex.GetInstance().Rounding();
        yield return new WaitForSeconds(1.5f);
        GameObject.Find("RoundBg").transform.DOScaleY(0.0f, 0.3f).SetEase(Ease.OutExpo);
        GameObject.Find("RoundBg").transform.GetComponent<Image>().DOFade(0.0f, 0.1f);
        while(true){
            // Later rounds play faster: Fifth_Round 5 gives 1 + (1/12)*1.1 ≈ 1.09, and 11 gives 1
            // + (7/12)*1.1 ≈ 1.64. This also shortens the real time of every scaled wait.
            Time.timeScale = 1.0f+((Fifth_Round-4)/12.0f)*1.1f;
            // Counted before the wait, so Update sees Fifth_Round+1 during that wave's wait and
            // stops the coroutine before it spawns. Fifth_Round 5 therefore yields exactly five
            // waves.
            colCount ++;
            yield return new WaitForSeconds(1.2f);
            // Each wave spawns one fish per lane, at x -510, -110, 270 and 645. The names "0" to
            // "3" matter: the cats react only to colliders with these names, and
            // Fifth_Fish_DradaVex picks its effects by name.
            for(int i=0; i<4; i++){
                switch(i) {
                    case 0: {
                        GameObject instancefishObj = Instantiate(fishObj, new Vector3(0,0,0), Quaternion.identity);
                        instancefishObj.SetActive(true);
                        instancefishObj.transform.SetParent(GameObject.Find("Fish").transform);
                        instancefishObj.transform.localPosition = new Vector3(-510, -130, 0);
                        instancefishObj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                        instancefishObj.GetComponent<Animator>().SetInteger("STATE", i);
                        instancefishObj.gameObject.name = 0.ToString ();
                        break;
                    }

                    case 1: {
                        GameObject instancefishObj = Instantiate(fishObj, new Vector3(0,0,0), Quaternion.identity);
                        instancefishObj.SetActive(true);
                        instancefishObj.transform.SetParent(GameObject.Find("Fish").transform);
                        instancefishObj.transform.localPosition = new Vector3(-110, -130, 0);
                        instancefishObj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                        instancefishObj.GetComponent<Animator>().SetInteger("STATE", i);
                        instancefishObj.gameObject.name = 1.ToString ();
                        break;
                    }

                    case 2: {
                        GameObject instancefishObj = Instantiate(fishObj, new Vector3(0,0,0), Quaternion.identity);
                        instancefishObj.SetActive(true);
                        instancefishObj.transform.SetParent(GameObject.Find("Fish").transform);
                        instancefishObj.transform.localPosition = new Vector3(270, -130, 0);
                        instancefishObj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                        instancefishObj.GetComponent<Animator>().SetInteger("STATE", i);
                        instancefishObj.gameObject.name = 2.ToString ();
                        break;
                    }

                    case 3: {
                        GameObject instancefishObj = Instantiate(fishObj, new Vector3(0,0,0), Quaternion.identity);
                        instancefishObj.SetActive(true);
                        instancefishObj.transform.SetParent(GameObject.Find("Fish").transform);
                        instancefishObj.transform.localPosition = new Vector3(645, -130, 0);
                        instancefishObj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                        instancefishObj.GetComponent<Animator>().SetInteger("STATE", i);
                        instancefishObj.gameObject.name = 3.ToString ();
                        break;
                    }
                }     
            }
        }
    }

    /// <summary>
    /// Ends a round. It opens the answer window, shows the counts, marks players who did not
    /// answer, clears the HUD, loads the next row and restarts MakeBall.
    /// </summary>
    IEnumerator NextRound(){
        yield return new WaitForSeconds(1.0f);
        CommonRound_DradaVex.GetInstance().ExitRounding();
        gameEndCount ++;
        // Restores normal speed, so the scaled waits below last their stated seconds.
        Time.timeScale = 1.0f;
        yield return new WaitForSeconds(1.0f);
        // Players can answer through ChkTime only between this line and the 2-second wait below.
        bChkTime = true;
        for(int i=0; i<4; i++){
            // Draws without replacement from the four sprite indices, which makes the four images
            // a random permutation. For example, with randomList [0,1,2,3], drawing position 2
            // shows sprite 2 and leaves [0,1,3].
            int random = Random.Range(0, randomList.Count);
            swipeObject[i].gameObject.SetActive(true);
            swipeObject[i].sprite = swipeRender[randomList[random]];
            swipeObject[i].transform.DOScale(new Vector3(1.0f,1.0f,1.0f), 0.2f).SetEase(Ease.OutElastic);
            if(i == resultChk){
                swipeChk = randomList[random];
            }
            randomList.RemoveAt(random);
        }
        yield return new WaitForSeconds(2.0f);
        bChkTime = false;

        // Reveals each player's count for the round that just ended, from the row that was in use.
        for(int i=0; i<4; i++){
            gameRoundText[i].text = arrayRound[randomSetting].variable[i].ToString();
        }

        for(int i=0; i<4; i++){
            swipeObject[i].transform.localScale = new Vector3(0,0,0);
        }
        yield return new WaitForSeconds(0.5f);
        for(int i=0; i<4; i++){
            // A ChkNum of 0 means the player never answered in the window. Such players get the
            // penalty mark and a -5 ScoreHud call, which changes no score.
            if(playerObj[i].GetComponent<CommonCharacter_DradaVex>().GetChkNum() == 0){
                penaltyObj[i].SetActive(true);
                StartCoroutine(ScoreHud(i, -5));
            }
        }
        yield return new WaitForSeconds(1.5f);
        for(int i=0; i<4; i++){
            rankObj[i].SetActive(false);
        }
        yield return new WaitForSeconds(1.0f);
        for(int i=0; i<4; i++){
            gameRoundText[i].text = string.Empty;
        }
        yield return new WaitForSeconds(1f);
        // Round n draws from rows 4n to 4n+3. For example, gameEndCount 3 picks a row from 12–15
        // with 7 waves. A gameEndCount outside 1–9 leaves the previous row and wave count in
        // place.
        switch(gameEndCount){
            case 1: {
                Fifth_Round = 5;
                randomSetting = Random.Range(4, 8);
                PlayerWiner(arrayRound[randomSetting].variable[0],arrayRound[randomSetting].variable[1],arrayRound[randomSetting].variable[2],arrayRound[randomSetting].variable[3], Fifth_Round);
                 resultChk = randomSetting%4; 
                break;
            }
            case 2: {
                Fifth_Round = 6;
                randomSetting = Random.Range(8, 12);
                PlayerWiner(arrayRound[randomSetting].variable[0],arrayRound[randomSetting].variable[1],arrayRound[randomSetting].variable[2],arrayRound[randomSetting].variable[3], Fifth_Round);
                 resultChk = randomSetting%4;
                break;
            }
            case 3: {
                Fifth_Round = 7;
                randomSetting = Random.Range(12, 16);
                PlayerWiner(arrayRound[randomSetting].variable[0],arrayRound[randomSetting].variable[1],arrayRound[randomSetting].variable[2],arrayRound[randomSetting].variable[3], Fifth_Round);
                 resultChk = randomSetting%4; 
                break;
            }
            case 4: {
                Fifth_Round = 8;
                randomSetting = Random.Range(16, 20);
                PlayerWiner(arrayRound[randomSetting].variable[0],arrayRound[randomSetting].variable[1],arrayRound[randomSetting].variable[2],arrayRound[randomSetting].variable[3], Fifth_Round);
                 resultChk = randomSetting%4; 
                break;
            }
            case 5: {
                Fifth_Round = 9;
                randomSetting = Random.Range(20, 24);
                PlayerWiner(arrayRound[randomSetting].variable[0],arrayRound[randomSetting].variable[1],arrayRound[randomSetting].variable[2],arrayRound[randomSetting].variable[3], Fifth_Round);
                 resultChk = randomSetting%4;
                break;
            }
            case 6: {
                Fifth_Round = 9;
                randomSetting = Random.Range(24, 28);
                PlayerWiner(arrayRound[randomSetting].variable[0],arrayRound[randomSetting].variable[1],arrayRound[randomSetting].variable[2],arrayRound[randomSetting].variable[3], Fifth_Round);
                 resultChk = randomSetting%4; 
                break;
            }
            case 7: {
                Fifth_Round = 10;
                randomSetting = Random.Range(28, 32);
                PlayerWiner(arrayRound[randomSetting].variable[0],arrayRound[randomSetting].variable[1],arrayRound[randomSetting].variable[2],arrayRound[randomSetting].variable[3], Fifth_Round);
                 resultChk = randomSetting%4; 
                break;
            }
            case 8: {
                Fifth_Round = 10;
                randomSetting = Random.Range(32, 36);
                PlayerWiner(arrayRound[randomSetting].variable[0],arrayRound[randomSetting].variable[1],arrayRound[randomSetting].variable[2],arrayRound[randomSetting].variable[3], Fifth_Round);
                 resultChk = randomSetting%4; 
                break;
            }
            case 9: {
                Fifth_Round = 11;
                randomSetting = Random.Range(36, 40);
                PlayerWiner(arrayRound[randomSetting].variable[0],arrayRound[randomSetting].variable[1],arrayRound[randomSetting].variable[2],arrayRound[randomSetting].variable[3], Fifth_Round);
                 resultChk = randomSetting%4;
                break;
            }
        }
        // The values assigned here run from 5 to 11, all below 15.
        if(Fifth_Round < 15){  
            StartCoroutine("MakeBall");
            StopCoroutine("NextRound");
        }else{
            yield return new WaitForSeconds(0.5f);
            StopCoroutine("NextRound");
        }
    }
    
    /// <summary>
    /// Sends each count, together with the wave total, to the cat objects found by the names "Cat0"
    /// to "Cat3". Each cat turns its count into a shuffled pattern of attack waves.
    /// </summary>
    private void PlayerWiner(int countP0, int countP1, int countP2, int countP3, int Round){
        
        for(int i=0; i<4; i++){
            switch(i){
                case 0: {
                    GameObject.Find("Cat0").GetComponent<Fifth_BS_Player_DradaVex>().SettingPlayer(countP0, Round);
                    break;
                }
                case 1: {
                    GameObject.Find("Cat1").GetComponent<Fifth_BS_Player_DradaVex>().SettingPlayer(countP1, Round);
                    break;
                }
                case 2: {
                    GameObject.Find("Cat2").GetComponent<Fifth_BS_Player_DradaVex>().SettingPlayer(countP2, Round);
                    break;
                }
                case 3: {
                    GameObject.Find("Cat3").GetComponent<Fifth_BS_Player_DradaVex>().SettingPlayer(countP3, Round);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Handles one player's pick of a swipe image. It is ignored outside the window, after a wrong
    /// pick (the penalty mark is active), and when ChkNum already reads 1.
    /// </summary>
    public void ChkTime(int player, int swipe){
        if(!bChkTime) return;
        if(penaltyObj[player].activeSelf == true) return;
        if(playerObj[player].GetComponent<CommonCharacter_DradaVex>().GetChkNum() == 1) return;
        if(swipeChk == swipe){
            playerObj[player].GetComponent<CommonCharacter_DradaVex>().WinTime();
            // Earlier correct answers earn more: the first earns 5 points, then 3, 2 and 1. Each
            // rank badge is moved onto that player's character.
            switch(chkRank){
                case 0:{
                    StartCoroutine(ScoreHud(player,5));
                    playerWinNum = player;
                    rankObj[0].SetActive(true);
                    rankObj[0].transform.localPosition = playerObj[player].transform.localPosition;
                    break;
                }
                case 1:{
                    StartCoroutine(ScoreHud(player,3));
                    rankObj[1].SetActive(true);
                    rankObj[1].transform.localPosition = playerObj[player].transform.localPosition;
                    break;
                }
                case 2:{
                    StartCoroutine(ScoreHud(player,2));
                    rankObj[2].SetActive(true);
                    rankObj[2].transform.localPosition = playerObj[player].transform.localPosition;
                    break;
                }
                case 3:{
                    StartCoroutine(ScoreHud(player,1));
                    rankObj[3].SetActive(true);
                    rankObj[3].transform.localPosition = playerObj[player].transform.localPosition;
                    break;
                }
            }
            // Values above 3 match no case, so a fifth correct call in one window awards nothing.
            chkRank ++;
        }else{
            // A wrong pick shows the penalty mark, which blocks any further attempt from this
            // player until Init hides it.
            StartCoroutine(ScoreHud(player, -5));
            penaltyObj[player].SetActive(true);
        }
    }

    /// <summary>
    /// Counts the score up by one point every 0.03 s, so +5 takes about 0.15 s. A score of zero or
    /// less leaves playerScore unchanged and only waits about 1.15 s.
    /// </summary>
    IEnumerator ScoreHud(int player, int score){
        if(score > 0){
            for(int i=0; i<score; i++){
                playerScore[player] ++ ;
                playerScoreText[player].text = playerScore[player].ToString();
                yield return new WaitForSeconds(0.03f);
            }
        }else{
            yield return new WaitForSeconds(1.0f);
            for(int i=0; i<5; i++){
                yield return new WaitForSeconds(0.03f);
            }
        }
        StopCoroutine("ScoreHud");
    }

    /// <summary>
    /// Resets per-round state: it clears each character's check state, refills randomList with 0–3,
    /// hides the penalty marks and swipe images, and clears the winner and rank.
    /// </summary>
    void Init(){
        randomList.Clear();
        for(int i=0; i<4; i++){
            playerObj[i].GetComponent<CommonCharacter_DradaVex>().SetChkNum();
            randomList.Add(i);
            penaltyObj[i].SetActive(false);
            swipeObject[i].gameObject.SetActive(false);
        }
        playerWinNum = 4;
        chkRank = 0;
    }
    void Update () {
    	// The up-arrow key calls the lobby's GameStart(0) directly, then forces a garbage
    	// collection.
    	if(Input.GetKeyDown(KeyCode.UpArrow)){
            csplobby.GameStart(0);
            System.GC.Collect();
        }
        else if(Application.isEditor && Input.GetMouseButtonDown(0))
        {
            ChkTime(0,0);
            ChkTime(1,1);
            ChkTime(2,2);
            ChkTime(3,3);
        }
        // Ends the round once MakeBall has counted one more than Fifth_Round waves. Resetting
        // colCount here stops the check from firing again on the next frame.
        if(colCount == Fifth_Round+1){
            StopCoroutine("MakeBall");  
            StartCoroutine("NextRound");
            colCount = 0;
        }
    }

    /// <summary>
    /// Passes 0 to the lobby's GameStart, the same call the up-arrow key makes.
    /// </summary>
    public void SelectBtnMessage(){ 
        csplobby.GameStart(0);
        System.GC.Collect();
    }

    /// <summary>
    /// Passes 5 to the lobby's GameStart, then forces a garbage collection.
    /// </summary>
    public void YesBtnMessage(){ 
        csplobby.GameStart(5);
        System.GC.Collect();
    }

    public static Fifth_BSManager_DradaVex GetInstance()
    {
        return Instance; 
    }
}
