/*
 * Moves the object in the XY plane once per physics step, either toward a target point or along a
 * fixed direction, and can turn it about the Z axis. The target point can be re-read each step
 * from a followed object. Movement accelerates up to fMaxSpeed, and target moves brake on
 * approach. FixedUpdate picks one movement mode and one rotation mode and does nothing while bStop
 * is set. vecMoveAmount, vecDirection and fPreviousMaxSpeed carry the motion between steps and are
 * reset when the target changes or is reached.
 */
using UnityEngine;

public class MovementController : MonoBehaviour {
	
	public float fMaxSpeed = 10f;
	public float fAccelation = 10f;

	public float fRotateionSpeed = 1f;

	public GameObject objFollowTarget;
	public GameObject objLookAtTarget;

	public Vector3 vecMoveTarget = new Vector3(0,0,0);

	/// <summary>
	/// Displacement applied by Translate each FixedUpdate, so it is distance per step rather than
	/// per second. fMaxSpeed caps its length, and fAccelation times the fixed delta is added to it
	/// each step.
	/// </summary>
	private Vector2 vecMoveAmount = new Vector2(0f,0f);
	private Vector2 vecMoveAccel = new Vector2(0f,0f);

	public bool bStop		= true;
	
	public bool bMoveToTarget = false; 
	public bool bMoveToDirection = false;
	
	public bool bFollowTarget = false; 
	
	public bool bLookAtTarget = false;
	
	public bool bRotatetoDirection = false;
	
	public bool bXAxis = true;
	public bool bYAxis = true;

	/// <summary>
	/// Largest step length reached on the current leg. MoveToTarget uses it to work out the braking
	/// distance.
	/// </summary>
	private float fPreviousMaxSpeed = 0f;
	private float fPreviousAccelationDistance = 0f;

	/// <summary>
	/// This start value only has to differ from the first target, so that the first MoveToTarget
	/// call takes the new-target branch.
	/// </summary>
	private Vector3 vecPreviousTarget = new Vector3(999,999,999);

	private float fCloseDist = 10f;
	/// <summary>
	/// Arrival radius in world units.
	/// </summary>
	private float fStopDist = 1f;
	
	private Vector3	vecDirection;
	
	/// <summary>
	/// While the object stays within fStopDist, this is invoked on every step, not once.
	/// </summary>
	private OnCompleteCommand OnCallBack;
	
	// Use this for initialization
	void Start () 
	{
		// Seeds the target point from the followed object, if one is assigned.
		if(null != objFollowTarget)
		{
			vecMoveTarget = objFollowTarget.transform.position;
		}
	}

	public void SetTarget(Vector3 vecTarget)
	{
		vecMoveTarget = vecTarget;
	}

	/// <summary>
	/// Only stores the followed object. FixedUpdate reads its position into vecMoveTarget only
	/// while bMoveToTarget and bFollowTarget are both set. A null argument keeps the previous
	/// object.
	/// </summary>
	public void SetTarget(GameObject objTarget)
	{
		if(null == objTarget)
			return;

		objFollowTarget = objTarget;
	}

	/// <summary>
	/// Example: (0,1,0) has length 1 and is kept as given. (3,4,0) has length 5, so it becomes the
	/// unit vector from the current position to (3,4,0).
	/// </summary>
	public void SetDirection(Vector3 vecTarget)
	{
		// Only a vector of unit length, within float rounding, is kept as a direction; anything
		// else is taken as a point to head toward.
		if(Mathf.Approximately(vecTarget.magnitude, 1f))
		{
			vecDirection = vecTarget;
		}
		else
		{
			vecDirection = (vecTarget - gameObject.transform.position).normalized;
		}
	}
	
