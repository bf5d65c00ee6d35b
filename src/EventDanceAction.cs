/*
 * Animates one character sprite through a walk-in, a scripted dance and a return of control to
 * EventDanceManager. Update turns the status field into sprites: walk frames cycle, dance poses
 * show, and STOP shows the normal pose. MoveStartPosition walks to x 0 and calls StartDance on
 * arrival. Dance then chains four pose sequences, each ending in a Walk whose iTween completion
 * calls the next step by name. The walks go out to x 150, back to 0, to -150 and back to 0, and
 * then EndDance reports completion.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EventDanceAction : MonoBehaviour {
    public enum STAT
    {
        STOP,
        WALK,
        DANCE1,
        DANCE2,
    }
    private float walkTime = 0.2f;
    private float walkTimer;

    /// <summary>
    /// A dance pose falls back to STOP once danceTimer reaches this value. The timer is shared by
    /// DANCE1 and DANCE2 and is reset only when the limit is hit.
    /// </summary>
    private float danceTime = 0.4f;
    private float danceTimer;

    private int walkFrame;

    private STAT status;

    public Sprite[] walkSprite;
    public Sprite normalSprite;
    public Sprite dance1Sprite;
    public Sprite dance2Sprite;

    public Image charaImg;

    void Start () {
	
	}

    void Update()
    {
        //歩き中
        if (status == STAT.WALK)
        {
            walkTimer += Time.deltaTime;

            // Advances one frame every 0.2 seconds and wraps to 0 after the last walk sprite; with
            // four sprites the order is 1, 2, 3, 0. walkFrame is never reset, so a new walk
            // resumes where the last one stopped.
            if (walkTimer >= walkTime)
            {
                walkTimer = 0;
                walkFrame++;
                if (walkFrame >= walkSprite.Length)
                {
                    walkFrame = 0;
                }
                charaImg.sprite = walkSprite[walkFrame];
            }
        }
        //ダンス中
        if (status == STAT.DANCE1)
        {
            charaImg.sprite = dance1Sprite;
            danceTimer += Time.deltaTime;

            // When the limit is reached the state becomes STOP. The STOP check below then runs in
            // the same frame because these are separate if statements.
            if (danceTimer >= danceTime)
            {
                danceTimer = 0;
                status = STAT.STOP;
            }
        }

        if (status == STAT.DANCE2)
        {
            charaImg.sprite = dance2Sprite;
            danceTimer += Time.deltaTime;

            if (danceTimer >= danceTime)
            {
                danceTimer = 0;
                status = STAT.STOP;
            }
        }
        
        //何もしてない
        if (status == STAT.STOP)
        {
            charaImg.sprite = normalSprite;
        }
    }

    //真ん中に行くように
    public void MoveStartPosition()
    {
        status = STAT.WALK;

        Hashtable ht = new Hashtable();
        ht.Add("x", 0f);
        ht.Add("time", 2f);
        ht.Add("islocal", true);
        ht.Add("easetype", iTween.EaseType.linear);
        // iTween calls StopChara on this object when the two-second linear move ends, so the
        // string must match the method name exactly.
        ht.Add("oncompletetarget", this.gameObject);
        ht.Add("oncomplete", "StopChara");     //移動後、”StopChara”が発動

        iTween.MoveTo(gameObject, ht);
    }

    public void StopChara()
    {
        status = STAT.STOP;

        // Needs an object named EventDanceWindow that carries EventDanceManager, or this line
        // throws.
        GameObject.Find("EventDanceWindow").GetComponent<EventDanceManager>().StartDance();
    }

    public void Dance()
    {
        // Started by name. Each of Dance1 to Dance4 sets DANCE1, DANCE2 and DANCE1 again, 0.2
        // seconds apart, then walks on.
        StartCoroutine("Dance1");
    }

    IEnumerator Dance1()
    {
        status = STAT.DANCE1;
        yield return new WaitForSeconds(0.2f);

        status = STAT.DANCE2;
        yield return new WaitForSeconds(0.2f);

        status = STAT.DANCE1;
        yield return new WaitForSeconds(0.2f);

        Walk(150, "Dance2");
    }

    IEnumerator Dance2()
    {
        status = STAT.DANCE1;
        yield return new WaitForSeconds(0.2f);

        status = STAT.DANCE2;
        yield return new WaitForSeconds(0.2f);

        status = STAT.DANCE1;
        yield return new WaitForSeconds(0.2f);

        Walk(0, "Dance3");
    }

    IEnumerator Dance3()
    {
        status = STAT.DANCE1;
        yield return new WaitForSeconds(0.2f);

        status = STAT.DANCE2;
        yield return new WaitForSeconds(0.2f);

        status = STAT.DANCE1;
        yield return new WaitForSeconds(0.2f);

        Walk(-150, "Dance4");
    }

    IEnumerator Dance4()
    {
        status = STAT.DANCE1;
        yield return new WaitForSeconds(0.2f);

        status = STAT.DANCE2;
        yield return new WaitForSeconds(0.2f);

        status = STAT.DANCE1;
        yield return new WaitForSeconds(0.2f);

        Walk(0, "EndDance");
    }

    private void EndDance()
    {
        // Ends in the normal pose before telling the manager that the dance has finished.
        status = STAT.STOP;
        GameObject.Find("EventDanceWindow").GetComponent<EventDanceManager>().EndDance();
    }

    //========================================================
    //歩き
    public void Walk(float posiX,string nextDance)
    {
        // status stays WALK for the whole one-second move. It changes only when the callback's
        // next dance sets a pose, or when EndDance sets STOP.
        status = STAT.WALK;

        // Facing is chosen by comparing local position x with the local target. Scale 1 faces left
        // and scale -1 faces right.
        if (transform.localPosition.x > posiX)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }

        Hashtable ht = new Hashtable();
        ht.Add("x", posiX);
        ht.Add("time", 1f);
        ht.Add("islocal", true);
        ht.Add("easetype", iTween.EaseType.linear);
        ht.Add("oncompletetarget", this.gameObject);
        ht.Add("oncomplete", nextDance);     //移動後、nextDanceが発動

        iTween.MoveTo(gameObject, ht);
    }
}
