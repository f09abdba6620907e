/*
 * Step and Step2 play the first or second movement clip through the assigned enemy's PlaySFX.
 */
using UnityEngine;

public class MoveSFX : MonoBehaviour
{
    public AudioClip moveSFX;

    public AudioClip moveSFX2;

    [Space(6)]
    public Enemy baseEnemy;

    void Step(){
        baseEnemy.PlaySFX(moveSFX);
	}

    void Step2()
    {
        baseEnemy.PlaySFX(moveSFX2);
    }
}
