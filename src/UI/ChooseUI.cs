/*
 * Marks a fighter under the mouse and reports it to the fight scene. Hovering shows the choose
 * child and, during a fight, sets this object as RoleMgr's target. Leaving clears both.
 */
using Game;
using Scene;
using UnityEngine;

namespace UI
{
    public class ChooseUI : MonoBehaviour
    {
        private Transform choose;

        private void Awake()
        {
            choose = transform.Find("choose");
            choose.gameObject.SetActive(false);
        }

        private void OnMouseDown()
        {
            if (FightScene.GetMe() == null)
            {
                return;
            }
            // The object's name must be a number, the fighter's index; Convert.ToInt32 throws on
            // any other name. Members of Hero group open hero info, and all others open enemy
            // info.
            if (transform.parent.name.Equals("Hero group"))
            {
                FightScene.GetMe().ShowHeroInfo(System.Convert.ToInt32(transform.name));
            }
            else
            {
                FightScene.GetMe().ShowEnemyInfo(System.Convert.ToInt32(transform.name));
            }
            
        }

        private void OnMouseEnter()
        {
            choose.gameObject.SetActive(true);
            if (FightScene.GetMe())
            {
                RoleMgr.GetMe().Target = transform;
            }
        }

        private void OnMouseOver()
        {
            
        }

        private void OnMouseExit()
        {
            choose.gameObject.SetActive(false);
            if (FightScene.GetMe())
            {
                RoleMgr.GetMe().Target = null;
            }
        }
    }
}
