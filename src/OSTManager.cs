/*
 * Soundtrack component whose Start and Update hooks are empty, so it has no effect at runtime.
 */
using UnityEngine;

public class OSTManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