	/// <summary>
	/// A null argument is ignored, so this method cannot clear a callback that is already set.
	/// </summary>
	public void SetCallback(OnCompleteCommand onCmd)
	{
		if(null == onCmd)
			return;
		
		OnCallBack = onCmd;
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	void FixedUpdate()
	{ 
		// Halts both movement and rotation. vecMoveAmount is not cleared, so clearing bStop
		// resumes at the previous speed.
		if(true == bStop)
		{
			return;
		}

		// Target mode takes precedence when both movement flags are set.
		if(bMoveToTarget)
		{
			if(bFollowTarget)
			{
				vecMoveTarget = objFollowTarget.transform.position;				
			}

			MoveToTarget(vecMoveTarget);
		}

		else if(bMoveToDirection)
		{
			MoveToDirection(vecDirection);
		}

		// If bLookAtTarget is set but no look-at object is assigned, the else branch still turns
		// toward the direction of motion.
		if(bLookAtTarget && null != objLookAtTarget)
		{
			LookAtTarget(objLookAtTarget.transform.position);
		}
		else if(bRotatetoDirection)
		{
			// The Vector2 displacement is widened to a Vector3 with z = 0.
			RotateObject(vecMoveAmount);
		}
	}

	private void MoveToTarget(Vector3 vecTarget)
	{
		// Axis locks pin the target's coordinate on a disabled axis to the current one. With both
		// axes disabled, the object does not move.
		if(bXAxis && !bYAxis)
		{
			vecTarget.y = gameObject.transform.position.y;
		}
		else if(!bXAxis && bYAxis)
		{
			vecTarget.x = gameObject.transform.position.x;
		}
		else if(!bXAxis && !bYAxis)
		{
			return;
		}

		// On a new target, the braking record is cleared and the current speed is turned onto the
		// new heading with its length kept. Example: a step of (0,2) toward a target due right
		// becomes (2,0).
		if(vecPreviousTarget != vecTarget)
		{
			fPreviousMaxSpeed 	= 0f;
			fPreviousAccelationDistance = 0f;
			vecPreviousTarget 	= vecTarget;
			vecDirection 		= vecTarget - gameObject.transform.position;
			vecMoveAmount 		= (vecDirection.normalized * vecMoveAmount.magnitude);
		}

		Debug.DrawRay(gameObject.transform.position, vecDirection.normalized*30, Color.blue);

		float fdist = Vector3.Distance(vecTarget, gameObject.transform.position);

		// On arrival, motion is zeroed. bMoveToTarget is cleared only when not following, so a
		// followed object keeps being tracked.
		if(fdist <= fStopDist) 
		{ 
			if(!bFollowTarget)
			{
				bMoveToTarget = false;
			}

			vecMoveAmount = Vector2.zero;
			vecDirection = Vector2.zero;
			fPreviousMaxSpeed = 0f;
			fPreviousAccelationDistance = 0f;

			if(null != OnCallBack)
			{
				OnCallBack();
			}
		}	

		if(fAccelation != 0f)
		{
			vecMoveAccel = (vecDirection.normalized * fAccelation * Time.fixedDeltaTime);
			
			// Braking distance is v²/(2a), using the top step length and the per-step
			// acceleration. Example: top 2 and acceleration 0.2 give 4/0.4 = 10, so within 10
			// units each step shrinks by 0.2.
			float tgFAD = (fPreviousMaxSpeed*fPreviousMaxSpeed)/(2*vecMoveAccel.magnitude);
			
			if(fdist <= tgFAD)
			{
				vecMoveAmount -= vecMoveAccel;
			}
			else
			{
				vecMoveAmount += vecMoveAccel;
			}
			
			// The capped step keeps the current heading.
			if(vecMoveAmount.magnitude > fMaxSpeed)
			{
				vecMoveAmount = (vecDirection.normalized * fMaxSpeed);
			}
			
			// Below 0.1 the record resets, so the next leg's braking distance is computed from
			// that leg's own top speed.
			if(vecMoveAmount.magnitude > fPreviousMaxSpeed)
			{
				fPreviousMaxSpeed = vecMoveAmount.magnitude;
			}
			else if(vecMoveAmount.magnitude < 0.1f)
			{
				fPreviousMaxSpeed = 0f;
			}
		}
		else
		{
			// With zero acceleration, every step moves at full fMaxSpeed with no ramp or braking.
			vecMoveAmount = (vecDirection.normalized * fMaxSpeed);
		}
		
		gameObject.transform.Translate(vecMoveAmount, Space.World);

	}

	/// <summary>
	/// There is no arrival or braking here, and the step keeps growing until capped. The axis locks
	/// zero components after the cap. Example: heading (1,1) with cap 10 gives (7.07,7.07), and
	/// locking Y leaves (7.07,0).
	/// </summary>
	private void MoveToDirection(Vector2 a_vecDirection)
	{		
		if(fAccelation != 0f)
		{
			vecMoveAccel = ((a_vecDirection.normalized * fAccelation * Time.fixedDeltaTime));
			vecMoveAmount = vecMoveAmount + vecMoveAccel;

			if(vecMoveAmount.magnitude > fMaxSpeed)
			{
				vecMoveAmount = a_vecDirection.normalized * fMaxSpeed;
			}
		}
		else
		{
			vecMoveAmount = a_vecDirection.normalized * fMaxSpeed;
		}

		if(false == bXAxis)
		{
			vecMoveAmount.x = 0f;
		}
		if(false == bYAxis)
		{
			vecMoveAmount.y = 0f;
		}

		gameObject.transform.Translate(vecMoveAmount, Space.World);
	}
	
	/// <summary>
	/// The Z angle is measured from straight down and signed by x. Moving right (1,0) gives 90,
	/// moving down gives 0, and moving up gives 180. Each step covers fixedDeltaTime ×
	/// fRotateionSpeed of the remaining turn, which is 2% at 0.02 × 1.
	/// </summary>
	private void RotateObject(Vector3 a_vecMoveAmount)
	{
		float sign = Mathf.Sign(a_vecMoveAmount.x);

		float fAngle = (sign) * Vector3.Angle(a_vecMoveAmount, Vector3.down);

		Vector3 tgFV = new Vector3(0f, 0f, fAngle);
		Quaternion tgQV = Quaternion.Euler(tgFV);
		
		gameObject.transform.rotation = Quaternion.Lerp (gameObject.transform.rotation, tgQV, Time.fixedDeltaTime * fRotateionSpeed);

	}

	/// <summary>
	/// Uses the same angle rule as RotateObject, applied to the offset from this object to the
	/// target.
	/// </summary>
	private void LookAtTarget(Vector3 vecTargetPos)
	{
		float sign = Mathf.Sign(vecTargetPos.x - gameObject.transform.position.x);



		float fAngle = (sign) * Vector3.Angle(vecTargetPos - gameObject.transform.position, Vector3.down);

		Vector3 tgFV = new Vector3(0f, 0f, fAngle);
		Quaternion tgQV = Quaternion.Euler(tgFV);
		
		gameObject.transform.rotation = Quaternion.Lerp (gameObject.transform.rotation, tgQV, Time.fixedDeltaTime * fRotateionSpeed );
	}
}
