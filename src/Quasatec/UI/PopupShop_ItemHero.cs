/*
 * A MonoBehaviour with no members.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Quasatec.UI
{
    public class PopupShop_ItemHero : MonoBehaviour
    {
    
    }
}
