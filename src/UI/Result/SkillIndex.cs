/*
 * Holds a string id and an index, which defaults to -1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Result
{
    public class SkillIndex: MonoBehaviour
    {
        public string id;
        public int index = -1;
    }
}
