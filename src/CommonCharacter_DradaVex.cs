/*
 * Drives one player character's reaction to penalty hits and wins: its animations, its sounds, a
 * three-heart display and a stone-break sequence once health runs out. Hits arrive through
 * OnCollisionEnter2D from objects tagged "penalty". Each hit takes a heart, turns the collider off
 * for one second and then hides the active penalty object. hp holds the live heart count. hpIndex
 * records which heart was lost last and steers both the restore that WinTime does after three wins
 * and the revival that SetChkNum counts. StoneBroken shakes the character and calls Change to
 * spawn falling fragments, and BrokenAlpah later removes them.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class CommonCharacter_DradaVex : MonoBehaviour
{
    public Animator anim;
    /// <summary>
    /// Counts WinkTime calls and is reset to 0 on every third call.
    /// </summary>
    public int index;
    /// <summary>
    /// Prefix for every animator state name and for the animator integer parameter; for example,
    /// the idle state is played as animString + "Idle".
    /// </summary>
    public string animString;
    /// <summary>
    /// Picks the fragment sprite set in Change (0 to 3 select P1 to P4) and the penaltyObj entry
    /// that PenaltyDisable hides.
    /// </summary>
    public int penaltyNum;
    public GameObject[] penaltyObj;
    /// <summary>
    /// Set to 1 by a win or a penalty hit and back to 0 by SetChkNum; read through GetChkNum.
    /// </summary>
    public int chkNum;

    public AudioClip adWin;
    public AudioClip adPenlaty;

    public float playerScale;
    public float penaltyScale;

    Vector3 pos;

    public Animator heart;
    /// <summary>
    /// Live heart count, 3 after Awake; a hit lowers it only while it is above 0.
    /// </summary>
    int hp;
    /// <summary>
    /// When this is 1, losing the last heart starts StoneBroken straight from the collision, and
    /// StoneBroken itself gives back one heart after 3 seconds.
    /// </summary>
    public int GameType;
    /// <summary>
    /// Makes IdleTime play Upset instead of Idle.
    /// </summary>
    bool StoneType;
    /// <summary>
    /// Records which heart went last: 3 after a hit at 3 hearts, 2 after a hit at 2 hearts, 0 after
    /// a hit at 1 heart. It starts at 4, which matches no case in WinTime, so wins restore nothing
    /// until a heart has been lost.
    /// </summary>
    int hpIndex;
    /// <summary>
    /// Wins since the last hit; every third win restores hearts and resets this counter.
    /// </summary>
    int winIndex;

    public GameObject failEffect;
    /// <summary>
    /// Set when the last heart is lost and cleared again once the fragments are removed.
    /// </summary>
    public bool bThird;
    public Sprite[] brokenSprite;
    /// <summary>
    /// Fragments spawned by the latest Change; Change clears the list before it fills it.
    /// </summary>
    List<GameObject> brokenList = new List<GameObject>();

    private void Awake()
    {
        hp = 3;
        hpIndex = 4;

        // Time.timeScale is global, so this resets the speed of the whole game, not just this
        // object.
        Time.timeScale = 1.0f;
    }
    private void OnEnable()
    {
        playerScale = 1.0f;
        penaltyScale = 1.0f;
        // Each enable resets both scale values to 1 and puts the animator back in the idle state.
        anim.Play(animString + "Idle");

        pos = gameObject.transform.localPosition;
    }

    public void WinkTime()
    {
        index++;
        // Only every third call winks. Random.Range with int arguments excludes the upper bound,
        // so i is 0 or 1 and each wink style has an even chance.
        if(index == 3)
        {
            int i = Random.Range(0, 2);
            if(i == 1)
            {
                anim.Play(animString + "Wink");
            }
            else
                anim.Play(animString + "DoubleWink");

            index = 0;
        }
    }
    public int GetChkNum()
    {
        return chkNum;
    }
    public void SetChkNum()
    {
        // While hp is 0, each call advances hpIndex instead of clearing chkNum. A hit at one heart
        // leaves hpIndex at 0, so the second call after that hit reaches 2. That call starts the
        // stone break, shows one heart again and raises hp to 1. The activeSelf check matters
        // because Unity will not start a coroutine on an inactive object.
        if (hp == 0)
        {
            hpIndex++;
            if(hpIndex == 2 && gameObject.activeSelf == true)
            {                
                StartCoroutine("StoneBroken");
                heart.Play("Plus1");
                chkNum = 0;
                hpIndex = 0;
                hp = hp + 1;
            }
        }
        else
            chkNum = 0;
    }

    //돌 깨지는 코루틴 시작
    IEnumerator StoneBroken()
    {
        // For GameType 1 the shake is held back by 3 seconds, and one heart is restored before it
        // starts.
        if(GameType == 1) // 3조각일 때 깨지고 뒤로바로 나와야해서
        {
            yield return new WaitForSeconds(3);
            hp = 1;
            heart.Play("Plus1");
        }

        // fx keeps the resting x so that every third step, and the end of the loop, can snap back
        // to it.
        float fx = transform.localPosition.x;
        for (int i = 0; i < 28; i++) // 진동 처리
        {
            // Offsets grow with i, so the jolts widen: i = 1 moves +0.5, i = 2 returns to fx, i =
            // 3 moves -1.5 and i = 4 moves +2. Twenty-eight steps of 0.03 seconds last about 0.84
            // seconds.
            if (i % 3 == 1)
                transform.localPosition = new Vector3(transform.localPosition.x + i * 0.5f, transform.localPosition.y, 0);
            else if (i % 3 == 0)
                transform.localPosition = new Vector3(transform.localPosition.x + -i * 0.5f, transform.localPosition.y, 0);
            else if (i % 3 == 2)
                transform.localPosition = new Vector3(fx, transform.localPosition.y, 0);

            // Fragments appear partway through the shake, at step 15.
            if (i == 15)
            {
                Change();
            }
            yield return new WaitForSeconds(0.03f);
        }
        transform.localPosition = new Vector3(fx, transform.localPosition.y, 0);

        StopCoroutine("ShakePlayer");
    }

    void Change() //돌 깨기
    {
        // penaltyNum 0 to 3 picks the sprite prefix P1 to P4 under Resources/Broken, with suffixes
        // 0 to 4 for the five fragments. Each fragment is a UI Image with a Rigidbody2D at
        // gravityScale 5, centred on this object. Any other penaltyNum spawns nothing.
        brokenList.Clear();
        switch (penaltyNum)
        {
            case 0:
                for (int i = 0; i < 5; i++)
                {
                    GameObject broken = new GameObject();
                    broken.AddComponent<Image>();
                    broken.AddComponent<Rigidbody2D>();

                    // Instantiate makes a separate copy of the loaded sprite, and BrokenAlpah
                    // destroys that copy along with the fragment.
                    broken.GetComponent<Image>().sprite = Instantiate(Resources.Load("Broken/P1Broken" + i.ToString(), typeof(Sprite))) as Sprite;
                    broken.transform.SetParent(transform);
                    broken.transform.localScale = new Vector3(1, 1, 2);
                    broken.transform.localPosition = new Vector3(0, 0, 0);
                    // SetNativeSize sizes the fragment to its sprite's pixel dimensions.
                    broken.GetComponent<Image>().SetNativeSize();
                    broken.GetComponent<Rigidbody2D>().gravityScale = 5;
                    // Velocities fan out symmetrically: fragments 0 and 4 fly sideways at ±10, 1
                    // and 3 at ±3.75 with more lift, and 2 goes straight up at 17.5. Fragments 0
                    // to 2 become first siblings, so they draw behind the character and its other
                    // children. Fragments 3 and 4 stay last and draw in front.
                    switch (i)
                    {
                        case 0:
                            broken.transform.SetParent(transform);
                            broken.GetComponent<RectTransform>().SetAsFirstSibling();
                            broken.GetComponent<Rigidbody2D>().velocity = new Vector3(-10, 7.5f);
                            break;
                        case 1:
                            broken.transform.SetParent(transform);
                            broken.GetComponent<RectTransform>().SetAsFirstSibling();
                            broken.GetComponent<Rigidbody2D>().velocity = new Vector3(-3.75f, 15f);
                            break;
                        case 2:
                            broken.transform.SetParent(transform);
                            broken.GetComponent<RectTransform>().SetAsFirstSibling();
                            broken.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 17.5f);
                            break;
                        case 3:
                            broken.GetComponent<Rigidbody2D>().velocity = new Vector3(3.75f, 15f);
                            break;
                        case 4:
                            broken.GetComponent<Rigidbody2D>().velocity = new Vector3(10, 7.5f);
                            break;
                    }
                    brokenList.Add(broken);// 조각 저장
                }
                break;
            case 1:
                for (int i = 0; i < 5; i++)   // 2번째 캐릭 부서지는 부분
                {
                    GameObject broken = new GameObject();
                    broken.AddComponent<Image>();
                    broken.AddComponent<Rigidbody2D>();

                    broken.GetComponent<Image>().sprite = Instantiate(Resources.Load("Broken/P2Broken" + i.ToString(), typeof(Sprite))) as Sprite;
                    broken.transform.SetParent(transform);
                    broken.transform.localScale = new Vector3(1, 1, 1);
                    broken.transform.localPosition = new Vector3(0, 0, 0);
                    broken.GetComponent<Image>().SetNativeSize();
                    broken.GetComponent<Rigidbody2D>().gravityScale = 5;
                    switch (i)
                    {
                        case 0:
                            broken.transform.SetParent(transform);
                            broken.GetComponent<RectTransform>().SetAsFirstSibling();
                            broken.GetComponent<Rigidbody2D>().velocity = new Vector3(-10, 7.5f);
                            break;
                        case 1:
                            broken.transform.SetParent(transform);
                            broken.GetComponent<RectTransform>().SetAsFirstSibling();
                            broken.GetComponent<Rigidbody2D>().velocity = new Vector3(-3.75f, 15f);
                            break;
                        case 2:
                            broken.transform.SetParent(transform);
                            broken.GetComponent<RectTransform>().SetAsFirstSibling();
                            broken.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 17.5f);
                            break;
                        case 3:
                            broken.GetComponent<Rigidbody2D>().velocity = new Vector3(3.75f, 15f);
                            break;
                        case 4:
                            broken.GetComponent<Rigidbody2D>().velocity = new Vector3(10, 7.5f);
                            break;
                    }
                    brokenList.Add(broken);// 조각 저장
                }
                break;
            case 2:
                for (int i = 0; i < 5; i++)   // 3번째 캐릭 부서지는 부분
                {
                    GameObject broken = new GameObject();
                    broken.AddComponent<Image>();
                    broken.AddComponent<Rigidbody2D>();

                    broken.GetComponent<Image>().sprite = Instantiate(Resources.Load("Broken/P3Broken" + i.ToString(), typeof(Sprite))) as Sprite;
                    broken.transform.SetParent(transform);
                    broken.transform.localScale = new Vector3(1, 1, 1);
                    broken.transform.localPosition = new Vector3(0, 0, 0);
                    broken.GetComponent<Image>().SetNativeSize();
                    broken.GetComponent<Rigidbody2D>().gravityScale = 5;
                    switch (i)
                    {
                        case 0:
                            broken.transform.SetParent(transform);
                            broken.GetComponent<RectTransform>().SetAsFirstSibling();
                            broken.GetComponent<Rigidbody2D>().velocity = new Vector3(-10, 7.5f);
                            break;
                        case 1:
                            broken.transform.SetParent(transform);
                            broken.GetComponent<RectTransform>().SetAsFirstSibling();
                            broken.GetComponent<Rigidbody2D>().velocity = new Vector3(-3.75f, 15f);
                            break;
                        case 2:
                            broken.transform.SetParent(transform);
                            broken.GetComponent<RectTransform>().SetAsFirstSibling();
                            broken.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 17.5f);
                            break;
                        case 3:
                            broken.GetComponent<Rigidbody2D>().velocity = new Vector3(3.75f, 15f);
                            break;
                        case 4:
                            broken.GetComponent<Rigidbody2D>().velocity = new Vector3(10, 7.5f);
                            break;
                    }
                    brokenList.Add(broken);// 조각 저장
                }
                break;
            case 3:
                for (int i = 0; i < 5; i++)   // 4번째 캐릭 부서지는 부분
                {
                    GameObject broken = new GameObject();
                    broken.AddComponent<Image>();
                    broken.AddComponent<Rigidbody2D>();

                    broken.GetComponent<Image>().sprite = Instantiate(Resources.Load("Broken/P4Broken" + i.ToString(), typeof(Sprite))) as Sprite;
                    broken.transform.SetParent(transform);
                    broken.transform.localScale = new Vector3(1, 1, 1);
                    broken.transform.localPosition = new Vector3(0, 0, 0);
                    broken.GetComponent<Image>().SetNativeSize();
                    broken.GetComponent<Rigidbody2D>().gravityScale = 5;
                    switch (i)
                    {
                        case 0:
                            broken.transform.SetParent(transform);
                            broken.GetComponent<RectTransform>().SetAsFirstSibling();
                            broken.GetComponent<Rigidbody2D>().velocity = new Vector3(-10, 7.5f);
                            break;
                        case 1:
                            broken.transform.SetParent(transform);
                            broken.GetComponent<RectTransform>().SetAsFirstSibling();
                            broken.GetComponent<Rigidbody2D>().velocity = new Vector3(-3.75f, 15f);
                            break;
                        case 2:
                            broken.transform.SetParent(transform);
                            broken.GetComponent<RectTransform>().SetAsFirstSibling();
                            broken.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 17.5f);
                            break;
                        case 3:
                            broken.GetComponent<Rigidbody2D>().velocity = new Vector3(3.75f, 15f);
                            break;
                        case 4:
                            broken.GetComponent<Rigidbody2D>().velocity = new Vector3(10, 7.5f);
                            break;
                    }
                    brokenList.Add(broken);// 조각 저장
                }
                break;
        }

        // Cleanup of the fragments is started right after they are launched.
        StartCoroutine("BrokenAlpah");
    }

    /// <summary>
    /// Plays the Won2 animation and the win sound and marks the character as broken for IdleTime.
    /// After 1.3 seconds it clears bThird and destroys five fragments with their sprite copies,
    /// which matches the five entries each case of Change adds.
    /// </summary>
    IEnumerator BrokenAlpah()
    {
        anim.Play(animString+"Won2");
        GetComponent <AudioSource>().PlayOneShot(adWin);
        StoneType = true;
        yield return new WaitForSeconds(1.3f);

        bThird = false; //3단계 실험 할 수 있게

        for(int i = 0; i< 5; i++) // 조각 삭제하기
        {
            Destroy(brokenList[i].GetComponent<Image>().sprite);
            Destroy(brokenList[i]);
        }
    }
    /// <summary>
    /// Sets the animator integer named animString to 10, then plays Upset if StoneType is set and
    /// Idle otherwise.
    /// </summary>
    public void IdleTime()
    {
        //힌트 seqennce 끝나거나 올바르게 순서를 끝냈을 때
        if(StoneType == false)
        {
            anim.SetInteger(animString, 10);
            anim.Play(animString + "Idle");
        }
        else
        {
            anim.SetInteger(animString, 10);
            anim.Play(animString+"Upset");
        }
    }
    /// <summary>
    /// Plays the win animation and sound and sets chkNum. Every third win in a row without a hit
    /// restores hearts based on hpIndex. From 0 or 2 it shows two hearts and moves hpIndex to 3;
    /// from 3 it shows three hearts; from 4 it does nothing. For example, a hit at 2 hearts leaves
    /// hpIndex 2 and hp 1, three wins then give hp 2 and hpIndex 3, and three more give hp 3.
    /// </summary>
    public void WinTime()
    {
        anim.Play(animString+"Won");
        GetComponent<AudioSource>().PlayOneShot(adWin);
        chkNum = 1;

        winIndex++;
        if(winIndex == 3)
        {
            switch (hpIndex)
            {
                case 0:
                    heart.Play("Plus2");
                    hpIndex = 3;
                    hp = 2;
                    break;
                case 2:
                    heart.Play("Plus2");
                    hpIndex = 3;
                    hp = 2;
                    break;
                case 3:
                    heart.Play("Plus3");
                    hp = 3;
                    break;
            }
            winIndex = 0;
        }


        // A character still at hpIndex 0 or 2 keeps the upset pose in IdleTime. Once a restore
        // sets hpIndex to 3, it goes back to idle.
        if(hpIndex == 0 || hpIndex == 2)
            StoneType = true;
        else
            StoneType = false;
    }
    /// <summary>
    /// Adds one heart when hp is 1 or 2 and leaves hp at 0 or 3 unchanged; unlike WinTime it does
    /// not touch hpIndex.
    /// </summary>
    public void ThirdSuccess()
    {
        switch (hp)
        {
            case 1:
                heart.Play("Plus2");
                hp = 2;
                break;
            case 2:
                heart.Play("Plus3");
                hp = 3;
                break;
        }
    }
    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Hits are ignored once hp is 0, or when the other object is not tagged "penalty".
        if (hp == 0 || coll.gameObject.tag != "penalty")
        {
            return;
        }
            // A hit breaks the win streak that WinTime counts.
            winIndex = 0;

        chkNum = 1;

        anim.Play(animString + "Fail");
        GetComponent<AudioSource>().PlayOneShot(adPenlaty);
        // hpIndex is set from the heart count before the decrement, so it names the heart being
        // lost. Losing the last heart also sets bThird and, for GameType 1, starts the stone break
        // at once.
        if (hp == 3)
        {
            heart.Play("Heart3");
            hpIndex = 3;
        }

        else if(hp == 2)
        {
            anim.SetInteger(animString, 10);
            anim.Play(animString + "Upset");
            heart.Play("Heart2");

            hpIndex = 2;
        }

        else if (hp == 1)
        {
            heart.Play("Heart1");
            anim.SetInteger(animString, 10);
            anim.Play(animString + "Smoke");
            hpIndex = 0;
            bThird = true;
            if(GameType == 1) // 캐릭터 2개일 때 3개일 때
            {
                StartCoroutine("StoneBroken");
            }
        }

        hp--;

        // The fail effect becomes a child placed at the penalty's localPosition.x taken as it is,
        // at y 0 and at double scale.
        var main = Instantiate(failEffect, new Vector3(0, 0, 0), Quaternion.identity);
        main.transform.SetParent(transform);
        main.transform.localPosition = new Vector3(coll.transform.localPosition.x, 0);
        main.transform.localScale = new Vector3(2, 2, 2);

        // While the collider is off, no further hits register; PenaltyDisable turns it back on one
        // second later.
        gameObject.GetComponent<PolygonCollider2D>().enabled = false;
        Invoke("PenaltyDisable", 1f);
    }

    /// <summary>
    /// Turns the collider back on and hides the penalty object selected by penaltyNum.
    /// </summary>
    void PenaltyDisable()
    {
        gameObject.GetComponent<PolygonCollider2D>().enabled = true;
        penaltyObj[penaltyNum].SetActive(false);
    }
}
