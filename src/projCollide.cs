/*
 * Moves a projectile along two quadratic Bézier curves in a row. Start picks an intermediate point
 * by the object's tag and finds the boss-head target. Update flies to the intermediate point in
 * phase 1, then curves to the head in phase 2. On arrival, delayExplode plays the child explosion
 * once, enables the head's TweenPosition and stops movement. The object is destroyed shortly
 * afterwards. Scene positions are cached in static Constants fields: while both cached values of a
 * pair exceed 9000, the position is looked up and written back, so later projectiles read the
 * cache.
 */
using UnityEngine;
using System.Collections;

public class projCollide : MonoBehaviour {
	
	//Controls
	private float range = 0.2f; //Changes Closeness to compare targetX. Smaller = Closer to Enemy
	/// <summary>
	/// Multiplies speed in phase 2. 1.1 × 2.5 gives a curve parameter rate of 2.75 per second.
	/// </summary>
	private float speedMultiplier = 2.5f; //Default is 2.5f
	private float speed = 1.1f; //Default is 1.1f
	
	//Target Coordinates
	private Vector3 tempTargetPos;
	/// <summary>
	/// The boss-head position, in the projectile parent's local space, is the end point of phase 2.
	/// </summary>
	private Vector3 targetPos;
	
	//Starting Coordinates
	private Vector3 startPos;
	private Vector3 startingPoint;
	public float StartPointX;
	public float StartPointY;
	public float ControlPointX;
	public float ControlPointY;
	public float CurveX;
	public float CurveY;
	/// <summary>
	/// The curve parameter, from 0 at the start point to 1 at the end point. Position is
	/// (1−t)²·start + 2t(1−t)·control + t²·end.
	/// </summary>
	public float BezierTime;
	
	/// <summary>
	/// shaking and played make the shake and the explosion happen once, even though delayExplode is
	/// started on every frame after arrival.
	/// </summary>
	private bool shaking;
	private bool moving;
	/// <summary>
	/// 1 means flying to the tag's intermediate point, 2 means flying to the boss head. It is set
	/// to 1 in Start.
	/// </summary>
	private int phase;
	
	private bool played;
	
	private GameObject explo;
	
