/*
 * Direction sets on the XZ plane and wall probes for choosing movement. EightDirections lists
 * compass directions clockwise from forward, and SevenDirections is the same list without forward.
 * Each direction is tested for a wall with a sphere cast, and a random open one can be drawn from
 * the eight. Diagonals are not normalized, so their length is about 1.41.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class Directions
{
    /// <summary>
    /// A new array is built on every read, so a caller can change its copy without affecting
    /// others.
    /// </summary>
    public static Vector3[] EightDirections
    {
        get
        {
            return new Vector3[] {
                Vector3.forward,
                new Vector3(1f, 0f, 1f),
                Vector3.right,
                new Vector3(1f, 0f, -1f),
                Vector3.back,
                new Vector3(-1f, 0f, -1f),
                Vector3.left,
                new Vector3(-1f, 0f, 1f)
            };
        }
    }

    public static Vector3[] SevenDirections {
        get {
            return new Vector3[] {

			    new Vector3(1f, 0f, 1f),
                Vector3.right,
                new Vector3(1f, 0f, -1f),
                Vector3.back,
                new Vector3(-1f, 0f, -1f),
                Vector3.left,
                new Vector3(-1f, 0f, 1f)
			};
        }
	}

    /// <summary>
    /// True when a sphere of radius 0.3 cast from sourcePosition along direction hits a collider in
    /// wallMask within distance.
    /// </summary>
    public static bool IsWallThere(Vector3 sourcePosition, Vector3 direction, float distance, LayerMask wallMask) {
        RaycastHit hitInfo;
        return Physics.SphereCast(sourcePosition, 0.3f, direction, out hitInfo, distance, wallMask.value);
    }

    public static Vector3[] GetAvailableDirections(Vector3[] directions, Vector3 sourcePosition, float distance, LayerMask wallMask) {
        List<Vector3> availableDirections = new List<Vector3>();
        foreach (var dir in directions) {
            if (!Directions.IsWallThere(sourcePosition, dir, distance, wallMask)) {
                availableDirections.Add(dir);
            }
        }

        return availableDirections.ToArray();
    }

    public static List<Vector3> GetAvailableDirectionsList(Vector3[] directions, Vector3 sourcePosition, float distance, LayerMask wallMask) {
        return new List<Vector3>(Directions.GetAvailableDirections(directions, sourcePosition, distance, wallMask));
    }

    /// <summary>
    /// Returns Vector3.zero when all eight directions are blocked, so callers must treat zero as no
    /// move.
    /// </summary>
    public static Vector3 GetRandomDirectionFromEight(Vector3 sourcePosition, float maxDistance, LayerMask wallMask) {
        Vector3[] directions = Directions.GetAvailableDirections(Directions.EightDirections, sourcePosition, maxDistance, wallMask);
        if (directions.Length > 0) {
            int randIdx = UnityEngine.Random.Range(0, directions.Length);
            return directions[randIdx];
        }
        return Vector3.zero;
    }

}
