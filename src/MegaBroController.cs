/*
 * Base class for the boss's mode controllers: it caches the sound source, holds the target set
 * from outside and offers wall-aware direction picking. Its empty virtual hooks let each mode
 * react to walking, shooting and skin animation callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

public class MegaBroController : MonoBehaviour {

    public float megaBroRadius;

    protected Transform target;

    protected MegaBroSounds source;

    public virtual void Awake ()
    {
        source = GetComponentInChildren<MegaBroSounds>();
    }

    public virtual void SetTarget(Transform _target)
    {
        target = _target;
    }

    /// <summary>
    /// Keeps each candidate whose radius-1 sphere cast from the Rigidbody position hits nothing on
    /// mask within the leg length plus megaBroRadius (for example 3 + 0.5 = 3.5), then picks one at
    /// random. If none is free, it logs an error and returns Vector3.zero.
    /// </summary>
    protected Vector3 GetRandomDirection(Vector3[] _directions, Rigidbody _rb, float _maxDistance, LayerMask mask)
    {
        List<Vector3> availableDirs = new List<Vector3>();

        float dist = _maxDistance + megaBroRadius;
        for (int i = 0; i < _directions.Length; i++)
        {
            if (!IsWallThere(_rb.position, _directions[i], dist, mask))
                availableDirs.Add(_directions[i]);
        }

        if (availableDirs.Count == 0)
        {
            Debug.LogError("There is no possible ways to walk");
            return Vector3.zero;
        }

        int index = Random.Range(0, availableDirs.Count);
        return availableDirs[index];
    }

    /// <summary>
    /// Uses the same wall test as GetRandomDirection from an arbitrary start point and returns
    /// every free direction; the list may be empty.
    /// </summary>
    protected List<Vector3> GetAvailableDirections(Vector3[] _directions, Vector3 _startPosition, float _distance, LayerMask mask)
    {
        List<Vector3> result = new List<Vector3>();
        result.Clear();

        float dist = _distance + megaBroRadius;
        for (int i = 0; i < _directions.Length; i++)
        {
            if (!IsWallThere(_startPosition, _directions[i], dist, mask))
                result.Add(_directions[i]);
        }

        return result;
    }

    private bool IsWallThere(Vector3 position, Vector3 _direction, float _distance, LayerMask _mask)
    {
        RaycastHit hit;
        return Physics.SphereCast(position, 1f, _direction, out hit, _distance, _mask.value);
    }

    public virtual void ShotImmediatly()
    {

    }

    public virtual void Walk()
    {

    }

    public virtual void Stop()
    {

    }

    public virtual void DisappearanceComplete()
    {

    }

    public virtual void AppearanceComplete()
    {

    }

    public virtual void CastComplete()
    {

    }
}
