/*
 * Plays a destruction effect on one of four player figures, chosen by effectNum, which indexes
 * every array field. Start plays the adThunder clip and caches the Player transform that receives
 * flying fragments. PlayerInstance shows the overlay and shadow, PlyaerAlpha fades the overlay
 * out, and EndEffect hides both and starts ShakePlayer. Partway through the shake, Change spawns
 * five physics fragments and starts BrokenAlpah, which switches the animator state, parks the
 * figure at a fixed slot, then fades and destroys the fragments. Coroutines are started by name,
 * so renaming those methods stops them from running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LobbyEffect_DradaVex : MonoBehaviour
{

    /// <summary>
    /// Index into changePlayer, effectShadow and player; Change and BrokenAlpah only have cases for
    /// 0 to 3.
    /// </summary>
    public int effectNum; //현재 연출중인 번호

    public Image[] changePlayer;             //보라색 플레이어 연출
    public GameObject[] effectShadow;  //연출전 플레이어의 쉐도우
    public Transform[] player;             //현재 실행및 파괴중인 플레이어 
    public Sprite[] brokenSprite;          //파괴시킬 플레이어의 스프라이트
    public AudioClip adThunder;

    /// <summary>
    /// Parent for the first three fragments of each burst; looked up once in Start, so a scene
    /// without an object named Player throws there.
    /// </summary>
    private Transform Findplayer; //파괴시킬 블록을 담을 플레이어 찾기
    /// <summary>
    /// Holds the five fragments of the current burst; BrokenAlpah reads indexes 0 to 4 and destroys
    /// them.
    /// </summary>
    private List<GameObject> brokenList = new List<GameObject>(); //블럭이 파괴된 스프라이트 

    private void Start()
    {
        // Needs an AudioSource on this object; the clip plays once at 0.7 volume when the
        // component starts.
        GetComponent<AudioSource>().volume = 0.7f;
        GetComponent<AudioSource>().PlayOneShot(adThunder);
        Findplayer = GameObject.Find("Player").transform;
    }

    private void PlayerInstance()
    {
        changePlayer[effectNum].gameObject.SetActive(true);
        effectShadow[effectNum].gameObject.SetActive(true);
        // Resets alpha to full, so a previous fade to 0 does not leave the overlay invisible when
        // it is shown again.
        changePlayer[effectNum].color = new Color(1, 1, 1, 1);
    }

    //알파로 천천히 사라짐
    private IEnumerator PlyaerAlpha()
    {

        // Eleven steps take alpha from 1 down to 0 in tenths: i = 0 gives 1, i = 5 gives 0.5 and i
        // = 10 gives 0. Each 0.003 second wait lasts at least one frame, so the fade runs over
        // about eleven frames.
        for (int i = 0; i < 11; i++)
        {
            changePlayer[effectNum].color = new Color(1, 1, 1, 1 - (i / 10f));
            yield return new WaitForSeconds(0.003f);
        }
        StopCoroutine("PlayerAlpha");
    }

    private void EndEffect()
    {
        effectShadow[effectNum].gameObject.SetActive(false);
        changePlayer[effectNum].gameObject.SetActive(false);
        // Started by name, so this string must match the ShakePlayer method exactly.
        StartCoroutine("ShakePlayer");
    }

    //플레이어 흔들기
    private IEnumerator ShakePlayer()
    {
        // The original x is kept so the shake can snap back; y is preserved and z is forced to 0
        // on every move.
        float fx = player[effectNum].transform.localPosition.x;
        // A step with i % 3 == 0 moves left by i * 0.5, the next moves right by (i + 1) * 0.5, and
        // the one after snaps back to fx. Example: i = 3 gives fx - 1.5, i = 4 gives fx + 0.5, i =
        // 5 snaps to fx, so the left swing grows while each right move lands half a unit past fx.
        for (int i = 0; i < 28; i++)
        {
            if (i % 3 == 1)
            {
                player[effectNum].transform.localPosition =
                      new Vector3(player[effectNum].transform.localPosition.x + i * 0.5f, player[effectNum].transform.localPosition.y, 0);
            }
            else if (i % 3 == 0)
            {
                player[effectNum].transform.localPosition =
                        new Vector3(player[effectNum].transform.localPosition.x + (-i) * 0.5f, player[effectNum].transform.localPosition.y, 0);
            }
            else if (i % 3 == 2)
            {
                player[effectNum].transform.localPosition =
                        new Vector3(fx, player[effectNum].transform.localPosition.y, 0);
            }
            // At step 15 the figure is 7.5 units left of fx when the fragments spawn; the shake
            // goes on for the remaining 12 steps.
            if (i == 15)
            {
                Change();
            }
            yield return new WaitForSeconds(0.03f);

        }
        // Final snap back, because the last step (i = 27, 27 % 3 == 0) leaves the figure 13.5
        // units left.
        player[effectNum].transform.localPosition =
                        new Vector3(fx, player[effectNum].transform.localPosition.y, 0);
        StopCoroutine("ShakePlayer");
    }

    //스프라이트가 몸 전체로 알파바뀜
    private void Change()
    {
        // Only the list is reset here; the previous fragments were already destroyed by
        // BrokenAlpah.
        brokenList.Clear();

        //플레이어 번호별 스프라이트 생성
        switch (effectNum)
        {
            // The four cases differ only in the resource prefix P1 to P4. An effectNum outside 0
            // to 3 spawns nothing, and BrokenAlpah then throws when it reads brokenList[0].
            case 0:
                for (int i = 0; i < 5; i++)
                {
                    GameObject brokenObject = new GameObject();
                    brokenObject.AddComponent<Image>();
                    brokenObject.AddComponent<Rigidbody2D>();
                    brokenObject.AddComponent<BoxCollider2D>();
                    // The loaded sprite is instantiated as a copy, which BrokenAlpah later
                    // destroys; if the resource path is absent, the load returns null and
                    // Instantiate throws.
                    brokenObject.GetComponent<Image>().sprite = Instantiate(Resources.Load("Broken/P1Broken" + i.ToString(), typeof(Sprite))) as Sprite;
                    // Parenting to the figure first, then setting unit scale and zero local
                    // position, puts every fragment at the figure's origin before three of them
                    // move under Findplayer.
                    brokenObject.transform.SetParent(player[effectNum]);
                    brokenObject.transform.localScale = new Vector3(1, 1, 1);
                    brokenObject.transform.localPosition = new Vector3(0, 0, 0);
                    // Each fragment gets a 150 by 150 collider and a gravity scale of 50 times the
                    // default.
                    brokenObject.GetComponent<BoxCollider2D>().size = new Vector2(150, 150);
                    brokenObject.GetComponent<Image>().SetNativeSize();
                    brokenObject.GetComponent<Rigidbody2D>().gravityScale = 50;
                    switch (i)
                    {
                        // SetParent keeps world position by default, so reparented pieces stay
                        // where they spawned; SetAsFirstSibling draws them behind the other
                        // children of Player.
                        case 0: brokenObject.transform.SetParent(Findplayer);
                            brokenObject.GetComponent<RectTransform>().SetAsFirstSibling();
                            // Velocities form a symmetric fan: pieces 0 and 4 go sideways at ±300
                            // with 60 up, pieces 1 and 3 at ±200 with 180 up, and piece 2 straight
                            // up at 300.
                            brokenObject.GetComponent<Rigidbody2D>().velocity = new Vector3(-300, 60);
                            break;
                        case 1: brokenObject.transform.SetParent(Findplayer);
                            brokenObject.GetComponent<RectTransform>().SetAsFirstSibling();
                            brokenObject.GetComponent<Rigidbody2D>().velocity = new Vector3(-200, 180);
                            break;
                        case 2: brokenObject.transform.SetParent(Findplayer);
                            brokenObject.GetComponent<RectTransform>().SetAsFirstSibling();
                            brokenObject.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 300);
                            break;
                        // Pieces 3 and 4 stay under the figure itself rather than Findplayer.
                        case 3: brokenObject.GetComponent<Rigidbody2D>().velocity = new Vector3(200, 180);
                            break;
                        case 4: brokenObject.GetComponent<Rigidbody2D>().velocity = new Vector3(300, 60);
                            break;
                    }
                    brokenList.Add(brokenObject);
                }
                break;

            case 1:
                for (int i = 0; i < 5; i++)
                {
                    GameObject brokenObject = new GameObject();
                    brokenObject.AddComponent<Image>();
                    brokenObject.AddComponent<Rigidbody2D>();
                    brokenObject.AddComponent<BoxCollider2D>();
                    brokenObject.GetComponent<Image>().sprite = Instantiate(Resources.Load("Broken/P2Broken" + i.ToString(), typeof(Sprite))) as Sprite;
                    brokenObject.transform.SetParent(player[effectNum]);
                    brokenObject.transform.localScale = new Vector3(1, 1, 1);
                    brokenObject.transform.localPosition = new Vector3(0, 0, 0);
                    brokenObject.GetComponent<BoxCollider2D>().size = new Vector2(150, 150);
                    brokenObject.GetComponent<Image>().SetNativeSize();
                    brokenObject.GetComponent<Rigidbody2D>().gravityScale = 50;
                    switch (i)
                    {
                        case 0: brokenObject.transform.SetParent(Findplayer);
                            brokenObject.GetComponent<RectTransform>().SetAsFirstSibling();
                            brokenObject.GetComponent<Rigidbody2D>().velocity = new Vector3(-300, 60);
                            break;
                        case 1: brokenObject.transform.SetParent(Findplayer);
                            brokenObject.GetComponent<RectTransform>().SetAsFirstSibling();
                            brokenObject.GetComponent<Rigidbody2D>().velocity = new Vector3(-200, 180);
                            break;
                        case 2: brokenObject.transform.SetParent(Findplayer);
                            brokenObject.GetComponent<RectTransform>().SetAsFirstSibling();
                            brokenObject.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 300);
                            break;
                        case 3: brokenObject.GetComponent<Rigidbody2D>().velocity = new Vector3(200, 180);
                            break;
                        case 4: brokenObject.GetComponent<Rigidbody2D>().velocity = new Vector3(300, 60);
                            break;
                    }
                    brokenList.Add(brokenObject);
                }
                break;

            case 2:
                for (int i = 0; i < 5; i++)
                {
                    GameObject brokenObject = new GameObject();
                    brokenObject.AddComponent<Image>();
                    brokenObject.AddComponent<Rigidbody2D>();
                    brokenObject.AddComponent<BoxCollider2D>();
                    brokenObject.GetComponent<Image>().sprite = Instantiate(Resources.Load("Broken/P3Broken" + i.ToString(), typeof(Sprite))) as Sprite;
                    brokenObject.transform.SetParent(player[effectNum]);
                    brokenObject.transform.localScale = new Vector3(1, 1, 1);
                    brokenObject.transform.localPosition = new Vector3(0, 0, 0);
                    brokenObject.GetComponent<BoxCollider2D>().size = new Vector2(150, 150);
                    brokenObject.GetComponent<Image>().SetNativeSize();
                    brokenObject.GetComponent<Rigidbody2D>().gravityScale = 50;
                    switch (i)
                    {
                        case 0: brokenObject.transform.SetParent(Findplayer);
                            brokenObject.GetComponent<RectTransform>().SetAsFirstSibling();
                            brokenObject.GetComponent<Rigidbody2D>().velocity = new Vector3(-300, 60);
                            break;
                        case 1: brokenObject.transform.SetParent(Findplayer);
                            brokenObject.GetComponent<RectTransform>().SetAsFirstSibling();
                            brokenObject.GetComponent<Rigidbody2D>().velocity = new Vector3(-200, 180);
                            break;
                        case 2: brokenObject.transform.SetParent(Findplayer);
                            brokenObject.GetComponent<RectTransform>().SetAsFirstSibling();
                            brokenObject.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 300);
                            break;
                        case 3: brokenObject.GetComponent<Rigidbody2D>().velocity = new Vector3(200, 180);
                            break;
                        case 4: brokenObject.GetComponent<Rigidbody2D>().velocity = new Vector3(300, 60);
                            break;
                    }
                    brokenList.Add(brokenObject);
                }
                break;

            case 3:
                for (int i = 0; i < 5; i++)
                {
                    GameObject brokenObject = new GameObject();
                    brokenObject.AddComponent<Image>();
                    brokenObject.AddComponent<Rigidbody2D>();
                    brokenObject.AddComponent<BoxCollider2D>();
                    brokenObject.GetComponent<Image>().sprite = Instantiate(Resources.Load("Broken/P4Broken" + i.ToString(), typeof(Sprite))) as Sprite;
                    brokenObject.transform.SetParent(player[effectNum]);
                    brokenObject.transform.localScale = new Vector3(1, 1, 1);
                    brokenObject.transform.localPosition = new Vector3(0, 0, 0);
                    brokenObject.GetComponent<BoxCollider2D>().size = new Vector2(150, 150);
                    brokenObject.GetComponent<Image>().SetNativeSize();
                    brokenObject.GetComponent<Rigidbody2D>().gravityScale = 50;
                    switch (i)
                    {
                        case 0: brokenObject.transform.SetParent(Findplayer);
                            brokenObject.GetComponent<RectTransform>().SetAsFirstSibling();
                            brokenObject.GetComponent<Rigidbody2D>().velocity = new Vector3(-300, 60);
                            break;
                        case 1: brokenObject.transform.SetParent(Findplayer);
                            brokenObject.GetComponent<RectTransform>().SetAsFirstSibling();
                            brokenObject.GetComponent<Rigidbody2D>().velocity = new Vector3(-200, 180);
                            break;
                        case 2: brokenObject.transform.SetParent(Findplayer);
                            brokenObject.GetComponent<RectTransform>().SetAsFirstSibling();
                            brokenObject.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 300);
                            break;
                        case 3: brokenObject.GetComponent<Rigidbody2D>().velocity = new Vector3(200, 180);
                            break;
                        case 4: brokenObject.GetComponent<Rigidbody2D>().velocity = new Vector3(300, 60);
                            break;
                    }
                    brokenList.Add(brokenObject);
                }
                break;
        }

        // Started by name, so the string must keep the BrokenAlpah spelling.
        StartCoroutine("BrokenAlpah");

    }

    private IEnumerator BrokenAlpah()
    {

        // The figure's Animator needs an integer parameter named STATE; it is set to the figure's
        // own index.
        player[effectNum].GetComponent<Animator>().SetInteger("STATE", effectNum);
        player[effectNum].localScale = new Vector3(0.9f, 0.9f, 0.9f);
        // Each figure is parked at a fixed local position and 0.9 scale before the fragments fade.
        switch (effectNum)
        {
            case 0: player[effectNum].localPosition = new Vector3(-570, -10, 0);
                break;
            case 1: player[effectNum].localPosition = new Vector3(-186, -21, 0);
                break;
            case 2: player[effectNum].localPosition = new Vector3(162, 19, 0);
                break;
            case 3: player[effectNum].localPosition = new Vector3(530, 25, 0);
                break;
        }
        yield return new WaitForSeconds(0.3f);
        // Six passes over five fragments set alpha to 1 - m / 5: m = 0 gives 1, m = 2 gives 0.6
        // and m = 5 gives 0. Each change waits 0.01 seconds, for 30 waits in all.
        for (int m = 0; m < 6; m++)
        {
            for (int i = 0; i < 5; i++)
            {
                brokenList[i].GetComponent<Image>().color = new Color(1, 1, 1, 1 - (m / 5f));
                yield return new WaitForSeconds(0.01f);
            }
        }
        for (int i = 0; i < 5; i++)
        {
            // The sprite copies made by Instantiate are destroyed along with their objects; this
            // needs brokenList to still hold the five fragments from Change.
            Destroy(brokenList[i].GetComponent<Image>().sprite);
            Destroy(brokenList[i]);
        }
    }
}
