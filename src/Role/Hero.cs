/*
 * Hero is a BaseRole whose turn runs the base step, DealAi, OnAttack and ActionEnd, with the
 * attack handed to its RoleAi. Unlike Enemy it keeps the base GetEnemys and GetFriends, and on
 * death it is removed through RemoveRole before the base death handling runs.
 */
using UnityEngine;
using Entity;
using System.Collections.Generic;
using System;

namespace Role
{
    public class Hero : BaseRole
    {
        public RoleAi Ai;

        public Hero(RoleProperty data, IReadOnlyList<EquipProperty> curEquips) : base(data, curEquips)
        {
            this.Ai = new RoleAi(this);
        }

        public override void OnDead(BaseRole role, float lv, float damageEx)
        {
            Game.RoleMgr.GetMe().RemoveRole(this);
            base.OnDead(role, lv, damageEx);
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

        public override void OnAttackEx(BaseRole target)
        {
            this.RoleEquip.OnAttack(target);
        }
    }
}
