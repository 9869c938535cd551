/*
 * Turns a touch or mouse drag into a direction message for the host and shows this player's
 * controller image. On press, Update records the start point, and when bSkip is set the main user
 * sends "Skip". On release it computes the drag angle and passes it to Swipe. During play Swipe
 * sends sendString plus a direction code; once bResult is set, the main user sends "Retry" or
 * "Select" instead. Start and ResultState both choose sprites by csplobby.i_PlayerID, so Awake
 * must find the lobby first.
 */
using UnityEngine;
using UnityEngine.UI;

public class PSSwipe_DradaVex : MonoBehaviour
{
    /// <summary>
    /// Found by name in Awake; every sprite choice and every send depends on it.
    /// </summary>
    private LobbyClient csplobby;
    private Vector3 downpos;
    private Vector3 upPos;
    private string logstring = null;

    private CanvasScaler scaler;

    //스와이프 정보를 보내준다.
    public string sendString;

    public bool bSkip = false;
    public bool bResult = false;
    public Sprite[] Swipe2Image;
    public Sprite[] Swipe4Image;
    /// <summary>
    /// 2 accepts only left and right drags, 4 also accepts up and down; Start also uses it to
    /// choose Swipe2Image over Swipe4Image.
    /// </summary>
    public int Type;

    public Image SwipeObj;

    /// <summary>
    /// Player IDs outside 0 to 3 leave the image unchanged, and the main user always ends with
    /// ResultImage[0] whatever its ID.
    /// </summary>
    public void ResultState()
    {
        switch (csplobby.i_PlayerID)
        {
            case 0:
                GameObject.Find("Image").GetComponent<Image>().sprite = ResultImage[0];
                break;

            case 1:
                GameObject.Find("Image").GetComponent<Image>().sprite = ResultImage[1];
                break;

            case 2:
                GameObject.Find("Image").GetComponent<Image>().sprite = ResultImage[2];
                break;

            case 3:
                GameObject.Find("Image").GetComponent<Image>().sprite = ResultImage[3];
                break;
        }

        if (csplobby.bMainUser)
        {
            GameObject.Find("Image").GetComponent<Image>().sprite = ResultImage[0];
        }
        
    }

    public Sprite[] ResultImage;

    void Awake()
    {
        csplobby = GameObject.Find("_CSPLobby").GetComponent<LobbyClient>();
        scaler = GetComponentInParent<CanvasScaler>();
    }

    void Start()
    {
        switch (csplobby.i_PlayerID)
        {
            case 0:
                if (Type == 2)
                    GameObject.Find("Image").GetComponent<Image>().sprite = Swipe2Image[0];
                else
                    GameObject.Find("Image").GetComponent<Image>().sprite = Swipe4Image[0];
                break;

            case 1:
                if (Type == 2)
                    GameObject.Find("Image").GetComponent<Image>().sprite = Swipe2Image[1];
                else
                    GameObject.Find("Image").GetComponent<Image>().sprite = Swipe4Image[1];
                break;

            case 2:
                if (Type == 2)
                    GameObject.Find("Image").GetComponent<Image>().sprite = Swipe2Image[2];
                else
                    GameObject.Find("Image").GetComponent<Image>().sprite = Swipe4Image[2];
                break;

            case 3:
                if (Type == 2)
                    GameObject.Find("Image").GetComponent<Image>().sprite = Swipe2Image[3];
                else
                    GameObject.Find("Image").GetComponent<Image>().sprite = Swipe4Image[3];
                break;
        }
        
    }

    public Sprite[] SwipeSprite;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Scales each axis from screen pixels to the canvas reference resolution.
            downpos = new Vector2(Input.mousePosition.x * scaler.referenceResolution.x / Screen.width,
                                  Input.mousePosition.y * scaler.referenceResolution.y / Screen.height);

            // The press still counts as a drag start, so its release is also handled as a swipe.
            if (bSkip)
            {
                if (csplobby.bMainUser)
                    csplobby.SendToHost("Skip");
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            upPos = new Vector2(Input.mousePosition.x * scaler.referenceResolution.x / Screen.width,
                                  Input.mousePosition.y * scaler.referenceResolution.y / Screen.height);

            // Start minus end, so this vector points opposite to the drag.
            float boostX = downpos.x - upPos.x;
            float boostY = downpos.y - upPos.y;

            // Arguments are x then y, so 0 degrees is a downward drag. Example: a drag to the
            // right gives boostX negative and boostY 0, so Atan2 is -90 degrees, corrected to 270.
            // A tap without movement gives 0.
            float angle = Mathf.Atan2(boostX, boostY); // returns value in radians

            float degree = angle * (180 / Mathf.PI);

            if (degree < 0)
                degree += 360;

            Swipe(degree);
        }


    }

    //원스와이프.
    void Swipe(float angle)
    {
        // The sprite is shown even when the angle falls in a gap between sectors and nothing is
        // sent.
        SwipeObj.enabled = true;

        if (!bResult)
        {
            // Left drag sends 1, right sends 2, down sends 0 and up sends 3; angles in the gaps
            // 50-60, 120-130, 230-240 and 300-310 send nothing.
            if (angle >= 60 && angle <= 120)
            {
                SwipeObj.sprite = SwipeSprite[2];
                csplobby.SendToHost(sendString + ",1");
            }
            else if (angle >= 240 && angle <= 300)
            {
                SwipeObj.sprite = SwipeSprite[3];
                csplobby.SendToHost(sendString + ",2");
            }
            else if (angle >= 310 || angle <= 50)
            {
                // Down drag, or a tap without movement; ignored when Type is 2.
                if (Type == 4)
                {
                    SwipeObj.sprite = SwipeSprite[1];
                    csplobby.SendToHost(sendString + ",0");
                }
            }
            else if (angle >= 130 && angle <= 230)
            {
                if (Type == 4)
                {
                    SwipeObj.sprite = SwipeSprite[0];
                    csplobby.SendToHost(sendString + ",3");
                }
            }
        }
        else
        {
            // On the result screen only left and right count, and only the main user sends
            // anything.
            if (angle >= 60 && angle <= 120)
            {
                logstring = "Left";

                if (csplobby.bMainUser)
                    csplobby.SendToHost("Retry");
            }
            else if (angle >= 240 && angle <= 300)
            {
                logstring = "Right";

                if (csplobby.bMainUser)
                    csplobby.SendToHost("Select");
            }
        }
    }


}
