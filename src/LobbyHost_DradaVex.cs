/*
 * Keeps one persistent host object that opens the room, tracks up to four player seats and names,
 * and turns each phone message into a call on the current scene's manager. Awake makes it a named
 * singleton that survives scene loads and fills four empty name slots. Start picks the room number
 * and seat limit, subscribes to the hostController events and connects, and Update then calls
 * hostController.Run every frame. UserConnectState and iPlayerName are indexed by seat 0–3 and are
 * rewritten on every join, leave and removal. Scene changes go through GameStart, which first
 * tells the phones which screen to show and then loads the matching host scene.
 */
using UnityEngine;
using UnityEngine.UI;

using UXLib;
using UXLib.User;

using DG.Tweening;
using System.Collections;

using System.Collections.Generic;

public class LobbyHost_DradaVex : MonoBehaviour {

    private UXHostController hostController;
    private UXAndroidManager androidManager;


    /// <summary>
    /// Seat-indexed names. Awake sizes the list to four empty strings so OnReceived can write any
    /// seat 0–3 by index, and removePlayerName pads it back to four after dropping an entry.
    /// </summary>
    public List<string> iPlayerName;

    /// <summary>
    /// Starts at -1, so the first real count always differs from it and gets broadcast.
    /// </summary>
    int _iPlayerCount = -1;
    public int iPlayerCount{
        get{ return _iPlayerCount; }
        set{
            // Phones get "UserCount,N" only when the count changes, so the same value assigned
            // again by several callbacks sends nothing.
            if( _iPlayerCount != value )
            {
                _iPlayerCount = value;
                hostController.SendData("UserCount," + _iPlayerCount);
            }
        }
    }
    /// <summary>
    /// Per seat, -1 marks an empty seat and any other value is that seat's own index, so two
    /// players read as {0,1,-1,-1}.
    /// </summary>
    public int[] UserConnectState = new int[4] { -1,-1,-1,-1};
    public List<int> LeaveUserList = new List<int>();

    /// <summary>
    /// Set by OnGetRemovedIndex and read by OnUserRemoved. While it is -1, removePlayerName keeps
    /// every name.
    /// </summary>
    private int removedIdx = -1;
    public int SCENENUMBER;

    public string RoomNumberStr;
    AsyncOperation async;

    int ACKINDEX;

    public bool bFreeVersionChk;
    public static string GAME_PACKAGE_NAME = "com.velvizo.dradavex";

    public string str_ApkVersion;

    public GameObject obj_Pause;
    public GameObject freeLabel;

    private HostGameManager_DradaVex HG;

    void Start()
    {
        hostController = UXHostController.Instance;

        int code = -1;
        bool premium = hostController.SetCode(code);
        // Without premium a fresh room is created and its number is read back from
        // UXConnectController. Both branches start at a two-seat limit, which OnJoinPremiumUser or
        // CheckPremiumUser later raise to four.
        if (!premium )
        {
            hostController.CreateRoom(GAME_PACKAGE_NAME, hostController.GetMaxUser());
            RoomNumberStr = UXConnectController.GetRoomNumberString();
            Debug.Log("No GOOGLE");
            hostController.SetMaxUser(2);
            bFreeVersionChk = true;
        }
        else
        {
            // D5 pads to five digits, e.g. 42 becomes "00042".
            string strNum = string.Format("{0:D5}", code);
            RoomNumberStr = strNum;
            hostController.SetMaxUser(2);
            bFreeVersionChk = false;
        }
        // HG is taken from the HostScene object of the scene loaded now, so it has to be looked up
        // again after that scene is reloaded.
        HG = GameObject.Find("HostScene").GetComponent<HostGameManager_DradaVex>();

        hostController.OnConnected += OnConnected;
        hostController.OnJoinFailed += OnJoinFailed;
        hostController.OnJoinSucceeded += OnJoinSucceeded;
        hostController.OnDisconnected += OnDisconnected;

        hostController.OnUserAdded += OnUserAdded;
        hostController.OnUserRemoved += OnUserRemoved;

        hostController.OnNetworkReported += OnNetworkReported;
        hostController.OnUserNetworkReported += OnUserNetworkReported;

        hostController.OnUserLobbyStateChanged += OnUserLobbyStateChanged;
        hostController.OnAutoCountChanged += OnAutoCountChanged;
        hostController.OnUpdateReadyCount += OnUpdateReadyCount;

        hostController.OnGameStart += OnGameStart;
        hostController.OnGameRestart += OnGameRestart;
        hostController.OnGameResult += OnGameResult;
        hostController.OnIndexChanged += OnIndexChanged;


        hostController.OnUserListReceived += OnUserListReceived;
        hostController.OnGameEnd += OnGameEnd;
        hostController.OnExit += OnExit;
        hostController.OnUserLeaved += OnUserLeaved;
        hostController.OnHostJoined += OnHostJoined;


        hostController.OnError += OnError;
        hostController.OnReceived += OnReceived;
        hostController.OnAckFailed += OnAckFailed;
        hostController.OnHostDisconnected += OnHostDisconnected;
        hostController.OnJoinPremiumUser += OnJoinPremiumUser;
        hostController.OnLeavePremiumUser += OnLeavePremiumUser;

        hostController.OnGetRemovedIndex += OnGetRemovedIndex;

        // Connect is skipped when hostController already holds a connection; OnConnected joins the
        // room once the connection is up.
        if (!hostController.IsConnected())
            hostController.Connect (5000);

        hostController.SetAutoStart(2, 3);
    }

