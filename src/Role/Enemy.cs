/*
 * Enemy is a BaseRole driven by a RoleAi. Its Action runs the base step, DealAi, OnAttack (which
 * hands the swing to the AI) and ActionEnd, in that order. Its enemies are the manager's Heroes
 * dictionary and its friends the manager's Enemys dictionary.
 */
using UnityEngine;
using Entity;
using System.Collections.Generic;
using System;

namespace Role
{
    public class Enemy : BaseRole
    {
        public RoleAi Ai;


        public Enemy(RoleProperty data, IReadOnlyList<EquipProperty> curEquips) : base(data, curEquips)
        {
            this.Ai = new RoleAi(this);
        }

        public override void OnDead(BaseRole role, float lv, float damageEx)
        {
            // The enemy leaves the manager's list before base death handling runs, and the
            // player's enemy panel is redrawn afterwards, when this enemy is no longer in that
            // list.
            Game.RoleMgr.GetMe().RemoveEnemy(this);
            base.OnDead(role, lv, damageEx);
            //刷新面板
            Game.RoleMgr.GetMe().Player.ShowEnemyDes();
        }

        public override void Update_1f(float time)
        {
            base.Update_1f(time);
            Ai.Update_1f(time);
        }

        public override void Action()
        {
            base.Action();

            DealAi();
            OnAttack();
            ActionEnd();
        }

        public override void OnAttack()
        {
            Debug.Log(RoleIndex + "发动了攻击");
            this.Ai.OnAttack();
        }

        public override Dictionary<int, BaseRole> GetEnemys()
        {
            return Game.RoleMgr.GetMe().Heroes;
        }

        public override Dictionary<int, BaseRole> GetFriends()
        {
            return Game.RoleMgr.GetMe().Enemys;
        }


        public override void OnAttackEx(BaseRole target)
        {
            this.RoleEquip.OnAttack(target);
        }
    }
}
