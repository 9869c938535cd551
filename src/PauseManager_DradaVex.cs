/*
 * The phone's pause button, on the object named PauseButton. Its button method asks the host to
 * pause or resume, and the host's echo of "Pause" or "Resume" shows or hides the paused state.
 */
using UnityEngine;

public class PauseManager_DradaVex : MonoBehaviour
{
    LobbyClient csplobby;

    public GameObject pauseObj;
    bool bPause;

    void Awake()
    {
        csplobby = GameObject.Find("_CSPLobby").GetComponent<LobbyClient>();
    }

    public void PauseBtn()
    {
        if (!bPause)
        {
            csplobby.SendToHost("Pause");
        }
        else
        {
            csplobby.SendToHost("Resume");
        }
    }

    public void GetPause()
    {
        bPause = true;
        pauseObj.SetActive(true);
    }

    public void GetResume()
    {
        bPause = false;
        pauseObj.SetActive(false);
    }
}
