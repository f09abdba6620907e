/*
 * Moves this object along the spline every frame. progress rises by deltaTime/duration, so one
 * pass takes duration seconds. Once stops at the end, Loop wraps to the start, and any other mode
 * bounces back and forth.
 */
using UnityEngine;

public class SplineWalker : MonoBehaviour
{
    public BezierSpline spline;

    public float duration;

    float progress;

    bool goingForward = true;

    public bool lookForward;

    public SplineWalkerMode mode;

    private void Update( ) {
        if ( goingForward ) {
            progress += Time.deltaTime / duration;
            if ( progress > 1f ) {
                if ( mode == SplineWalkerMode.Once ) {
                    progress = 1f;
                }
                else if ( mode == SplineWalkerMode.Loop ) {
                    progress -= 1f;
                }
                else{
                    // The overshoot is reflected: progress 1.03 becomes 0.97 and the walker starts
                    // heading back.
                    progress = 2f - progress;
                    goingForward = false;
                }
            }
        }
        else {
            progress -= Time.deltaTime / duration;
            if ( progress < 0f ) {
                // The overshoot is mirrored at the start the same way, so -0.02 becomes 0.02.
                progress = -progress;
                goingForward = true;
            }
        }
        Vector3 position = spline.GetPoint( progress );
        transform.localPosition = position;
        if ( lookForward ) {
            transform.LookAt( position + spline.GetDirection( progress ) );
        }
    }
} 
