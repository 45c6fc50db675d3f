/*
 * Moves a 2D creature each frame relative to its Direction, keeps it inside GameManager.bounderies
 * and eases its scale toward size. Trigger contacts with players steer it, and feed pickups make
 * it score, grow and slow down on every tenth pickup. Speed changes go through SetSpeed so child
 * animations follow, and orgSpeed is the value that the boost and slow-down return to. A kill
 * disables collision and movement and flashes the material. It then drops feed and destroys the
 * object, while AiHandler schedules a replacement.
 */
using Creature;
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Creature
{
    public class BasePlayer : MonoBehaviour
    {
        Animation[] animations;
    public bool isActive = true;
    /// <summary>
    /// Starts at 100. Writes go through the score property, which also rescales the name canvas.
    /// </summary>
    private int _score = 100;
    public string _name = string.Empty;
    [HideInInspector] public Vector3 Direction = Vector3.up;    
    public float speed = 0.2f;
    /// <summary>
    /// Target scale: Update eases localScale toward Vector3.one * size instead of jumping to it.
    /// </summary>
    public float size = 1f;

    SpriteRenderer mainRenderer;
    protected Material mainMat;
    protected BoxCollider2D _collider;
    protected Rigidbody2D _rigidbody;

    [SerializeField] ParticleSystem effect;
    public Text myName;
    [SerializeField] Canvas textCanvas;
    public TrailRenderer trail;

    [SerializeField] public SpriteRenderer _body;
    [SerializeField] public SpriteRenderer leg1;
    [SerializeField] public SpriteRenderer leg2;
    [SerializeField] public SpriteRenderer leg3;
    [SerializeField] public SpriteRenderer leg4;

    int feedsHad;

    // Start is called before the first frame update
    void Start()
    {
        animations = GetComponentsInChildren<Animation>();
        // Routed through SetSpeed so the animation speed matches the starting speed; animations
        // must be cached first, which the line above does.
        SetSpeed = speed;
        _collider = GetComponent<BoxCollider2D>();
        mainRenderer = GetComponentInChildren<SpriteRenderer>();
        mainMat = mainRenderer.material;
        _rigidbody = GetComponent<Rigidbody2D>();
        orgSpeed = speed;
        originalTxtPos = textCanvas.transform.localPosition;
        // Stores the anchored position, which the score setter restores after reparenting the
        // canvas.
        originalTxtPos = textCanvas.GetComponent<RectTransform>().anchoredPosition3D;
        myName.text = _name + ": " + score;
            
    }
    public void SetSkin(Sprite skin1,Sprite skin2)
    {
        _body.sprite = skin1;
        leg1.sprite = skin2;
        leg2.sprite = skin2;
        leg3.sprite = skin2;
        leg4.sprite = skin2;
    }
    /// <summary>
    /// All five parts take the body's RGB, and only the alpha switches between 0.5 and 1, so the
    /// legs lose any tint of their own.
    /// </summary>
    public void SetSkinHide(bool hide)
    {
        Color col = _body.color;
        if (hide)
        {
            col.a = 0.5f;
           
        }else    
            col.a = 1;

        _body.color = col;
        leg1.color = col;
        leg2.color = col;
        leg3.color = col;
        leg4.color = col;
    }
       

    IEnumerator Attract(Transform tr)
    {
        float i = 0;
        while (i < 0.25f)
        {
            if (tr == null)
                yield break;
            tr.position = Vector3.Lerp(tr.position, transform.position, i);
            yield return 0;
            i += Time.deltaTime * 0.6f;
        }
        Destroy(tr.gameObject);
    }

    public virtual void OnCollisionEnter2D(Collision2D col2d)
    {
        if (col2d.transform == null)
        {
                return;
        }        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.transform.tag == "Player")
        {
            // A larger player redirects this one only when GameManager.GetRandomValue() returns 6
            // or less, and it then also switches off this creature's box colliders for 0.5 s. A
            // player of equal or smaller scale makes this one take the opposite of its direction.
            if(other.transform.localScale.x > transform.localScale.x)
            {
                int val = GameManager.GetRandomValue();
                Debug.Log("player is around" + val);
                if(val <= 6)
                {
                    StartCoroutine(DiactiveAndActive(0.5f));
                    Direction = other.GetComponent<BasePlayer>().Direction;
                }
            }else
            {
                Direction = other.GetComponent<BasePlayer>().Direction * -1;
            }
        }

        if (other.transform.tag == "Feed" && other.transform)
        {
            // Removing the collider first keeps the same feed from being counted again while it is
            // still being pulled in. The coroutine runs on the Coin, so it ends with the coin.
            Destroy(other.gameObject.GetComponent<Collider2D>());
            
            other.gameObject.GetComponent<Coin>().StartCoroutine(other.gameObject.GetComponent<Coin>().Attract(transform));

            if (GetComponent<PlayerType2>())
            {
                SoundManager.obj.PlaySource1Clip(2, 0);
            }

            feedsHad++;
            // Every tenth feed adds 30 to score, 0.15 to size (clamped to 1–2.3) and cuts speed by
            // 0.004 (clamped to 0.07–0.13); from size 1, the tenth feed gives 1.15. speed is
            // written directly here, so the animation speed is not updated.
            if (feedsHad%10 == 0)
            {
                score += 30;
                size += 0.15f;
                size = Mathf.Clamp(size, 1f, 2.3f);
                speed -= 0.004f;
                speed = Mathf.Clamp(speed, 0.07f, 0.13f);
            }
            myName.text = _name + ": " + score;
        }
    }

    protected void Grow(Vector3 val)
    {
        transform.localScale += val;
    }
    protected void Reduce(Vector3 val)
    {
        transform.localScale -= val;
    }

    protected float orgSpeed;
    bool boosterActive;
    bool reverseEnabled;

    // Update is called once per frame
    public virtual void Update()
    {
        if (!isActive)
            return;

        // Motion is per frame, not scaled by deltaTime. It runs opposite to Direction unless
        // ReverseActive has set reverseEnabled, and then it follows Direction.
        _rigidbody.transform.position += Direction * (reverseEnabled ? speed : -speed);
        CheckBounderies();
        transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one * size, Time.deltaTime * 5);
        textCanvas.transform.rotation = Quaternion.identity;
    }
    public void ChangeDirectionRev()
    {
        Direction = transform.up * 1;
    }
    void CheckBounderies()
    {
        Vector3 pos = transform.position;
        pos.x = Mathf.Clamp(pos.x, GameManager.bounderies[1], GameManager.bounderies[0]);
        pos.y = Mathf.Clamp(pos.y, GameManager.bounderies[3], GameManager.bounderies[2]);
        _rigidbody.transform.position = pos;
    }

    public float SetSpeed
    {
        get
        {
            return speed;
        }

        set
        {
            speed = value;

            // speed * 10 is rounded to an int: 0.2 plays at 2 and 0.13 at 1. Anything below 0.05,
            // such as the 0.02 that StopAndStart makes from 0.2, stops the animations.
            SetAnimSpeed(Mathf.RoundToInt(speed * 10));
        }
    }
    public void SetAnimSpeed(int val)
    {
        foreach(Animation anim in animations)
        {
            foreach (AnimationState state in anim)
                state.speed = val;
        }
    }


    /// <summary>
    /// Doubles the current speed for 4 s, and a second call while boosted is ignored.
    /// NormalizeSpeed then restores orgSpeed rather than the speed from before the boost.
    /// </summary>
    public void BoostSpeed()
    {
        if (boosterActive == true || !isActive)
            return;

        CancelInvoke("NormalizeSpeed");
        SetSpeed = SetSpeed + speed;

        Invoke("NormalizeSpeed", 4);

        boosterActive = true;   
        if(trail)
        trail.enabled = true;
    }

    public IEnumerator StopAndStart()
    {
        SetSpeed *= 0.1f;
        yield return new WaitForSeconds(1);
        SetSpeed = orgSpeed;
    }
    public IEnumerator ReverseActive()
    {
        reverseEnabled = true;
        yield return new WaitForSeconds(1);
        reverseEnabled = false;
    }

    void NormalizeSpeed()
    {
        SetSpeed = orgSpeed;
        boosterActive = false;
        if (trail)
        trail.enabled = false;

    }

    /// <summary>
    /// The replacement spawn runs on AiHandler because this object's coroutines end when Die
    /// destroys it.
    /// </summary>
    public void GetKilled()
    {
        _collider.enabled = false;
        isActive = false;
        StartCoroutine(makeDamage(true, 0.3f));
        AiHandler.Instance.StartCoroutine(AiHandler.Instance.CreateNewOne());
    }

    void Die()
    {
        // Drops one feed per thousand points, rounded: a score of 1250 drops 1 and a score of 2600
        // drops 3.
        FeedGenerator.Instance.GenerateFeedIn(Mathf.RoundToInt(score * 0.001f), this.transform.position);


            score = 0;
            Destroy(gameObject);
    }

    /// <summary>
    /// The collider stays off for delay seconds (2 by default) and is switched back on before Die
    /// runs when dieAfter is set.
    /// </summary>
    public IEnumerator makeDamage(bool dieAfter = false,float delay = 2)
    {
        mainMat.DOBlendableColor(Color.red, 0.5f).From(true);
        _collider.enabled = false;
        yield return new WaitForSeconds(delay);
        _collider.enabled = true;
            if (dieAfter)
            {
                Die();
            }
     }

    public IEnumerator DiactiveAndActive(float delay = 2)
    {
            // Colliders are gathered once, so exactly that same set is switched back on after the
            // delay.
            var cols = GetComponentsInChildren<BoxCollider2D>();
            foreach(BoxCollider2D col in cols)
        {
            col.enabled =false;
        }
            yield return new WaitForSeconds(delay);
            foreach (BoxCollider2D col in cols)
            col.enabled = true;
            
       
    }

    Vector3 originalTxtPos;
    public int score
    {
        set
        {
            _score = value;

            // Detaching before setting the scale makes 0.0065 a world scale, and SetParent keeps
            // the world scale, so the name keeps its size however large the creature grows. The
            // setter does not update myName.text; callers do that.
            textCanvas.transform.SetParent(null);
            textCanvas.transform.localScale = Vector3.one * 0.0065f;
            textCanvas.transform.SetParent(transform);
            textCanvas.GetComponent<RectTransform>().anchoredPosition3D = originalTxtPos;
        }

        get
        {
            return _score;
        }
    }
 }
}
