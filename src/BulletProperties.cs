/*
 * Empty component with no fields or behaviour; only its type can be attached.
 */
using UnityEngine;

public class BulletProperties : MonoBehaviour
{
}
