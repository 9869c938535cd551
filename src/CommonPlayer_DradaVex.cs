/*
 * Shows the character and stand objects for each connected player and lays them out when the scene
 * starts. Awake hides all four pairs. Start reads the lobby host found by the name "_CSPLobby" and
 * activates the pair whose index each connected slot of UserConnectState holds. It then places
 * those pairs across the screen according to iPlayerCount. Each character index has its own fixed
 * Y offset for the character and X offset for the stand, added on top of the slot position.
 * LeaveUser hides a single pair later on.
 */
using UnityEngine;

public class CommonPlayer_DradaVex : MonoBehaviour
{
    /// <summary>
    /// Lobby host located in Start; its UserConnectState maps each of four slots to a character
    /// index, with -1 marking an empty slot.
    /// </summary>
    LobbyHost_DradaVex csplobby;

    /// <summary>
    /// Both arrays are indexed by character index and need at least four entries, because Awake and
    /// the four-player layout touch indices 0 to 3.
    /// </summary>
    public GameObject[] characterObj;
    public GameObject[] standObj;
    /// <summary>
    /// Hides all four pairs so that Start can activate only the connected ones.
    /// </summary>
    private void Awake()
    {
        for(int i = 0; i< 4; i++)
        {
            characterObj[i].SetActive(false);
            standObj[i].SetActive(false);
        }
    }
    /// <summary>
    /// Hides the pair at userIndex in both arrays.
    /// </summary>
    public void LeaveUser(int userIndex)
    {
        characterObj[userIndex].SetActive(false);
        standObj[userIndex].SetActive(false);
    }
    void Start()
    {
        // Find matches the object by its exact name, so Start depends on an object with that name
        // existing in the loaded scene.
        csplobby = GameObject.Find("_CSPLobby").GetComponent<LobbyHost_DradaVex>();

        for(int i = 0; i < 4; i++)
        {
            // The value stored in a slot selects the pair, not the slot number itself, so slot 0
            // can show character 2.
            if(csplobby.UserConnectState[i] != -1)
            {
                characterObj[csplobby.UserConnectState[i]].SetActive(true);
                standObj[csplobby.UserConnectState[i]].SetActive(true);
            }
        }

        // The screen x positions depend on how many players the lobby reports. A count outside 1
        // to 4 leaves every pair where the scene placed it.
        switch(csplobby.iPlayerCount)
        {
            case 1:
                for(int i = 0; i<4; i++)
                {
                    if(csplobby.UserConnectState[i] != -1)
                    {
                        float fCrocodilePosY = 0f;
                        float fStandPosX = 0f;
                        // Per-character offsets: index 0 adds nothing; 1 lowers the character by
                        // 2.5 and shifts its stand 4 left; 2 raises it by 21; 3 raises it by 18
                        // and shifts the stand 1.6 left.
                        switch (csplobby.UserConnectState[i])
                        {
                            case 0:
                                fCrocodilePosY = 0f;
                                fStandPosX = 0;
                                break;
                            case 1:
                                fCrocodilePosY = -2.5f;
                                fStandPosX = -4f;
                                break;
                            case 2:
                                fCrocodilePosY = 21f;
                                fStandPosX = 0;
                                break;
                            case 3:
                                fCrocodilePosY = 18f;
                                fStandPosX = -1.6f;
                                break;
                        }
                        // With one player, the character sits at x 0 and its stand at x 25 plus
                        // the offset, y 82. For example, character 1 goes to (0, -2.5) and its
                        // stand to (21, 82).
                        characterObj[csplobby.UserConnectState[i]].transform.localPosition = new Vector3(0, 0 + fCrocodilePosY, 0);
                        standObj[csplobby.UserConnectState[i]].transform.localPosition = new Vector3(25+fStandPosX, 82, 0);
                    }
                }
                break;
            case 2:
                // a counts placed players in slot order: the first connected slot goes left at x
                // -465 and every later one goes right at x 415, with stands 25 further right. For
                // example, characters 1 then 3 go to (-465, -2.5) with stand (-444, 82), and (415,
                // 18) with stand (438.4, 82).
                int a = 0;
                for(int i = 0; i<4; i++)
                {
                    if(csplobby.UserConnectState[i] != -1)
                    {
                        float fCrocodilePosY = 0f;
                        float fStandPosX = 0f;
                        switch (csplobby.UserConnectState[i])
                        {
                            case 0:
                                fCrocodilePosY = 0f;
                                fStandPosX = 0;
                                break;
                            case 1:
                                fCrocodilePosY = -2.5f;
                                fStandPosX = -4f;
                                break;
                            case 2:
                                fCrocodilePosY = 21f;
                                fStandPosX = 0;
                                break;
                            case 3:
                                fCrocodilePosY = 18f;
                                fStandPosX = -1.6f;
                                break;
                        }
                        if (a == 0)
                        {
                            characterObj[csplobby.UserConnectState[i]].transform.localPosition = new Vector3(-465f, 0 + fCrocodilePosY, 0);
                            standObj[csplobby.UserConnectState[i]].transform.localPosition = new Vector3(-440+fStandPosX, 82, 0);
                        }
                        else
                        {
                            characterObj[csplobby.UserConnectState[i]].transform.localPosition = new Vector3(415f, 0 + fCrocodilePosY, 0);
                            standObj[csplobby.UserConnectState[i]].transform.localPosition = new Vector3(440+fStandPosX, 82, 0);
                        }
                        a++;
                    }
                }
                break;
            case 3:
                // check assigns left, centre and right spots in slot order at x -625, -25 and 575,
                // each with its stand 25 to the right. A fourth connected player would be
                // activated but not moved.
                int check = 0;
                for(int i = 0; i<4; i++)
                {
                    if (csplobby.UserConnectState[i] != -1)
                    {
                        float fCrocodilePosY = 0f;
                        float fStandPosX = 0f;
                        switch (csplobby.UserConnectState[i])
                        {
                            case 0:
                                fCrocodilePosY = 0f;
                                fStandPosX = 0;
                                break;
                            case 1:
                                fCrocodilePosY = -2.5f;
                                fStandPosX = -4f;
                                break;
                            case 2:
                                fCrocodilePosY = 21f;
                                fStandPosX = 0;
                                break;
                            case 3:
                                fCrocodilePosY = 18f;
                                fStandPosX = -1.6f;
                                break;
                        }
                        if (check == 0)
                        {
                            characterObj[csplobby.UserConnectState[i]].transform.localPosition = new Vector3(-625f, 0 + fCrocodilePosY, 0);
                            standObj[csplobby.UserConnectState[i]].transform.localPosition = new Vector3(-600+fStandPosX, 82, 0);
                        }
                        else if (check == 1)
                        {
                            characterObj[csplobby.UserConnectState[i]].transform.localPosition = new Vector3(-25f, 0 + fCrocodilePosY, 0);
                            standObj[csplobby.UserConnectState[i]].transform.localPosition = new Vector3(0 + fStandPosX, 82, 0);
                        }
                        else if (check == 2)
                        {
                            characterObj[csplobby.UserConnectState[i]].transform.localPosition = new Vector3(575, 0 + fCrocodilePosY, 0);
                            standObj[csplobby.UserConnectState[i]].transform.localPosition = new Vector3(600 + fStandPosX, 82, 0);
                        }
                        check++;
                    }
                }
                break;
            case 4:
                // With four players, every pair gets a fixed spot written out directly, about 480
                // apart. These spots ignore UserConnectState and the offset table.
                characterObj[0].transform.localPosition = new Vector3(-719, 0, 0);
                characterObj[1].transform.localPosition = new Vector3(-237, -2.5f, 0);
                characterObj[2].transform.localPosition = new Vector3(244, 22, 0);
                characterObj[3].transform.localPosition = new Vector3(720, 18, 0);

                standObj[0].transform.localPosition = new Vector3(-695, 82, 0);
                standObj[1].transform.localPosition = new Vector3(-217, 82, 0);
                standObj[2].transform.localPosition = new Vector3(265, 82, 0);
                standObj[3].transform.localPosition = new Vector3(745, 82, 0);
                break;
        }
    }
}