	// Use this for initialization
	void Start () {
		
		
		// The head is briefly moved under this projectile's parent so its localPosition is read in
		// the same space the projectile moves in. It is then put back under the object found by
		// its old parent's name.
		if(Constants.HEADPOS_X>9000f && Constants.HEADPOS_Y>9000f){
			GameObject target = GameObject.Find("frame_bossHead");
			string nameParent = target.transform.parent.name;
			target.transform.parent = this.transform.parent;
			Vector3 realTargetPos = target.transform.localPosition;
			realTargetPos.z = Constants.PROJ_Z;
			target.transform.parent = GameObject.Find(nameParent).transform;
			targetPos = realTargetPos;
			Constants.HEADPOS_X = targetPos.x;
			Constants.HEADPOS_Y = targetPos.y;
			
		}
		else{
			targetPos = new Vector3(Constants.HEADPOS_X, Constants.HEADPOS_Y, Constants.PROJ_Z);
		}
		
		//Set Starting Coordinates
		startPos = this.gameObject.transform.localPosition;
		startingPoint = this.gameObject.transform.localPosition;
		
		//Compare Projectile's Tag + Deplay Tag.
		//Then Set Target Coordinate to Desired Deplay Emitter.
		//Ex: this.tag = RedProj; use Deplay Emitter RedDeplay 
		
		switch(this.tag)
		{
		//Green_Control
		case "GreenProj":
			// Each colour reads its tile mask position once, plus a small offset, and caches it.
			// Green and yellow also add 0.2 to y.
			if(Constants.GREEN_X>9000f && Constants.GREEN_Y>9000f){
				tempTargetPos = GameObject.Find("effect_tileMask0").transform.localPosition;
				tempTargetPos.z = Constants.PROJ_Z;
				tempTargetPos.y+=0.2f;
				tempTargetPos.x+=0.1f;
				
				Constants.GREEN_X = tempTargetPos.x;
				Constants.GREEN_Y = tempTargetPos.y;
				
			}
			else{
				tempTargetPos = new Vector3(Constants.GREEN_X, Constants.GREEN_Y, Constants.PROJ_Z);
			}
		
			// The phase 1 control points are near the start, so the curve bends early. An
			// unmatched tag leaves the target at zero and the control point at its inspector
			// value.
			ControlPointX = -0.115f;
			ControlPointY = 0.75f;
		break;
			
		//Red_Control
		case "RedProj":
			if(Constants.RED_X>9000f && Constants.RED_Y>9000f){
				tempTargetPos = GameObject.Find("effect_tileMask0").transform.localPosition;
				tempTargetPos.z = Constants.PROJ_Z;
				tempTargetPos.x+=0.1f;
				
				Constants.RED_X = tempTargetPos.x;
				Constants.RED_Y = tempTargetPos.y;
			}
			else{
				tempTargetPos = new Vector3(Constants.RED_X, Constants.RED_Y, Constants.PROJ_Z);
			}
		
			ControlPointX = -0.08f;
			ControlPointY = 0.6f;
		break;
			
		//Blue_Control
		case "BlueProj":
			if(Constants.BLUE_X>9000f && Constants.BLUE_Y>9000f){
				tempTargetPos = GameObject.Find("effect_tileMask1").transform.localPosition;
				tempTargetPos.z = Constants.PROJ_Z;
				tempTargetPos.x+=0.1f;
				
				Constants.BLUE_X = tempTargetPos.x;
				Constants.BLUE_Y = tempTargetPos.y;
			}
		else{
			tempTargetPos = new Vector3(Constants.BLUE_X, Constants.BLUE_Y, Constants.PROJ_Z);
		}
		
		ControlPointX = -0.125f;
		ControlPointY = 0.25f;
		break;
		
		//Yellow_Control
		case "YellowProj":
			
			if(Constants.YELLOW_X>9000f && Constants.YELLOW_Y>9000f){
				tempTargetPos = GameObject.Find("effect_tileMask2").transform.localPosition;
				tempTargetPos.z = Constants.PROJ_Z;
				tempTargetPos.x+=0.1f;
				tempTargetPos.y+=0.2f;
				
				Constants.YELLOW_X = tempTargetPos.x;
				Constants.YELLOW_Y = tempTargetPos.y;
			}
			else{
				tempTargetPos = new Vector3(Constants.YELLOW_X, Constants.YELLOW_Y, Constants.PROJ_Z);
			}
		
		ControlPointX = -0.1f;
		ControlPointY = 0.15f;
		break;
		
		default:
		break;

		}
		
		
		//Enable Particle Emmiter
		gameObject.GetComponentInChildren<TrailRenderer>().enabled = true;
		gameObject.GetComponent<ParticleSystem>().enableEmission = true;
	
		
		this.GetComponentInChildren<ParticleRenderer>().enabled = true; 
		
		phase = 1;
		
		moving = true;
		BezierTime = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// targetBossX stops phase 2 0.2 short of the head in x. For a head at x = 1.0, arrival is
		// at x ≥ 0.8.
		float targetX = tempTargetPos.x;
		float targetY = tempTargetPos.y;
		float targetBossX = targetPos.x - range;//Boss Position
		
		
		//First Phase
		
		switch(phase)
		{
			//Go to Control Point Phase 1
			case 1:		
				// Phase 1 ends when the projectile's height reaches the intermediate point's y.
				// From there phase 2 starts a new curve at the current position.
				if(transform.localPosition.y >= targetY)
				{	
					//Get Second Phase Current Point Position
					startPos = this.gameObject.transform.localPosition;
					
					switch(this.tag)
					{
						//Green_Control
						case "GreenProj":
							ControlPointX = 1.6f;
							ControlPointY = 1.11f;
						break;

						//Red_Control
						case "RedProj":
							ControlPointX = 1.6f;
							ControlPointY = 1.1f;
						break;

						//Blue_Control
						case "BlueProj":
							ControlPointX = 1.5f;
							ControlPointY = 1.2f;
						break;

						//Yellow_Control
						case "YellowProj":
							ControlPointX = 1.5f;
							ControlPointY = 1.25f;
						break;
					}
					
					//Percentage at point B
					BezierTime = 0.1f;
				
					// Phase 2 begins at t = 0.1 rather than 0, so the first frame sits at
					// 0.81·start + 0.18·control + 0.01·target.
					phase = 2;
					
					//Disable Particle Emitter
					gameObject.GetComponentInChildren<TrailRenderer>().enabled = true;
					gameObject.GetComponent<ParticleSystem>().enableEmission = true;
					// Trail and particle-system emission stay enabled here. Only the
					// ParticleEmitter child stops emitting.
					gameObject.GetComponentInChildren<ParticleEmitter>().emit = false;
				}
				else if(moving){
					// At 2 per second, t goes from 0 to 1 in half a second, whatever the frame
					// rate.
					BezierTime += Time.deltaTime * 2.0f;
					
					CurveX = (1 - BezierTime) * (1 - BezierTime) * startPos.x + 2 * BezierTime * (1 - BezierTime) * ControlPointX + BezierTime * BezierTime * targetX;
					CurveY = (1 - BezierTime) * (1 - BezierTime) * startPos.y + 2 * BezierTime * (1 - BezierTime) * ControlPointY + BezierTime * BezierTime * targetY;
	
					transform.localPosition = new Vector3(CurveX, CurveY, Constants.PROJ_Z);
					
				}
				
			break;
			
			//Go to Control Point Phase 2
			case 2:		
			
			// This check comes before the moving check, so after arrival the branch runs every
			// frame until the object is destroyed.
			if(transform.localPosition.x >= targetBossX)
			{	
				// A new coroutine starts each frame. The played and shaking flags keep its effects
				// to one time.
				StartCoroutine(delayExplode(0.1f));
				
				//Disable Particle Emitter
				gameObject.GetComponent<ParticleSystem>().enableEmission = false;
				
				// Each frame schedules the destroy again. The object goes about 1.8 seconds after
				// arrival.
				Destroy(gameObject, 1.8f);
			}
			else if(moving){
				// With t starting at 0.1 and rising 2.75 per second, reaching t = 1 takes about
				// 0.33 seconds.
				BezierTime += Time.deltaTime * speed * speedMultiplier;
				
				CurveX = (1 - BezierTime) * (1 - BezierTime) * startPos.x + 2 * BezierTime * (1 - BezierTime) * ControlPointX + BezierTime * BezierTime * targetPos.x;
				CurveY = (1 - BezierTime) * (1 - BezierTime) * startPos.y + 2 * BezierTime * (1 - BezierTime) * ControlPointY + BezierTime * BezierTime * targetPos.y;

				transform.localPosition = new Vector3(CurveX, CurveY, Constants.PROJ_Z);
				
			}
			
		break;
		}
		
		
	}
	
	/// <summary>
	/// Waits nSeconds, then plays the child named explosion and starts the boss-head tween. It also
	/// sets moving to false, which freezes any remaining curve motion.
	/// </summary>
	IEnumerator delayExplode(float nSeconds){
		yield return new WaitForSeconds(nSeconds);
		
		if(!played)
		{
			played = true;
			transform.Find("explosion").GetComponent<ParticleSystem>().Play();
		}
		
		if(!shaking)
		{
			GameObject.Find("frame_bossHead").GetComponent<TweenPosition>().enabled = true;
			shaking = true;
			moving = false;
		}
		
	}
	
	/// <summary>
	/// Stays true from Start until the first delayExplode finishes its wait.
	/// </summary>
	public bool getMoving(){
		return moving;
	}

}
