/*
 * Scrolls one or two background layers sideways at per-layer speeds. A tile that has fallen behind
 * the camera's left side jumps forward by two tile widths, so paired tiles cycle endlessly.
 * Movement runs only when there is no GameManager or the player is alive.
 */
using UnityEngine;

public class BackgroundMove : MonoBehaviour
{
    /// <summary>
    /// bg11 and bg12 are the first layer's tiles, and bg21 and bg22 are the second layer's; a null
    /// bg12 selects single-tile movement.
    /// </summary>
    public GameObject bg11;
    public GameObject bg12;
    public GameObject bg21;
    public GameObject bg22;
    public float bg1Speed;
    public float bg2Speed;

    float screenWorldWith;
    float bg1Width;
    float bg2Width;

    void Start() {
        float widthInPixel = Screen.width;
        
        Vector3 widthInPixels = new Vector3(widthInPixel, widthInPixel, 0f);
        Vector3 widhtInWorld = Camera.main.ScreenToWorldPoint(widthInPixels);
        // World x of the screen's right edge, taken at Start and used as the half-view offset from
        // the camera's x.
        screenWorldWith = widhtInWorld.x;
        bg1Width = Helper.GetWidthOfObject(bg11);
        bg2Width = bg21!=null? Helper.GetWidthOfObject(bg21):0f;
    }

    void Update()
    {
        // && binds tighter than ||, so backgrounds move in scenes without a GameManager or while
        // the player is alive.
        if (GameManager.instance == null || PlayerController.instance!=null && PlayerController.instance.isAlive == true)
        {
            if (bg12 != null)
            {
                MoveBackgroundStyle2(bg11, bg1Speed, bg1Width);
                MoveBackgroundStyle2(bg12, bg1Speed, bg1Width);
                if (bg21 != null)
                {
                    MoveBackgroundStyle2(bg21, bg2Speed, bg2Width);
                    MoveBackgroundStyle2(bg22, bg2Speed, bg2Width);
                }
            }
            else
            {
                MoveBackground(bg11, bg1Speed, bg1Width);
                if (bg21 != null)
                    MoveBackground(bg21, bg2Speed, bg2Width);
            }
        }
    }
    
    void MoveBackground(GameObject bg, float speed, float width)
    {
        float posExtend = 0.0f;

        Vector3 bgPos = bg.transform.position;

        // Example: width 10, tile at x -16, camera x 5, screenWorldWith 8 gives right = -16 + 5 -
        // (5 - 8) = -8, so the tile jumps by 20 to about x 4.
        float right = bgPos.x + width / 2 - (Camera.main.transform.position.x - screenWorldWith);

        if (right < 0)
        {
            posExtend = width * 2;
        }

        // Skips writing the position when neither a jump nor scrolling would change it.
        if (posExtend != 0 || speed != 0)
        {
            bgPos.x += speed * Time.deltaTime + posExtend;
            bg.transform.position = bgPos;
        }
    }

    /// <summary>
    /// Same computation as MoveBackground, used for the paired-tile layout.
    /// </summary>
    void MoveBackgroundStyle2(GameObject bg, float speed, float width)
    {
        float posExtend = 0.0f;

        Vector3 bgPos = bg.transform.position;  

        float right = bgPos.x + width / 2 - (Camera.main.transform.position.x - screenWorldWith);

        if (right < 0)
        {
            posExtend = width * 2; 
        }

        if (posExtend != 0 || speed != 0)
        {
            bgPos.x += speed * Time.deltaTime + posExtend;
            bg.transform.position = bgPos;
        }
    }
}
