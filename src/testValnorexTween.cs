/*
 * Runs a tween demo from a coroutine Start. After a two-second wait it switches on testType and
 * builds ValnorexTween.Hash tables from alternating key and value arguments. It waits two more
 * seconds, then passes the tables with this gameObject to ct, or to ctPhysic for JumpPhysic. Cases
 * that start a colour tween and a motion tween call both in the same frame, so the two run side by
 * side. The MoveTo and JumpPhysic cases never finish, because they keep pausing and resuming, or
 * keep re-issuing the move, until the coroutine is stopped.
 */
using UnityEngine;
using System.Collections;

public class testValnorexTween : MonoBehaviour {

    /// <summary>
    /// Used only as the look target in the LookTo case.
    /// </summary>
    public GameObject m_camera;

      public enum ValnorexTweenTestEnum
        {
            LookTo,
            MovePath,
            MoveTo,
            Scale,
            ShakeRot,
            ShakeScale,
            ShakePos,
            PunchScale,
            PunchRot,
            PunchPos,
            Coloration,
            Rotate,
            FadeFrom,
            FadeTo,
            PunchPosition,
            ShakePosition,
            JumpPhysic
        };

      /// <summary>
      /// Values with no case below, such as Scale, ShakePos, PunchPos and Rotate, make Start end
      /// after its first wait without starting any tween.
      /// </summary>
      public ValnorexTweenTestEnum testType;

      /// <summary>
      /// ct handles every case except JumpPhysic, which uses ctPhysic.
      /// </summary>
      public ControlTweenAbstract ct;

      public ControlTweenForPhysic ctPhysic;
	
