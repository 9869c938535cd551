/*
 * Types one tutorial paragraph, chosen by index in Awake, into m_Text letter by letter and runs a
 * 30-second countdown beside it. Whichever comes first, the countdown reaching zero or a
 * SkipString call, starts StartGame on the ReadyObject's tutorial manager. bTouch then stops any
 * later SkipString call from starting it again. Start also sends "TutoSkip" to the first connected
 * user slot.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class CommonTutorialString_DradaVex : MonoBehaviour
{
	public Text m_Text;

	StringBuilder m_Builder;

	/// <summary>
	/// Holds a single entry. Awake fills it by index, and index values outside 0 to 4 leave it
	/// null.
	/// </summary>
	string[] m_DialogList = new string[1];

	float ElapsedTime;
	int m_EndIndex;
	int m_ListIndex;

	bool bTouch;

    public int index;

    LobbyHost_DradaVex csplobby;
    public Text tapTime;
    int _time;

    void Awake()
    {
        csplobby = GameObject.Find("_CSPLobby").GetComponent<LobbyHost_DradaVex>();
        switch (index) 
        {
            case 0:
                m_DialogList[0] = " This game puts your mathematical skills to the test.\n You can choose if an answer is right or wrong by swiping either left or right. \n Only one can be the God of Math, show me that you got what it takes! ;) ";
                break;
            case 1:
                m_DialogList[0] = "This game puts your common knowledge to the test.\n Match the correct answer by swiping in any of the four directions. \n Keep your eyes on the game at all cost, don't even think about blinking! ";
                break;
            case 2:
                m_DialogList[0] = " This game challenges your choosing abilities. \n Sort out whether a card matches the topic by swiping left or right.\n Be slow and steady about it, but preferably not slow at all. Got it? ";
                break;
            case 3:
                m_DialogList[0] = " This game puts your spatial perception skills to the limit.\n Swip your way to the card matching with the number of blocks on screen.\n Too difficult, you say? Just give up, I say. ";
                break;
            case 4:
                m_DialogList[0] = " This game puts your memory to the test.\n Select the cat that reaches for the fish the most times.\n  'It's not the cat that matters, but the fish '- Someone old, and wise. ";
                break;
        }
        
    }

	void Start()
	{
		m_Builder = new StringBuilder();
		m_Builder.Remove(0, m_Builder.Length);

		ElapsedTime = 1.0f;
		m_EndIndex = 1;
		m_ListIndex = 0;
		m_Builder.Append(m_DialogList[m_ListIndex]);
		// Only the first slot whose UserConnectState is not -1 gets "TutoSkip". If no slot is
		// connected, nothing is sent.
		for (int i = 0; i < 4; i++)
		{
			if (csplobby.UserConnectState[i] != -1)
			{
				csplobby.SendTo(i, "TutoSkip");
				break;
			}
		}
		StartCoroutine("stringText");
		StartCoroutine("SkipTime");
	}
	IEnumerator stringText()
	{
		while (true)
		{
            yield return new WaitForSeconds(0.001f);
			m_Text.text = m_Builder.ToString(0, m_EndIndex);
			
			// ElapsedTime starts at 1, so the first pass shows one character. With Unity's default
			// fixedDeltaTime of 0.02 it grows by 0.3 per pass, so a new character appears about
			// every 3 to 4 passes.
			ElapsedTime += Time.fixedDeltaTime * 15;
			
			m_EndIndex = (int)ElapsedTime;
			
			// Clamped to the full length once the whole text is out, after which the typing
			// coroutine is stopped by name.
			if (m_EndIndex >= m_Builder.Length)
			{
				m_EndIndex = m_Builder.Length;
                
                StopCoroutine("stringText");
                yield return new WaitForSeconds(0.1f);
			}
			// A click reveals the whole paragraph at once by jumping both counters to the end.
			if (Input.GetMouseButtonDown(0))
			{

				ElapsedTime = m_Builder.Length;
				m_EndIndex = m_Builder.Length;
			}
		
		}
    }

    IEnumerator SkipTime() 
    {
        // Counts from 30 down to 0 and shows each number for a second, so StartGame follows about
        // 31 s later unless SkipString runs first.
        for (int i = 30; i>=0; i--)
        {
            _time = i;
            tapTime.text = _time.ToString();
            yield return new WaitForSeconds(1.0f);
        }
        bTouch = true;
        GameObject.Find("ReadyObject").GetComponent<CommonTutorialManager_DradaVex>().StartCoroutine("StartGame");
        StopCoroutine("SkipTime");
    }

	public void SkipString()
	{
		AudioManager_DradaVex.GetInstance().SoundStrat("Tuto");
		if (bTouch == false)
		{
			bTouch = true;
			// Finishes the typing and zeroes the countdown before starting the game, so the screen
			// matches a completed tutorial.
			ElapsedTime = m_Builder.Length;
			m_EndIndex = m_Builder.Length;
            tapTime.text = "0";
            StopCoroutine("SkipTime");
            GameObject.Find("ReadyObject").GetComponent<CommonTutorialManager_DradaVex>().StartCoroutine("StartGame");
		}
	}
}