    /// <summary>
    /// Runs before Start. A second copy arriving with a later scene load finds the existing
    /// "_CSPLobby" object, calls Destroy on itself and sets nothing up, so one host survives
    /// across scenes.
    /// </summary>
    void Awake()
    {
        Debug.Log("TOGIC");
        GameObject _LobbyTest = GameObject.Find("_CSPLobby");

        if (_LobbyTest != null)
        {
            Destroy(this.gameObject);
            return;
        }

        this.gameObject.name = "_CSPLobby";

        // Keeps the shared screen from dimming during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        DontDestroyOnLoad(gameObject);

        iPlayerName = new List<string>();
        for (int i = 0; i < 4; i++)
        {
            iPlayerName.Add(string.Empty);
        }

        GameObject manager = GameObject.Find("AndroidManager");
        androidManager = manager.GetComponent<UXAndroidManager>();
        androidManager.InitAndroid();

        androidManager.LockWifi();
    }

    void Update ()
    {
        // hostController stays null until Start and again after OnDestroy, so Run is only called
        // between the two.
        if (hostController != null)
            hostController.Run ();
    }

    /// <summary>
    /// Each case first sends the client message so the phones switch screens, then loads the host
    /// scene asynchronously. Case 99 instead ends the game, refreshes the user list and loads
    /// ConnectHost synchronously. Any other index does nothing.
    /// </summary>
    IEnumerator LoadSyncScene(int sceneIndex)
    {
        switch(sceneIndex)
        {
            case 0:
                System.GC.Collect();
                // Pause sets timeScale to 0, so resetting it here keeps a game that was left while
                // paused from opening the select screen frozen.
                Time.timeScale = 1;
                // Seat 0 is marked as the player who picks the game.
                SendTo(0, "MainUser");
                hostController.SendData("GameSelectClient");
                async = Application.LoadLevelAsync("GameSelect_BS");
                yield return async;
                break;
            case 1:
                hostController.SendData("FirstGameClient");
                async = Application.LoadLevelAsync("First_BS");
                yield return async;
                break;
            case 2:
                hostController.SendData("SecondGameClient");
                async = Application.LoadLevelAsync("Second_BS");
                yield return async;
                break;
            case 3:
                hostController.SendData("ThirdGameClient");
                async = Application.LoadLevelAsync("Third_BS");
                yield return async;
                break;
            case 4:
                hostController.SendData("FourthGameClient");
                async = Application.LoadLevelAsync("Fourth_BS");
                yield return async;
                break;
            case 5:
                hostController.SendData("FifthGameClient");
                async = Application.LoadLevelAsync("Fifth_BS");
                yield return async;
                break;
            case 99:
                hostController.SendData("Lobby");
                hostController.SendEndGame();
                hostController.RefreshUserListFromServer();
                System.GC.Collect();
                Application.LoadLevel("ConnectHost");
                break;
        }
    }

