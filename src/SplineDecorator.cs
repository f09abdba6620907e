/*
 * At Awake, spawns frequency copies of the whole items array along the spline. It walks the items
 * in order and spaces every instance evenly by curve parameter. Each instance can be turned to
 * face along the curve, and all are parented to this object.
 */
using UnityEngine;

public class SplineDecorator : MonoBehaviour
{

    public BezierSpline spline;

    public int frequency;

    public bool lookForward;

    public Transform[] items;

    private void Awake( ) {
        if ( frequency <= 0 || items == null || items.Length == 0 )
            return;
        
        // stepSize first holds the instance count. For an open spline the step is 1/(count-1), so
        // the last item lands at t=1. For a loop or a single item it is 1/count, so no item sits
        // on the closing point. Example: frequency 2 with 3 items gives count 6, so an open spline
        // places them at 0, 0.2, ... 1.
        float stepSize = frequency * items.Length;
        if ( spline.Loop || stepSize.Equals( 1f ) ) {
            stepSize = 1f / stepSize;
        }
        else {
            stepSize = 1f / ( stepSize - 1f );
        }
        int placedCounter = 0;
        for ( int p = 0; p < frequency; p++ ) {
            for ( int i = 0; i < items.Length; i++ ) {
                Transform item = Instantiate( items[ i ] );
                Vector3 point = spline.GetPoint( placedCounter * stepSize );
                item.transform.localPosition = point;
                if ( lookForward ) {
                    item.transform.LookAt( ( point ) + spline.GetDirection( placedCounter * stepSize ) );
                }
                // The parent is set after the position, so the item keeps the spline point as its
                // world position.
                item.transform.parent = transform;
                placedCounter++;
            }
        }
    }
} 
