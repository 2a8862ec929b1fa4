/*
 * A clickable overlay that, when clicked, turns off auto-fight on the current fight scene if one
 * exists, then removes itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;


namespace UI
{
    public class AutoFightUI : MonoBehaviour, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            if (Scene.FightScene.GetMe() != null)
            {
                Scene.FightScene.GetMe().autoFight = false;
            }

            Destroy(gameObject);
        }
    }
}
