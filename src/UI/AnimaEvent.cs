/*
 * Freezes the Animator on this object, or destroys the object two levels up in the hierarchy.
 */
using UnityEngine;

namespace UI
{
    public class AnimaEvent : MonoBehaviour
    {
        public void End()
        {
            Destroy(transform.parent.parent.gameObject);
        }

        public void Stop()
        {
            transform.GetComponent<Animator>().speed = 0;
        }
    }
}
