/*
 * Declares an empty component type with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI.Backpack
{   //攻击目标指示箭头
    public class PointUI : MonoBehaviour
    {
    }
}
