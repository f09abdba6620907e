/*
 * Empty MonoBehaviour with no fields or methods, so it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenroTia;

public class MoneyManager : MonoBehaviour
{
}
