/*
 * Keeps one network lobby client alive across scene loads and turns server traffic into scene
 * changes and UI state. Awake removes extra copies. Start subscribes every handler to the shared
 * client controller and then connects or joins, and Update pumps the controller once per frame.
 * Membership and index events keep i_PlayerID in step with the player controller, while OnReceived
 * reads comma-separated commands sent with user index -1. Clear undoes all subscriptions and
 * destroys the object, after which the send methods can no longer be used.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UXLib.User;
using UXLib;
using UnityEngine.UI;

public class LobbyClient : MonoBehaviour
{
    /// <summary>
    /// Package name passed to Join, both after a fresh connection in OnConnected and when Start
    /// finds the controller already connected.
    /// </summary>
    public static string GAME_PACKAGE_NAME = "com.velvizo.dradavex";

    public delegate void AfterJoinHandler();
    /// <summary>
    /// Raised from OnJoinSucceeded after the local index has been refreshed, so subscribers can
    /// read i_PlayerID.
    /// </summary>
    public event AfterJoinHandler AfterJoin;

    public delegate void PlayerIndexChangedHandler(int index);
    /// <summary>
    /// Raised by the i_PlayerID setter on every assignment, even when the value does not change.
    /// </summary>
    public event PlayerIndexChangedHandler PlayerIndexChanged;

    private int userCode;
    /// <summary>
    /// Static so other classes can read it without this instance; filled from the connect
    /// controller in Start.
    /// </summary>
    public static int roomNumber;
    private UXPlayerController m_PlayerController;
    private UXClientController m_ClientController;
    private UXAndroidManager m_AndroidManager;
    private int _i_PlayerID = 0;
    private bool isRoomMaster = false;

    /// <summary>
    /// Stays -1 until a UserCount command arrives in OnReceived.
    /// </summary>
    public int iPlayerCount = -1;
    int i_AckFailedCount = 0;

    /// <summary>
    /// Set true by the MainUser command; nothing in this class sets it back to false.
    /// </summary>
    public bool bMainUser = false;

    public int i_PlayerID
    {
        get
        {
            return this._i_PlayerID;
        }
        // Listeners run before the backing field is written, so reading i_PlayerID inside a
        // PlayerIndexChanged handler still returns the old index; the new one is only in the event
        // argument.
        set
        {
            if (PlayerIndexChanged != null)
                PlayerIndexChanged(value);

            this._i_PlayerID = value;
        }
    }

    private void Awake()
    {
        // When a persisted copy already exists, the newly loaded one destroys itself and returns
        // before renaming or calling LockWifi, so only the first instance runs this setup.
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
            return;
        }

        gameObject.name = "_CSPLobby";
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Needs an object named AndroidManager in the scene; if Find returns null, the
        // GetComponent call throws a NullReferenceException.
        GameObject go = GameObject.Find("AndroidManager");
        m_AndroidManager = go.GetComponent<UXAndroidManager>();
        m_AndroidManager.LockWifi();
    }

    void Start()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        Screen.SetResolution(720, 1280, true);
        m_ClientController = UXClientController.Instance;
        m_PlayerController = UXPlayerController.Instance;
        userCode = m_PlayerController.GetCode();
        roomNumber = UXConnectController.GetRoomNumber();
        i_PlayerID = m_PlayerController.GetIndex();
        // 핸들러 등록

        m_ClientController.OnConnected += new UXConnectController.OnConnectedHandler(OnConnected);
        m_ClientController.OnConnectFailed += new UXConnectController.OnConnectFailedHandler(OnConnectFailed);
        m_ClientController.OnJoinSucceeded += new UXConnectController.OnJoinSucceededHandler(OnJoinSucceeded);
        m_ClientController.OnJoinFailed += new UXConnectController.OnJoinFailedHandler(OnJoinFailed);
        m_ClientController.OnDisconnected += new UXConnectController.OnDisconnectedHandler(OnDisconnected);
        m_ClientController.OnUserAdded += new UXConnectController.OnUserAddedHandler(OnUserAdded);
        m_ClientController.OnUserRemoved += new UXConnectController.OnUserRemovedHandler(OnUserRemoved);
        m_ClientController.OnUserLeaved += new UXConnectController.OnUserLeavedHandler(OnUserLeaved);
        m_ClientController.OnNetworkReported += new UXConnectController.OnNetworkReportedHandler(OnNetworkReported);
        m_ClientController.OnUpdateReadyCount += new UXConnectController.OnUpdateReadyCountHandler(OnUpdateReadyCount);

        m_ClientController.OnGameStart += new UXConnectController.OnGameStartHandler(OnGameStart);
        m_ClientController.OnGameRestart += new UXConnectController.OnGameRestartHandler(OnGameRestart);
        m_ClientController.OnGameResult += new UXConnectController.OnGameResultHandler(OnGameResult);
        m_ClientController.OnIndexChanged += new UXConnectController.OnIndexChangedHandler(OnIndexChanged);
        m_ClientController.OnUserListReceived += new UXConnectController.OnUserListReceivedHandler(OnUserListReceived);
        m_ClientController.OnGameEnd += new UXConnectController.OnGameEndHandler(OnGameEnd);
        m_ClientController.OnExit += new UXConnectController.OnExitHandler(OnExit);
        m_ClientController.OnAckFailed += new UXConnectController.OnAckFailedHandler(OnAckFailed);
        m_ClientController.OnHostDisconnected += new UXConnectController.OnHostDisconnectedHandler(OnHostDisconnected);
        m_ClientController.OnHostJoined += new UXConnectController.OnHostJoinedHandler(OnHostJoined);
        m_ClientController.OnError += new UXConnectController.OnErrorHandler(OnError);
        m_ClientController.OnReceived += new UXConnectController.OnReceivedHandler(OnReceived);

        // Handlers are attached before either branch runs, so OnConnected is in place to issue the
        // Join once a fresh connection succeeds; an already open connection joins straight away.
        if (!m_ClientController.IsConnected())
        {
            m_ClientController.Connect(5000);
        }
        else
        {
            m_ClientController.Join(GAME_PACKAGE_NAME); // 방에 참가
        }

        // Keeps this object, and with it the subscriptions above, alive across later scene loads.
        DontDestroyOnLoad(gameObject);

    }

    void Update()
    {
        // Run is called once per frame here; while this component is disabled or destroyed, this
        // class stops calling it.
        m_ClientController.Run(); // 네트웍 클라이언트 구동


    }


    void OnConnected()
    {


        // Second half of the fresh-connection path that Start began with Connect.
        m_ClientController.Join(GAME_PACKAGE_NAME);

    }

    void OnConnectFailed()
    {


    }

    void OnJoinSucceeded(bool isHost)
    {
        // Refreshes the index before AfterJoin listeners run; the log line and the event fire only
        // when at least one listener is attached.
        i_PlayerID = m_PlayerController.GetIndex();
        if (AfterJoin != null)
        {
            Debug.Log("INDEX : " + i_PlayerID);
            AfterJoin(); // 로비 진입 후 등록된 이벤트 실행
        }
    }

    void OnJoinFailed(int err)
    {
        // Clear unsubscribes and destroys this object, then the error code is stored on
        // RoomNumberWindow before the 2_RoomNumber scene loads.
        Clear();
        RoomNumberWindow.latest_errCode = err;
        Application.LoadLevel("2_RoomNumber");
    }

    void OnDisconnected()
    {


    }

    void OnUserAdded(int userIndex, int userCode)
    {
        // Each membership change re-reads the local index from the player controller, which also
        // raises PlayerIndexChanged through the setter.
        i_PlayerID = m_PlayerController.GetIndex();
    }

    void OnUserRemoved(string name, int code)
    {
        i_PlayerID = m_PlayerController.GetIndex();
    }

    void OnUserLeaved(int userIndex)
    {
        i_PlayerID = m_PlayerController.GetIndex();
    }

    void OnNetworkReported(int count, float time)
    {


    }

    void OnUpdateReadyCount(int ready, int total)
    {


    }

    void OnGameStart()
    {

    }

    void OnGameRestart()
    {

    }

    void OnGameResult()
    {

    }

    void OnIndexChanged(int idx)
    {

        // Here the index comes straight from the event argument rather than from the player
        // controller.
        i_PlayerID = idx; // 인덱스 초기화



    }

    void OnUserListReceived(List<UXUser> list)
    {


    }

    void OnGameEnd()
    {

    }

    void OnExit()
    {


    }

    void OnAckFailed()
    {


    }

    void OnHostDisconnected()
    {

        // Shows the host-disconnected popup through the shared popup manager; no other cleanup
        // happens in this handler.
        PopupManager_DradaVex.Instance.OpenPopup(POPUP_TYPE_DRADAVEX.POPUP_HOSTDISCONNECTED);

    }

    void OnHostJoined()
    {


    }

    void OnError(int err, string msg)
    {


    }

    void OnReceived(int userIndex, string msg)
    {


        // Only messages with user index -1 are handled; anything sent with another user index is
        // ignored.
        if (userIndex != -1) { 
            return;

        }
        string sep = ",";
        msg = msg.Trim();
        // Example: " UserCount,4 " is trimmed and split into ["UserCount", "4"], so iPlayerCount
        // becomes 4. An empty message yields a single empty field and matches no case, and an
        // unknown first field is ignored.
        string[] receivecheck = msg.Split(sep.ToCharArray());

        {
            switch (receivecheck[0])
            {
                case "UserCount": //count
                    // A missing second field throws IndexOutOfRangeException and a non-numeric one
                    // throws FormatException, leaving iPlayerCount unchanged.
                    iPlayerCount = int.Parse(receivecheck[1]);
                    break;

                case "MainUser":
                    bMainUser = true;
                    // Scene names are matched with Contains. In the game select scene the
                    // manager's LeaveUser runs, and in the five game scenes ResultState runs only
                    // while that scene's bResult flag is set.
                    if (Application.loadedLevelName.Contains("GameSelect_PS_DradaVex"))
                    {
                        GameObject.Find("Canvas").GetComponent<GameSelect_PSManager_DradaVex>().LeaveUser();
                    }
                    else if (Application.loadedLevelName.Contains("First_PS_DradaVex") ||
                       Application.loadedLevelName.Contains("Second_PS_DradaVex") ||
                       Application.loadedLevelName.Contains("Third_PS_DradaVex") ||
                       Application.loadedLevelName.Contains("Fourth_PS_DradaVex") ||
                       Application.loadedLevelName.Contains("Fifth_PS_DradaVex"))
                    {
                        if (GameObject.Find("Canvas").GetComponent<PSSwipe_DradaVex>().bResult)
                        {
                            GameObject.Find("Canvas").GetComponent<PSSwipe_DradaVex>().ResultState();
                        }
                    }
                    break;

                case "AppExit":
                    break;

                case "Lobby":

                    // Each scene command only loads the named scene; this object survives the load
                    // because of DontDestroyOnLoad.
                    Application.LoadLevel("ConnectClient_DradaVex");
                    break;

                case "GameSelectClient":
                    Application.LoadLevel("GameSelect_PS_DradaVex");
                    break;

                case "FirstGameClient":
                    Application.LoadLevel("First_PS_DradaVex");
                    break;

                case "SecondGameClient":
                    Application.LoadLevel("Second_PS_DradaVex");
                    break;

                case "ThirdGameClient":
                    Application.LoadLevel("Third_PS_DradaVex");
                    break;

                case "FourthGameClient":
                    Application.LoadLevel("Fourth_PS_DradaVex");
                    break;

                case "FifthGameClient":
                    Application.LoadLevel("Fifth_PS_DradaVex");
                    break;

                case "TutoSkip":
                    // The tutorial and result commands expect the current scene to have a Canvas
                    // carrying PSSwipe_DradaVex; otherwise the lookup throws.
                    GameObject.Find("Canvas").GetComponent<PSSwipe_DradaVex>().bSkip = true;
                    break;

                case "SkipSuccess":
                    GameObject.Find("Canvas").GetComponent<PSSwipe_DradaVex>().bSkip = false;
                    break;

                case "Result":
                    GameObject.Find("Canvas").GetComponent<PSSwipe_DradaVex>().bResult = true;
                    break;

                case "ResultSuccess":
                    GameObject.Find("Canvas").GetComponent<PSSwipe_DradaVex>().bResult = false;
                    break;

                case "ResultStart":
                    GameObject.Find("Canvas").GetComponent<PSSwipe_DradaVex>().ResultState();
                    break;

                case "Pause":
                    // Pause and Resume likewise need an object named PauseButton carrying
                    // PauseManager_DradaVex.
                    GameObject.Find("PauseButton").GetComponent<PauseManager_DradaVex>().GetPause();
                    break;

                case "Resume":
                    GameObject.Find("PauseButton").GetComponent<PauseManager_DradaVex>().GetResume();
                    break;

                case "Return":
                    // Both branches call Quit. The client controller is also cleared only when
                    // NumberPad.bStore is false, and this object is destroyed either way.
                    if (!NumberPad.bStore)
                    {
                        Application.Quit();
                        m_ClientController.Clear();
                    }
                    else
                    {
                        Application.Quit();
                    }
                    Destroy(gameObject);
                    break;

            }
        }
    }

    //보내던 수신을 더이상 받고 있지 않도록 하는 오픈 처리    
    public void Clear()
    {
        // Removing a newly built delegate works because delegate equality compares target and
        // method. Setting the field to null afterwards makes a second call skip straight to
        // Destroy.
        if (m_ClientController != null)
        {
            m_ClientController.OnConnected -= new UXConnectController.OnConnectedHandler(OnConnected);
            m_ClientController.OnConnectFailed -= new UXConnectController.OnConnectFailedHandler(OnConnectFailed);
            m_ClientController.OnJoinFailed -= new UXConnectController.OnJoinFailedHandler(OnJoinFailed);
            m_ClientController.OnJoinSucceeded -= new UXConnectController.OnJoinSucceededHandler(OnJoinSucceeded);
            m_ClientController.OnDisconnected -= new UXConnectController.OnDisconnectedHandler(OnDisconnected);
            m_ClientController.OnUserAdded -= new UXConnectController.OnUserAddedHandler(OnUserAdded);
            m_ClientController.OnUserRemoved -= new UXConnectController.OnUserRemovedHandler(OnUserRemoved);
            m_ClientController.OnNetworkReported -= new UXConnectController.OnNetworkReportedHandler(OnNetworkReported);
            m_ClientController.OnUpdateReadyCount -= new UXConnectController.OnUpdateReadyCountHandler(OnUpdateReadyCount);
            m_ClientController.OnUserLeaved -= new UXConnectController.OnUserLeavedHandler(OnUserLeaved);
            m_ClientController.OnGameStart -= new UXConnectController.OnGameStartHandler(OnGameStart);
            m_ClientController.OnGameRestart -= new UXConnectController.OnGameRestartHandler(OnGameRestart);
            m_ClientController.OnGameResult -= new UXConnectController.OnGameResultHandler(OnGameResult);
            m_ClientController.OnIndexChanged -= new UXConnectController.OnIndexChangedHandler(OnIndexChanged);
            m_ClientController.OnUserListReceived -= new UXConnectController.OnUserListReceivedHandler(OnUserListReceived);
            m_ClientController.OnGameEnd -= new UXConnectController.OnGameEndHandler(OnGameEnd);
            m_ClientController.OnExit -= new UXConnectController.OnExitHandler(OnExit);
            m_ClientController.OnAckFailed -= new UXConnectController.OnAckFailedHandler(OnAckFailed);
            m_ClientController.OnHostDisconnected -= new UXConnectController.OnHostDisconnectedHandler(OnHostDisconnected);
            m_ClientController.OnHostJoined -= new UXConnectController.OnHostJoinedHandler(OnHostJoined);
            m_ClientController.OnError -= new UXConnectController.OnErrorHandler(OnError);
            m_ClientController.OnReceived -= new UXConnectController.OnReceivedHandler(OnReceived);


            m_ClientController = null;
        }
        Destroy(gameObject);


    }

    /// <summary>
    /// 플레이어 ID 반환
    /// </summary>
    public int GetPlayerID()
    {
        return i_PlayerID;
    }

    //메세지를 서버로 보내면 서버에서 받은 클라이언트에 전체 전송
    public void SendAll(string str)
    {
        // The three send wrappers use m_ClientController directly, so they throw
        // NullReferenceException after Clear or before Start has run.
        m_ClientController.SendData(str);
    }

    //메세지를 서버로 보냄
    public void SendToHost(string str)
    {
        m_ClientController.SendDataToHost(str);
    }

    //메세지 개인 발송
    public void SendTo(int player, string msg)
    {
        m_ClientController.SendDataTo(player, msg);
    }


}
