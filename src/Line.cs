/*
 * Component that holds two public points, p0 and p1, for other code to read.
 */
using UnityEngine;

public class Line : MonoBehaviour
{
    public Vector3 p0;
    public Vector3 p1;
} 
