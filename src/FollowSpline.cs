/*
 * Moves an object along a chain of splines from EnvironmentManager at MoveSpeed units per second.
 * It can also turn its forward toward the spline tangent at a capped rate. It tracks a distance
 * along the current spline and the matching normalized parameter. When the parameter reaches 1,
 * the leftover distance carries onto the next spline. The object chases the point at the tracked
 * distance, and the distance only advances once the object is within one frame's step of that
 * point. Restart simply reruns Start.
 */
using UnityEngine;

public class FollowSpline : MonoBehaviour 
{
    public float mMaxRotationSpeed = 20.0f;

    public float mMoveSpeed = 1.0f;

    public float mStartPosOffset = 0f;

    public bool mTeleportOnSplineAtStart = true;

    public bool mUseHeroMoveParams = true;
    
    public bool mOriFollowSpline = true;
    
    private float mCurrentPosOnSpline = 0.0f;

    private float mCurrentNormalizedPosOnSpline = 0.0f;

    private Spline mCurSpline;

    private float mCurMoveDist;

    private float mMaxTurnAngle;

    private float mCurMoveSpeed;

    /// <summary>
    /// Forward from before this frame's rotation, compared with the current forward in TurnAngle.
    /// </summary>
    private Vector3 mLastFrameAt = Vector3.zero;
    
    public float PosOnSpline
    {
		get { return mCurrentPosOnSpline; }
        set { mCurrentPosOnSpline = value; }
    }

    public float NormalizedPosOnSpline
    {
        get { return mCurrentNormalizedPosOnSpline; }
    }

    public Spline CurrentSpline
    {
		get { return mCurSpline; }
        set { mCurSpline = value; }
    }

    public float CurrentMoveDist
    {
        get { return mCurMoveDist; }
    }
    
    public float MoveSpeed
    {
        get { return mCurMoveSpeed; }
        set { mCurMoveSpeed = value; }
    }

    public float TurnAngle
    {
		get 
		{
			// Unsigned angle between last and current forward, made negative when the last forward
			// lay to the object's right, meaning it turned left.
			float lAngle = Vector3.Angle(mLastFrameAt, transform.forward);

			if (Vector3.Dot(mLastFrameAt, transform.right) > 0) lAngle = -lAngle;

			return lAngle;
		}
    }

    public float MaxTurnAngle
    {
        get { return mMaxTurnAngle; }
    }

    void Start()
    {
        mCurMoveSpeed = mMoveSpeed;
        
        // Position fields are only initialised here when no spline was assigned beforehand.
        if ( mCurSpline == null )
        {
            mCurSpline = EnvironmentManager.Instance.GetFirstSpline();
                        
            mCurrentPosOnSpline = mStartPosOffset;
            mCurrentNormalizedPosOnSpline = mCurSpline.ConvertDistanceToNormalizedParameter(mCurrentPosOnSpline);
        }

        if ( mTeleportOnSplineAtStart )
        {
            transform.position = mCurSpline.GetPositionOnSpline(mCurrentNormalizedPosOnSpline);            
        }
    }


    void Update()
    {
        if (mCurSpline == null)
        {
            return;
        }

        Vector3 lSplinePoint = mCurSpline.GetPositionOnSpline(mCurrentNormalizedPosOnSpline);
        
        // --------------------------- Position
        mCurMoveDist = Time.deltaTime * mCurMoveSpeed;

        // The tracked distance only advances when the object is within this frame's step of its
        // target point.
        if ( Vector3.Distance(lSplinePoint, transform.position) < mCurMoveDist )
        {
            mCurrentPosOnSpline += mCurMoveDist;
            mCurrentNormalizedPosOnSpline = mCurSpline.ConvertDistanceToNormalizedParameter(mCurrentPosOnSpline);

			if (mCurrentNormalizedPosOnSpline >= 1f)
			{
				// Carries the overshoot, e.g. a 50-long spline at distance 51.2 continues at 1.2
				// on the next one.
				mCurrentPosOnSpline = mCurrentPosOnSpline - mCurSpline.Length;

				mCurSpline = EnvironmentManager.Instance.GetNextSpline(mCurSpline);

				// With no next spline, movement stops for good because Update returns early while
				// mCurSpline is null.
				if (mCurSpline == null)
				{
					return;
				}

				mCurrentNormalizedPosOnSpline = mCurSpline.ConvertDistanceToNormalizedParameter(mCurrentPosOnSpline);

			}

        	lSplinePoint = mCurSpline.GetPositionOnSpline(mCurrentNormalizedPosOnSpline);
        }

        // Moves a fixed step toward the point; if the object sits exactly on it, the normalized
        // zero vector yields no move.
        Vector3 lVelocity = (lSplinePoint - transform.position).normalized * mCurMoveDist;
        
        transform.position = transform.position + lVelocity;
		
        // --------------------------- Rotation
        mLastFrameAt = transform.forward;

        if ( mOriFollowSpline )
        {
            // RotateTowards takes radians, so mMaxRotationSpeed is read as radians per second;
            // MaxTurnAngle exposes this frame's cap.
            mMaxTurnAngle = mMaxRotationSpeed * Time.deltaTime;
            Vector3 lTargetForward = mCurSpline.GetTangentToSpline(mCurrentNormalizedPosOnSpline);
            
            if (lTargetForward.sqrMagnitude > 0)
            {
				transform.forward = Vector3.RotateTowards(transform.forward, lTargetForward, mMaxTurnAngle, 1);
            }
        }
    }

    public void Restart()
    {
        Start();
    }
}
