/*
 * Moves the Slytherin underground in a straight line for a random distance, then hands over to the
 * showing state. PlayState picks the distance and one of eight directions with no wall within
 * reach of it. Update then advances the rigidbody each frame, with a looping move sound, until the
 * covered distance reaches the chosen one.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlytherinState_WalkingUnderground : SlytherinState
{
    [Space(6)]
    public AudioClip moveUndegroundSFX;

    public float undgrnSpeed = 7f;
    //The minduration in meters
    public float minUndgrndDistance = 5f;
    public float maxUndgrndDistance = 8f;

    private float undgrDistance; //The distance slytherin will cover under ground
    private float curUndgrDistance; //Counter
    private Vector3 direction;

    private EnemySFX sfx;


    protected override void Initialize()
    {
        sfx = slytherin.GetComponentInChildren<EnemySFX>();
    }

    public override void PlayState()
    {
        Reset();
        StartWalking();
    }

    private void Reset()
    {
        curUndgrDistance = 0f;
    }

    private void StartWalking()
    {
        // If every direction is blocked, direction stays zero: the Slytherin does not move, but
        // the counter still advances, so the state still ends and switches to showing.
        direction = GetRandomDirectionUndgrnd();
        if (direction == Vector3.zero)
        {
            Debug.LogError("Walls is everywhere! O_O");
        }
    }

    /// <summary>
    /// Also sets undgrDistance as a side effect, so calling it changes how long the current
    /// underground walk lasts.
    /// </summary>
    public Vector3 GetRandomDirectionUndgrnd()
    {
        undgrDistance = Random.Range(minUndgrndDistance, maxUndgrndDistance);

        Vector3[] dirs = Directions.EightDirections;

        List<Vector3> availableDirs = new List<Vector3>();

        for (int x = 0; x < dirs.Length; x++)
        {
            //Works correctly
            if (NoWallThere(dirs[x], undgrDistance))
                availableDirs.Add(dirs[x]);
        }

        //Slytherin can't walk anywhere - there are walls everywhere
        if (availableDirs.Count == 0)
            return Vector3.zero;

        int index = Random.Range(0, availableDirs.Count);
        return availableDirs[index];
    }

    private bool NoWallThere(Vector3 dir, float distance)
    {
        //Collider radius of player is 1, so...
        return !Physics.Raycast(rb.position, dir, distance + 1f, slytherin.wallMask.value);
    }

    private void Update()
    {
        //Walk down|up under the ground
        WalkingUnderground();
    }

    private void WalkingUnderground()
    {
        //This is a distance slytherin will be walk down|up under the ground
        float step = undgrnSpeed * Time.deltaTime;
        if (DistanceTooFar(step)) return;

        //Change position
        rb.position += direction.normalized * step;
        TurnOnSFX();
    }

    /// <summary>
    /// Counts the step before moving, so the last step is never applied; e.g. speed 7 at 60 fps is
    /// about 0.117 per frame, so a 6-unit walk moves for 51 frames and ends on the 52nd.
    /// </summary>
    private bool DistanceTooFar(float step)
    {
        curUndgrDistance += step;
        if (curUndgrDistance >= undgrDistance)
        {
            sfx.Stop();
            slytherin.SetShowingState();
            return true;
        }
        return false;
    }

    private void TurnOnSFX()
    {
        if (!sfx.loop) sfx.PlayLoop(moveUndegroundSFX);
    }

    protected override void StopState()
    {
        curUndgrDistance = 0f;
    }
}