    // Use this for initialization
	IEnumerator Start () 
    {
        // The wait inside each case adds to this one, so tweens start about four seconds after
        // Start.
        yield return new WaitForSeconds(2);

        Hashtable hash;
        Hashtable hash1;

        switch (testType)
        {
            case ValnorexTweenTestEnum.MovePath:
                // Eight points at height 20 trace a square with corners at plus or minus 30 on x
                // and z, including the midpoints of its edges.
                Vector3[] tabPath = new Vector3[] { new Vector3(30, 20, -30), new Vector3(30, 20, 0), new Vector3(30, 20, 30), new Vector3(0, 20, 30), new Vector3(-30, 20, 30), new Vector3(-30, 20, 0), new Vector3(-30, 20, -30), new Vector3(0, 20, -30) };
                hash = ValnorexTween.Hash("time", 20, "path", tabPath, "easetype", ValnorexTween.EaseType.linear, "looktarget", new Vector3(0, 0, 0), "looktime", 0, "looptype", ValnorexTween.LoopType.loop);
                yield return new WaitForSeconds(2);
                ct.MoveTo(gameObject, hash);
                break;


            case ValnorexTweenTestEnum.LookTo:
                // The camera's Transform is passed, not a fixed position.
                hash = ValnorexTween.Hash("time", 2, "looktarget",  m_camera.transform, "easetype", ValnorexTween.EaseType.easeOutCirc, "looptype", ValnorexTween.LoopType.loop);
                yield return new WaitForSeconds(2);
                ct.LookTo(gameObject,hash);
                break;

            case ValnorexTweenTestEnum.Coloration:
                // includechildren set to true passes the child objects along with this one; the
                // delay of 5 is the only delay key any case sets.
                hash = ValnorexTween.Hash("time", 4, "delay", 5, "looptype", ValnorexTween.LoopType.pingPong, "color", Color.green, "includechildren",true);           
                
                yield return new WaitForSeconds(2);
                ct.ColorTo(gameObject, hash);
                yield return new WaitForSeconds(2);
                // Pause and Resume are static, take the target object, and are each called here
                // with true, two seconds apart.
                ControlTweenAbstract.Pause(gameObject, true);
                yield return new WaitForSeconds(2);
                ControlTweenAbstract.Resume(gameObject, true);


                break;

            case ValnorexTweenTestEnum.PunchScale:
                // The colour hash and the amount hash are kept separate because they go to two
                // different calls.
                hash = ValnorexTween.Hash("time", 4, "looptype", ValnorexTween.LoopType.pingPong, "color", Color.red);
                hash1 = ValnorexTween.Hash("time", 4, "looptype", ValnorexTween.LoopType.pingPong, "amount", new Vector3(10,10,10));
                yield return new WaitForSeconds(2);
                ct.ColorTo(gameObject, hash);
                ct.PunchScale(gameObject, hash1);
                break;

            case ValnorexTweenTestEnum.ShakeRot:
                hash = ValnorexTween.Hash("time", 4, "looptype", ValnorexTween.LoopType.pingPong, "color", Color.red);
                hash1 = ValnorexTween.Hash("time", 4, "looptype", ValnorexTween.LoopType.pingPong, "amount", new Vector3(10, 10, 10));
                yield return new WaitForSeconds(2);
                ct.ColorTo(gameObject, hash);
                ct.ShakeRotation(gameObject, hash1);
                break;

            case ValnorexTweenTestEnum.ShakeScale:
                hash = ValnorexTween.Hash("time", 4, "looptype", ValnorexTween.LoopType.pingPong, "color", Color.red);
                hash1 = ValnorexTween.Hash("time", 4, "looptype", ValnorexTween.LoopType.pingPong, "amount", new Vector3(5, 5, 5));
                yield return new WaitForSeconds(2);
                ct.ColorTo(gameObject, hash);
                ct.ShakeScale(gameObject, hash1);
                break;
            case ValnorexTweenTestEnum.PunchRot:
                hash = ValnorexTween.Hash("time", 4, "looptype", ValnorexTween.LoopType.pingPong, "color", Color.red);
                hash1 = ValnorexTween.Hash("time", 4, "looptype", ValnorexTween.LoopType.pingPong, "amount", new Vector3(50, 50, 50));
                yield return new WaitForSeconds(2);
                ct.ColorTo(gameObject, hash);
                ct.PunchRotation(gameObject, hash1);
                break;
            case ValnorexTweenTestEnum.MoveTo:
                // Eight points circle the origin on a tilted loop of radius 10, for example (0,
                // 10, 0) at the top and (0, -10, 0) at the bottom.
                Vector3[] tabPath1 = new Vector3[] { new Vector3(-5, 5, 5), new Vector3(0, 10, 0), new Vector3(5, 5, -5), new Vector3(10, 0, -10), new Vector3(5, -5, -5), new Vector3(0, -10, 0), new Vector3(-5, -5, 5), new Vector3(-10, 0, 10) };
                hash = ValnorexTween.Hash("time", 4, "path",tabPath1, "easetype", ValnorexTween.EaseType.linear, "looptype", ValnorexTween.LoopType.loop, "movetopath", true);
                hash1 = ValnorexTween.Hash("time", 1, "looptype", ValnorexTween.LoopType.pingPong, "color", Color.blue);
                // Three tweens with different times (4, 1 and 2 seconds) are started together on
                // the same object.
                Hashtable hash2 = ValnorexTween.Hash("time", 2, "looptype", ValnorexTween.LoopType.pingPong, "rotation", new Vector3(180, 180, 180), "easetype", ValnorexTween.EaseType.linear);
                yield return new WaitForSeconds(2);
                ct.MoveTo(gameObject, hash);
                ct.ColorTo(gameObject, hash1);
                ct.RotateTo(gameObject, hash2);
                // This loop never exits, so the case needs no break. Every two seconds it
                // alternately pauses and resumes all three tweens.
                while (true)
                {
                   

                    yield return new WaitForSeconds(2);
                    ControlTweenAbstract.Pause(gameObject, true);
                    yield return new WaitForSeconds(2);
                    ControlTweenAbstract.Resume(gameObject, true);

                }

            // FadeFrom and FadeTo receive identical hashes with alpha 0, so the only difference
            // between the two cases is which method is called.
            case ValnorexTweenTestEnum.FadeFrom:
                hash = ValnorexTween.Hash("time", 4, "looptype", ValnorexTween.LoopType.pingPong, "alpha", 0);
                yield return new WaitForSeconds(2);
                ct.FadeFrom(gameObject, hash);
                break;

            case ValnorexTweenTestEnum.FadeTo:
                hash = ValnorexTween.Hash("time", 4, "looptype", ValnorexTween.LoopType.pingPong, "alpha", 0);
                yield return new WaitForSeconds(2);
                ct.FadeTo(gameObject, hash);
                break;

            // Same pattern as ShakePosition except for the amount: 50 on each axis here, 2 there.
            case ValnorexTweenTestEnum.PunchPosition:
                hash = ValnorexTween.Hash("time", 1, "looptype", ValnorexTween.LoopType.pingPong, "color", Color.cyan);
                hash1 = ValnorexTween.Hash("time", 4, "looptype", ValnorexTween.LoopType.pingPong, "amount", new Vector3(50, 50, 50));
                yield return new WaitForSeconds(2);
                ct.ColorTo(gameObject, hash);
                ct.PunchPosition(gameObject, hash1);
                break;

            case ValnorexTweenTestEnum.ShakePosition:
                hash = ValnorexTween.Hash("time", 1, "looptype", ValnorexTween.LoopType.pingPong, "color", Color.cyan);
                hash1 = ValnorexTween.Hash("time", 4, "looptype", ValnorexTween.LoopType.pingPong, "amount", new Vector3(2, 2, 2));
                yield return new WaitForSeconds(2);
                ct.ColorTo(gameObject, hash);
                ct.ShakePosition(gameObject, hash1);
                break;

	
            // Each pass takes eight seconds: two seconds before the move is issued, then six more
            // before the next pass.
            case ValnorexTweenTestEnum.JumpPhysic:
              
                while (true)
                {

                    // A new hash is built on every pass instead of reusing one, always with the
                    // same time of 2 and the same target position.
                    hash = ValnorexTween.Hash("time", 2, "position", new Vector3(-7,10,-16));
                    yield return new WaitForSeconds(2);
                    ctPhysic.MoveTo(gameObject, hash);
                    yield return new WaitForSeconds(6);
                }
        }
	}



}
