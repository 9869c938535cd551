/*
 * Drives the phone-side lobby screen. It hooks the LobbyClient on the "_CSPLobby" object so that,
 * once the join completes, only this player's slot, background and client UI are shown. Awake
 * subscribes to the lobby events and OnDestroy releases them, while Start covers a join that
 * finished before this object existed. Name entry and the ready toggle reach the host through
 * SendToHost and the lobby state setter. Premium status comes from the store, either at join time
 * or when a purchase succeeds.
 */
using UnityEngine;
using UnityEngine.UI;

using UXLib.User;


public class ClientGameManager_DradaVex : MonoBehaviour
{
    private LobbyClient csplobby;
    public Sprite[] LobbyImage;
    public GameObject[] Player;
    public GameObject backdrop;
    public Image backGround;
    public GameObject Obj;
    int num;
    public GameObject PhoneLogo;
    public GameObject clientObj;
    bool bReady, bSend;
    public InputField inputBox;
    public Text inputText;
    string saveString;
    public Button ClientReadyBtn;
    public Sprite[] ClientReadySprite;

    public PremiumVersionStore inapp = null;

    void Awake()
    {
        csplobby = GameObject.Find("_CSPLobby").GetComponent<LobbyClient>();

        csplobby.PlayerIndexChanged += PlayerIndexChanged;
        csplobby.AfterJoin += AfterJoin;
    }

    /// <summary>
    /// Unsubscribing stops the lobby from invoking handlers on this destroyed component.
    /// </summary>
    void OnDestroy()
    {
        csplobby.PlayerIndexChanged -= PlayerIndexChanged;
        csplobby.AfterJoin -= AfterJoin;
    }

    /*
     * When the user is already in the lobby, It occurs when a prefab is created.
     */
    void Start()
    {
        if(UXLib.UXClientController.Instance.IsJoined()) {
            AfterJoin();
        }
    }

    /*
     * When the user succeeds in joining the lobby.
     */
    public void AfterJoin() {
        Init();
        if(inapp.IsPremiumVersion())
        {
			UXPlayerController.Instance.IsPremium = true;
        }

        inapp.OnPurchaseSuccess += OnPurchaseSuccess;

        Destroy(backdrop);
    }


    public void PlayerIndexChanged(int index)
    {
        // Player needs at least four entries and index must be 0–3; the shown slot is remembered
        // in num for PlayerChanged.
        for(int i = 0; i < 4; i++)
        {
            Player[i].SetActive(false);
        }
        Player[index].SetActive(true);
        num = index;
    }

    public void Init()
    {
        for(int i = 0; i < 4; i++)
        {
            Player[i].SetActive(false);
        }
        PhoneLogo.SetActive(false);
        clientObj.SetActive(true);
        Player[csplobby.i_PlayerID].SetActive(true);
        num = csplobby.i_PlayerID;
    }

    void Update()
    {
        // A negative id means no slot is assigned yet, so the background is left alone; otherwise
        // the id indexes LobbyImage on every frame.
        if (csplobby.i_PlayerID >= 0)
        {
            backGround.sprite = LobbyImage[csplobby.i_PlayerID];
        }
    }

    public void GetMessageName(int index)
    {
        // A Return press or a non-empty box sends the typed text with a Right: suffix, e.g. player
        // 2 typing abc sends "SendName,2,abc,Right:". With an empty box and no Return, the last
        // saved name is sent with End: and put back into the box. Only index 1 sends anything, and
        // both paths reveal the ready button.
        if (Input.GetKeyDown(KeyCode.Return) || inputBox.text.Length > 0)
        {
            if (inputBox.text != null && inputText.text != null)
            {
                saveString = inputBox.text;
                if (index == 1)
                {
                    csplobby.SendToHost("SendName," + csplobby.i_PlayerID + "," + saveString + ",Right:");
                    ClientReadyBtn.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            if (index == 1)
            {
                csplobby.SendToHost("SendName," + csplobby.i_PlayerID + "," + saveString + ",End:");
                inputBox.text = saveString;
                ClientReadyBtn.gameObject.SetActive(true);
            }
        }
    }

    public void UIReadyBtn()
    {
        // Each press flips between ready (sprite 1) and waiting (sprite 0) and reports the
        // matching lobby state.
        if (!bReady)
        {
            bReady = true;
            ClientReadyBtn.image.sprite = ClientReadySprite[1];
			UXLib.UXClientController.Instance.SetPlayerState(UXLib.User.UXUser.LobbyState.Ready);
        }
        else
        {
            bReady = false;
            ClientReadyBtn.image.sprite = ClientReadySprite[0];
			UXLib.UXClientController.Instance.SetPlayerState(UXLib.User.UXUser.LobbyState.Wait);
        }
    }

    public void SendQR()
    {
        csplobby.SendToHost("qr");
    }



    public void PlayerChanged()
    {
        // Hides all four slots, then shows the one for the current id and syncs the background and
        // num to it.
        for(int i = 0; i < 4; i++)
        {
            Player[i].SetActive(false);
        }

        Player[num].SetActive(false);
        Player[csplobby.i_PlayerID].SetActive(true);
        backGround.sprite = LobbyImage[csplobby.i_PlayerID];
        num = csplobby.i_PlayerID;
    }

    public void OnPurchaseSuccess()
    {
		UXPlayerController.Instance.IsPremium = true;
    }
}
