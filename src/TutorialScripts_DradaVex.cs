/*
 * Sets the tutorial animation state and swaps the touch and swipe button sprites on press and
 * release.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialScripts_DradaVex : MonoBehaviour
{
    public Sprite[] touchBtn;

    public int Index;

    void Awake()
    {
        // Index 0 selects STATE 0; any other value selects 1.
        if (Index == 0)
        {
            gameObject.GetComponent<Animator>().SetInteger("STATE", 0);
        }
        else
        {
            gameObject.GetComponent<Animator>().SetInteger("STATE", 1);
        }
    }



    //터치누를때 -> 버튼으로 들어가야될 함수
    public void TouchDown()
    {
        // touchBtn[0] and [1] are the released and pressed touch sprites; [2] and [3] are used for
        // the object named Left.
        GameObject.Find("TouchBtn").GetComponent<Image>().sprite = touchBtn[1];
    }

    // 터치뗄때-> 버튼으로 들어가야될 함수
    public void TouchUp()
    {
        GameObject.Find("TouchBtn").GetComponent<Image>().sprite = touchBtn[0];
    }

    // 스워프 누를때-> 버튼으로 들어가야될 함수
    public void SwipeDown()
    {
        GameObject.Find("Left").GetComponent<Image>().sprite = touchBtn[2];
    }

    // 스워프 . 뗄때-> 버튼으로 들어가야될 함수
    public void SwipeUp()
    {
        GameObject.Find("Left").GetComponent<Image>().sprite = touchBtn[3];
    }


}