    /// <summary>
    /// Start runs only once for this persistent object, so after ConnectHost loads again the new
    /// HostScene manager has to be fetched through this call.
    /// </summary>
    public void LoadHostSceneCache()
    {
        HG = GameObject.Find("HostScene").GetComponent<HostGameManager_DradaVex>();
    }

    void OnJoinPremiumUser()
    {
        // Lifts the seat limit to four and hides the free-version label when it exists.
        hostController.SetMaxUser(4);
        if(freeLabel != null)
            freeLabel.SetActive(false);
    }

    void OnLeavePremiumUser()
    {
    }

    public void GameStart(int sceneNum)
    {
        // Runs as a coroutine so the asynchronous load can be awaited across frames.
        StartCoroutine(LoadSyncScene(sceneNum));
    }

    public void SendData(string str)
    {
        hostController.SendData(str);
    }

    public void SendTo(int player, string msg)
    {
        hostController.SendDataTo(player, msg);
    }

    #region CALLBACK
    void OnConnected()
    {
        Debug.Log("connect");
        // Joins the room by package name only after the connection is up.
        hostController.Join(GAME_PACKAGE_NAME);
    }

    void OnJoinFailed(int errCode)
    {
        
    }

    void OnJoinSucceeded(bool isHost)
    {
        Debug.Log("JoinSucceedeD");
        iPlayerCount = hostController.GetConnectUserCount ();
        // Seats 0..count-1 are marked filled, e.g. a count of 2 turns the initial table into
        // {0,1,-1,-1}.
        for(int i = 0; i < iPlayerCount; i++)
        {
            UserConnectState[i] = i;
        }
        hostController.RefreshUserListFromServer();
    }

    void OnDisconnected()
    {
        
    }

    void OnAckFailed()
    {}

    void OnHostDisconnected()
    {
        
    }

    void OnUserAdded(int userIndex, int userCode)
    {
        // The setter broadcasts the new count before the added seat is marked and passed to HG.
        iPlayerCount = hostController.GetConnectUserCount ();
        UserConnectState[userIndex] = userIndex;
        Debug.Log("userIndex : " + userIndex);
        HG.UserChk("AddUser", userIndex);
    }


    /// <summary>
    /// Compacts the seats after a removal, using removedIdx. The name at that seat is dropped, the
    /// remaining players move down, and seats at or beyond the server's user count are cleared.
    /// Example: names A,B,C with seat 1 removed and a count of 2 leave seats 0 and 1 named A and C,
    /// and seats 2 and 3 set to -1.
    /// </summary>
    void OnUserRemoved(string name, int code)
    {
        iPlayerCount = hostController.GetConnectUserCount ();

        hostController.RefreshUserListFromServer();

        removePlayerName();

        HG.removeUserNameFromIndex(removedIdx);
        HG.updateUserIndex(removedIdx);
        HG.InitUserCharaceter();

        int count = UXConnectController.room.UserList.GetList().Count;
        Debug.Log("OnUserRemoved ::" + removedIdx + ", " + count);
        for (int i = 0; i < count; i++)
        {
            HG.UserChk("AddUser", i);
            string playerName = getPlayerName(i);
            HG.setUserName(i, playerName);
            UserConnectState[i] = i;
        }

        for(int i = count; i < 4; i++)
        {
            UserConnectState[i] = -1;
        }

        // After each removal the seat limit and the free label are set again from room.IsPremium.
        CheckPremiumUser();
    }

    void CheckPremiumUser()
    {
        // Allows four seats when room.IsPremium and two otherwise; freeLabel is shown only in the
        // two-seat case.
        if( UXConnectController.room.IsPremium )
        {
            hostController.SetMaxUser(4);
            if(freeLabel != null)
                freeLabel.SetActive(false);
        }
        else
        {
            hostController.SetMaxUser(2);
            if(freeLabel != null)
                freeLabel.SetActive(true);
        }
    }

