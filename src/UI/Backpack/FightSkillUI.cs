/*
 * Shows one battle skill button: its cooldown fill, a "light" glow marking an open toggle skill
 * (ChangeSkill) and a "Texiao2" ready glow. Init must run before Update, which reads the skill
 * every frame while a FightScene exists. Hovering highlights the role the skill would target, and
 * leaving clears that highlight on every role.
 */
using Role;
using Skill.Skills;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Game;

namespace UI.Backpack
{
    public class FightSkillUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public BaseSkill skill;
        public Image cd;
        public GameObject texiao;
        public GameObject texiao2;
        public void Init(BaseSkill data)
        {
            skill = data;
            transform.Find("Button").Find("cd").gameObject.SetActive(true);
            cd = transform.Find("Button").Find("cd").GetComponent<Image>();
            // The fill starts at zero; Update sets it each frame from the skill's timers.
            cd.fillAmount = 0;
            texiao = transform.Find("light").gameObject;
            // Only skills whose Skill_type is not Weapon have a "Texiao2" ready glow.
            if (data.SkillData.Skill_type != (int) Define.SKILL_TYPE.Weapon)
            {
                texiao2 = transform.Find("Texiao2").gameObject;
            }
            //切换技能情况
            if (skill is ChangeSkill)
            {
                texiao.gameObject.SetActive(true);
            }
        }
        public void OnPointerEnter(PointerEventData eventData)
        {
            if (RoleMgr.GetMe() == null)
            {
                return;
            }
            // GetAttTarget can give null, in which case nothing is highlighted.
            RoleMgr.GetMe().Player.GetAttTarget(skill.SkillData.Target)?.RoleUi.choose2.SetActive(true);
        }
        public void OnPointerExit(PointerEventData eventData)
        {
            if (RoleMgr.GetMe() == null)
            {
                return;
            }
            // Exit clears choose2 on all roles, not only the one shown on enter.
            foreach (var pair in RoleMgr.GetMe().Roles)
            {
                pair.Value.RoleUi.choose2.SetActive(false);
            }
        }
        //需要Update,
        public void Update()
        {
            if (Scene.FightScene.GetMe() == null)
            {
                return;
            }
            if (skill is ChangeSkill)//当前激活技能显隐
            {
                texiao.SetActive( skill.IsOpen);
            }
            float maxTimer = skill.GetMaxTimer();
            // A negative max timer means the skill shows no cooldown, and the glows keep their
            // last state.
            if (maxTimer < 0)//没有cd,caster
            {
                return;
            }
            // When the skill can be cast, a ChangeSkill shows the ready glow only while closed,
            // and any other skill only while GameMgr.canEnter is true; the fill is cleared.
            if (skill.GetCanCast())
            {
                if (texiao2 != null)
                {
                    if (skill is ChangeSkill)//当前激活技能显隐
                    {
                        texiao2.SetActive(  !skill.IsOpen);
                    }
                    else
                    {
                        texiao2.SetActive(GameMgr.GetMe().canEnter);
                    }
                }
                cd.fillAmount = 0;
            }
            else
            {
                if (texiao2 != null)
                {
                    texiao2.SetActive(false);
                }
                //两位小数，不然不平滑
                float amount = Mathf.Floor(skill.GetCurTimer()/maxTimer*100)/100;
                // Example: current timer 3.456 of a 10 maximum gives 34.56, floored to 34, so the
                // fill is 0.34.
                cd.fillAmount = amount;
            }
        }
    }
}
