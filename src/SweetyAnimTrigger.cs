/*
 * Unity component whose Start and Update are empty, so it does nothing.
 */
using UnityEngine;

public class SweetyAnimTrigger : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
