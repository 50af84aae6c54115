/*
 * Scrolls a three-layer parallax battle background built from tagged child sprites. setBGImages
 * loads an atlas by prefix, or a default one if it is not found. It then picks random sprite
 * variants, sorts the children by tag into back, mid and floor queues, lays them out at fixed
 * intervals and sets the sky texture. startBG turns scrolling on with layer speeds taken from the
 * floor speed, and Update moves each queue every frame until stopBG is called. setBGImages must
 * run first, because Update peeks queues that only it creates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleBGController : MonoBehaviour
{
    #region members
    Game game;
    string prefix;
    bool moveBG;
    UIAtlas bgAtlas;
	/// <summary>
	/// Each queue holds one layer's tiles from left to right. The head is the tile that gets moved,
	/// and the others follow it.
	/// </summary>
	Queue<GameObject> backQueue;
	float backSpeed;
	Queue<GameObject> floorQueue;
	float floorSpeed;
	Queue<GameObject> midBackQueue;
	float midBackSpeed;
    GameObject sky;
    
    #endregion
    
    #region properties
    #endregion
    
    #region methods
    // Use this for initialization
    void Start()
    {
        game = GameObject.Find("Game").GetComponent<Game>();
    }
    
    // Update is called once per frame
    void Update()
    {
        float dTime = Time.deltaTime;
        if (moveBG)
        {
            moveBGQueue(dTime, backQueue, backSpeed, Constants.BACK_INT, Constants.BACK_W);
            
            moveBGQueue(dTime, floorQueue, floorSpeed, Constants.FLOOR_INT, Constants.FLOOR_W);
            
            moveBGQueue(dTime, midBackQueue, midBackSpeed, Constants.MIDBACK_INT, Constants.MIDBACK_W);
        }
    }
    
    public void startBG(float fSpeed)
    {
        moveBG = true;
        // With fSpeed 100, the floor moves 100 local units per second, the mid layer 60 and the
        // back layer 20.
        floorSpeed = fSpeed;
        midBackSpeed = floorSpeed * 0.6f; // Mid-ground moves a little slower than the floor
        backSpeed = floorSpeed * 0.2f; // Back-ground moves slower than the mid-background
    }
    
    public bool checkBG()
    {
        return moveBG;
    }
    
    public void stopBG()
    {
        moveBG = false;
    }
    
    /// <summary>
    /// Only the head advances with time. Every other tile is snapped to the head's x plus i times
    /// interval, so the gaps never drift. An empty queue makes Peek throw, so each tag needs at
    /// least one child.
    /// </summary>
    void moveBGQueue(float dTime, Queue<GameObject> bgQueue, float speed, float interval, float width)
    {
        // The first element is the one we need to manage
        GameObject firstBGObj = bgQueue.Peek();
        
        Vector3 twiddle = firstBGObj.transform.localPosition;
        twiddle.x -= dTime * speed;
        firstBGObj.transform.localPosition = twiddle;
                                
        
        // Move the others based on the first one
        int i = 0;
        foreach (GameObject bgObj in bgQueue)
        {
            if (i == 0)
            {
                // Ignore the first because we already moved it
            }
            else
            {
                Vector3 moveMid = twiddle;
                // With the head at x = -50 and interval 400, the second tile goes to 350 and the
                // third to 750.
                moveMid.x += interval * i;
                bgObj.transform.localPosition = moveMid;
            }
            i++;
        }
        
        // If the first is off screen, move it to the end of the queue
        if (twiddle.x < -700f - width / 2)
        {
            // Dequeue and re-add
            bgQueue.Dequeue();
            // The old head becomes the tail, and next frame it lands at the new head plus (count -
            // 1) intervals. At most one tile is recycled per frame. With width 800, recycling
            // starts once x drops below -1100.
            bgQueue.Enqueue(firstBGObj);
        }
    }
    
    public void setBGImages(string spritePrefix)
    {
		// Scrolling stays off after a rebuild until startBG is called again.
		moveBG = false;
		string name = spritePrefix + "_AtlasObj";
		var atlasPrefab = Resources.Load("Texture/Atlas/UI/BattleBg 1/" + name) as GameObject;
		
        if (atlasPrefab == null)
        {
            // The prefix is replaced as well, so sprite names and the sky texture both use the
            // fallback set.
            spritePrefix = "runic_plains";
            name = "runic_plains_AtlasObj";
			atlasPrefab = Resources.Load("Texture/Atlas/UI/BattleBg 1/" + name) as GameObject;
        }
		bgAtlas = atlasPrefab.GetComponent<UIAtlas>();
        				
		backQueue = new Queue<GameObject>();
		int b = 1;
						
		floorQueue = new Queue<GameObject>();
		int f = 1;
		
		midBackQueue = new Queue<GameObject>();
		int m = 1;
		
		prefix = spritePrefix;
		UISprite[] sprites = gameObject.GetComponentsInChildren<UISprite>();
		foreach (UISprite s in sprites)
		{
			GameObject go = s.gameObject;

			s.atlas = bgAtlas;
		
            // Switch on the tag of the element to figure out which category it falls under
            var z = 0;
			var x = 0f;
			// Children with any other tag get the atlas but are not queued or repositioned.
			switch (go.tag)
			{
                case "bgBack":
                    // Random.Range with int arguments excludes the upper bound, so z runs from 1
                    // to BACK_PARTS. The back layer uses the "_midback" sprites.
                    z = UnityEngine.Random.Range(1, Constants.BACK_PARTS + 1);
                    s.spriteName = spritePrefix + "_midback" + z;
				                                            
				    backQueue.Enqueue(go);
				    go.name = "bg_back" + b;
				    // Tiles are spaced in the order GetComponentsInChildren returns them, starting
				    // at BACK_START.
				    x = Constants.BACK_START + (b - 1) * Constants.BACK_INT;
				    go.transform.localPosition = new Vector3(x, Constants.BACK_Y);
				    b++;
                    break;
                    
                case "bgFloor":
                    z = UnityEngine.Random.Range(1, Constants.FLOOR_PARTS + 1);
				    s.spriteName = spritePrefix + "_fg" + z;
				                
				    floorQueue.Enqueue(go);
				    go.name = "bg_floor" + f;
				    x = Constants.FLOOR_START + (f - 1) * Constants.FLOOR_INT;
				    go.transform.localPosition = new Vector3(x, Constants.FLOOR_Y);;
				    f++;
                    break;
                    
                case "bgMid":
                    z = UnityEngine.Random.Range(1, Constants.MIDBACK_PARTS + 1);
				    s.spriteName = spritePrefix + "_mid" + z;
				                                
				    midBackQueue.Enqueue(go);
				    go.name = "bg_mid" + m;
				    x = Constants.MIDBACK_START + (m - 1) * Constants.MIDBACK_INT;
				    go.transform.localPosition = new Vector3(x, Constants.MIDBACK_Y);
				    m++;
                    break;
            }
		}
        
        // Check to see if this battle has a background image, if so, set to the texture
        UITexture sky = this.gameObject.GetComponentInChildren<UITexture>();
        // This uses spritePrefix after any fallback, so the sky matches the loaded atlas.
        Texture skyTexture = Resources.Load("Texture/Atlas/UI/BattleBg 1/" + spritePrefix + "_bg") as Texture;
        sky.mainTexture = skyTexture;
        this.sky = sky.gameObject;
       
    }
    #endregion
}