    void OnUserLeaved(int userIndex){
        // When the last counted player leaves, the app quits; otherwise the count drops by one and
        // the seat is emptied.
        if (iPlayerCount == 1)
        {
            Application.Quit();
        }
        else
        {
            iPlayerCount--;
        }

        if(userIndex < UserConnectState.Length)
            UserConnectState[userIndex] = -1;

        // Only these four minigame scenes receive LeaveUser on the object named "BS".
        if(Application.loadedLevelName == "First_BS" || Application.loadedLevelName == "Second_BS" || Application.loadedLevelName == "Fourth_BS" || Application.loadedLevelName == "Fifth_BS")
        {
            GameObject.Find("BS").GetComponent<CommonPlayer_DradaVex>().LeaveUser(userIndex);
        }

        // The lowest seat still filled is told it is MainUser, e.g. seats {-1,1,2,-1} send the
        // message to seat 1. With every seat empty, no message goes out.
        for(int i = 0; i < 4; i++)
        {
            if(UserConnectState[i] != -1)
            {
                SendTo(i, "MainUser");
                break;
            }
        }
    }

    void OnNetworkReported(int count, float time)
    {
        
    }

    void OnUserNetworkReported(int userIndex, int count, float time)
    {
    }

    void OnUserLobbyStateChanged(int userIndex, UXUser.LobbyState state)
    {

        // With fewer than two players a popup opens, but the seat is still marked and the state is
        // still passed on. States other than Ready and Wait only mark the seat.
        if(iPlayerCount < 2)
        {
            PopupManager_DradaVex.Instance.OpenPopup(POPUP_TYPE_DRADAVEX.POPUP_FistUser);
            
        }
        
        UserConnectState[userIndex] = userIndex;
        if (state == (UXUser.LobbyState.Ready))
        {
            HG.LobbyUserState(userIndex,"Ready");
        }
        else if(state == (UXUser.LobbyState.Wait))
        {
            HG.LobbyUserState(userIndex,"Wait");
        }
    }

    void OnAutoCountChanged(int restSecond)
    {
        
    }

    void OnUpdateReadyCount(int ready, int total)
    {
        
    }

    void OnGameStart()
    {
        // Every game start from hostController leads to the game select scene through case 0.
        SCENENUMBER = 10;
        GameStart (0);
    }

    void OnGameRestart()
    {
        
    }

    void OnGameResult()
    {
        
    }

    void OnIndexChanged(int idx)
    {
        
    }

    void OnUserListReceived(List<UXUser> list)
    {
        // Marks the first list.Count seats as filled; seats beyond the list keep their earlier
        // values.
        for(int i = 0; i < list.Count; i++)
        {
            UserConnectState[i] = i;
        }
    }

    void OnGameEnd()
    {
        
    }

    void OnExit()
    {
        
    }

    void OnHostJoined()
    {
        
    }

    void OnError(int err, string msg)
    {
        
    }

    void OnGetRemovedIndex(int idx)
    {
        // Stored for the next OnUserRemoved.
        removedIdx = idx;
    }

