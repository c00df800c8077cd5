/*
 * Makes a grass sprite half transparent while the player is inside its trigger, or until a
 * telescope deadline passes. Trigger callbacks and useTelescope only set state. Update compares
 * that state with Time.time and changes the sprite's alpha only when the visible state has to
 * flip.
 */
using UnityEngine;

public class Grassland : MonoBehaviour
{
    /// <summary>
    /// The absolute time, in seconds, until which the telescope keeps the grass transparent.
    /// </summary>
    float fTransparentTime = 0f;
    bool bPlayerEnter = false;
    bool bTransparent = false;
    // Use this for initialization
    void Start ()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(!bTransparent)
        {
            // Becomes transparent when the player is inside or the deadline is still at or after
            // now.
            if(bPlayerEnter || (fTransparentTime >= Time.time) )
            {
                beginTransparent();
            }    
        }
        else
        {
            // Turns opaque again only when the player is out and the deadline has passed.
            if(!bPlayerEnter && fTransparentTime < Time.time)
            {
                endTransparent();
            }           
        }

    }

    public void useTelescope()              //使用望远镜
    {
        // If Telescope.iContinueTime were 5 and this ran at time 12, the grass would stay
        // transparent until 17.
        fTransparentTime = Time.time + Telescope.iContinueTime;
    }

    public void playerEnter()
    {
        bPlayerEnter = true;
    }

    public void playerLeave()
    {
        bPlayerEnter = false;
    }

    void beginTransparent()
    {
        bTransparent = true;
        SpriteRenderer spt = gameObject.transform.GetComponent<SpriteRenderer>();
        Color color = spt.color;
        color.a = 0.5f;
        spt.color = color;
    }

    void endTransparent()
    {
        bTransparent = false;
        SpriteRenderer spt = gameObject.transform.GetComponent<SpriteRenderer>();
        Color color = spt.color;
        color.a = 1f;
        spt.color = color;
    }

    /// <summary>
    /// Uses 3D trigger callbacks and compares the tag by string, so the player collider must be
    /// tagged exactly "Player".
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            playerEnter();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            playerLeave();
        }
    }
}