    /// <summary>
    /// Messages are comma-separated, with the command in the first field. Each scene-bound command
    /// checks the loaded scene first, because the objects it looks up exist only in that scene.
    /// </summary>
    void OnReceived(int userIndex, string msg)
    {
        // Seats are 0–3, so any other index is dropped before it can index iPlayerName or the
        // managers.
        if(userIndex < 0 || userIndex > 3)
        {
            return;
        }

        string delimStr = ",";
        char[] delimiter = delimStr.ToCharArray();

        msg.Trim();
        string[] msgToken = msg.Split(delimiter);

        Debug.Log("OnReceived : " + msg ) ;
        Debug.Log("ApplicationLoadLevel : " + Application.loadedLevel );

        switch ( msgToken[0] )
        {
            case "PREMIUM":
                // Honoured only when the room itself reports premium; the seat limit then rises to
                // four.
                if (UXConnectController.room == null || !UXConnectController.room.IsPremium)
                    return;
                hostController.SetMaxUser(4);
                freeLabel.SetActive(false);
                break;

            case "SendName":
                if(!Application.loadedLevelName.Equals("ConnectHost"))
                    return;
                // The name is the third field, e.g. "SendName,x,Bob" stores Bob. Names are
                // accepted only while ConnectHost is loaded.
                iPlayerName[userIndex] = msgToken[2];
                HG.setUserName(userIndex,msgToken[2]);
                break;
            case "GameSelect":
                if(!Application.loadedLevelName.Equals("GameSelect_BS"))
                    return;
                    // The second field is parsed as the chosen game number; a non-numeric field
                    // makes int.Parse throw.
                    GameObject.Find("BS(Select)").GetComponent<GameSelect_BSManager_DradaVex>().MainUserSelect(int.Parse (msgToken[1]));
                break;
            case "FirstSwipe":
                if(!Application.loadedLevelName.Contains("First_BS"))
                    return;

                // A field value of 1 maps to 0 and 2 maps to 1; any other value leaves 0.
                int left = 0;
                if (int.Parse(msgToken[1]) == 1)
                {
                    left = 0;
                }
                else if (int.Parse(msgToken[1]) == 2)
                {
                    left = 1;
                }

                GameObject.Find ("BS").GetComponent<First_BSManager_DradaVex>().ChkTime (userIndex, left);
                break;
            case "SecondSwipe":
                if(!Application.loadedLevelName.Contains("Second_BS"))
                    return;

                GameObject.Find ("BS").GetComponent<Second_BSManager_DradaVex>().ChkTime (userIndex, int.Parse(msgToken[1]));
                break;
            case "ThirdSwipe":
                if(!Application.loadedLevelName.Contains("Third_BS"))
                    return;

                // 1 becomes "Left" and 2 becomes "Right"; anything else passes null to ChkCard.
                string dir = null;
                if (int.Parse(msgToken[1]) == 1)
                {
                    dir = "Left";
                }
                else if (int.Parse(msgToken[1]) == 2)
                {
                    dir = "Right";
                }
                GameObject.Find ("BS").GetComponent<Third_BSManager_DradaVex>().ChkCard(userIndex, dir);
                break;
            case "FourthSwipe":
                if(!Application.loadedLevelName.Contains("Fourth_BS"))
                    return;

                GameObject.Find ("BS").GetComponent<Fourth_BSManager_DradaVex>().ChkTime (userIndex, int.Parse(msgToken[1]));
                break;
            case "FifthSwipe":
                if(!Application.loadedLevelName.Contains("Fifth_BS"))
                    return;

                GameObject.Find ("BS").GetComponent<Fifth_BSManager_DradaVex>().ChkTime (userIndex, int.Parse(msgToken[1]));
                break;
            case "Skip":
                // Skip is forwarded in any scene to the object named TutorialString.
                GameObject.Find ("TutorialString").GetComponent<CommonTutorialString_DradaVex>().SkipString ();
                break;
            case "Retry":
                // Retry and Select go to whichever minigame manager is loaded; in other scenes
                // nothing happens.
                switch(Application.loadedLevelName)
                {
                    case "First_BS" :
                        GameObject.Find ("BS").GetComponent<First_BSManager_DradaVex>().YesBtnMessage();
                        break;
                    case "Second_BS" :
                        GameObject.Find ("BS").GetComponent<Second_BSManager_DradaVex>().YesBtnMessage();
                        break;
                    case "Third_BS" :
                        GameObject.Find ("BS").GetComponent<Third_BSManager_DradaVex>().YesBtnMessage();
                        break;
                    case "Fourth_BS" :
                        GameObject.Find ("BS").GetComponent<Fourth_BSManager_DradaVex>().YesBtnMessage();
                        break;
                    case "Fifth_BS" :
                        GameObject.Find ("BS").GetComponent<Fifth_BSManager_DradaVex>().YesBtnMessage();
                        break;
                }
                break;
            case "Select":
                switch(Application.loadedLevelName)
                {
                    case "First_BS" :
                        GameObject.Find ("BS").GetComponent<First_BSManager_DradaVex>().SelectBtnMessage();
                        break;
                    case "Second_BS" :
                        GameObject.Find ("BS").GetComponent<Second_BSManager_DradaVex>().SelectBtnMessage();
                        break;
                    case "Third_BS" :
                        GameObject.Find ("BS").GetComponent<Third_BSManager_DradaVex>().SelectBtnMessage();
                        break;
                    case "Fourth_BS" :
                        GameObject.Find ("BS").GetComponent<Fourth_BSManager_DradaVex>().SelectBtnMessage();
                        break;
                    case "Fifth_BS" :
                        GameObject.Find ("BS").GetComponent<Fifth_BSManager_DradaVex>().SelectBtnMessage();
                        break;
                }
                break;
            case "GoToLobby":
                // Returns everyone to the lobby through case 99 of LoadSyncScene.
                GameStart(99);
                break;
            case "Pause":
                // The pause is echoed to all phones, and timeScale 0 stops scaled time in the
                // running minigame until Resume sets it back to 1.
                SendData("Pause");
                Time.timeScale = 0;
                obj_Pause.SetActive(true);
                break;

            case "Resume":
                SendData("Resume");
                Time.timeScale = 1.0f;
                obj_Pause.SetActive(false);
                break;
            case "AppExit":
                break;
            case "qr":

                break;
        }
    }
    #endregion

    void OnDestroy()
    {
        // Clears hostController, resets the room number to -1 and detaches the handlers, then sets
        // the reference to null so Update stops calling Run.
        if(hostController != null)
        {
            hostController.Clear ();
            UXConnectController.SetRoomNumber (-1);
            hostController.OnConnected -= OnConnected;
            hostController.OnJoinFailed -= OnJoinFailed;
            hostController.OnJoinSucceeded -= OnJoinSucceeded;
            hostController.OnDisconnected -= OnDisconnected;

            hostController.OnUserAdded -= OnUserAdded;
            hostController.OnUserRemoved -= OnUserRemoved;

            hostController.OnNetworkReported -= OnNetworkReported;
            hostController.OnUserNetworkReported -= OnUserNetworkReported;

            hostController.OnUserLobbyStateChanged -= OnUserLobbyStateChanged;
            hostController.OnAutoCountChanged -= OnAutoCountChanged;
            hostController.OnUpdateReadyCount -= OnUpdateReadyCount;

            hostController.OnGameStart -= OnGameStart;
            hostController.OnGameRestart -= OnGameRestart;
            hostController.OnGameResult -= OnGameResult;
            hostController.OnIndexChanged -= OnIndexChanged;

            hostController.OnUserListReceived -= OnUserListReceived;
            hostController.OnGameEnd -= OnGameEnd;
            hostController.OnExit -= OnExit;
            hostController.OnUserLeaved -= OnUserLeaved;
            hostController.OnHostJoined -= OnHostJoined;

            hostController.OnError -= OnError;
            hostController.OnReceived -= OnReceived;
            hostController.OnAckFailed -= OnAckFailed;
            hostController.OnHostDisconnected -= OnHostDisconnected;

            hostController.OnJoinPremiumUser -= OnJoinPremiumUser;
            hostController.OnLeavePremiumUser -= OnLeavePremiumUser;

            hostController.OnGetRemovedIndex -= OnGetRemovedIndex;
            hostController = null;

        }
    }

    private void removePlayerName()
    {
        // Rebuilds the names without the removedIdx entry and pads the list to four, e.g. A,B,C,""
        // with removedIdx 1 becomes A,C,"","".
        List<string> copyList = new List<string> (iPlayerName);

        Debug.Log ("RemovePlayerName copyPlayerNameCount :: " + copyList.Count);
        iPlayerName.Clear ();
        for (int i = 0; i < copyList.Count; i++) {
            if(i == removedIdx )
                continue;
            iPlayerName.Add (copyList [i]);
        }
        if (iPlayerName.Count < 4)
        {
            for (int j = iPlayerName.Count; j < 4; j++)
            {
                iPlayerName.Add(string.Empty);
            }
        }
    }

    private string getPlayerName(int idx)
    {
        // iPlayerName holds at least four entries after Awake and after every removePlayerName.
        return iPlayerName [idx];
    }
}
