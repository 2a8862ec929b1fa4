/*
 * Runs a role's attack as a timed script. InternalEvent loads the animator entry named by the
 * queued data and resolves its events. Update steps the role forward, counts calls in Timer and
 * fires each event whose time matches. Events spawn effects, queue hit and dead states on targets,
 * move the attacker onto one or several targets, and end the attack through Complete. Complete
 * returns the role to KeepPosition and then either replays the script for the next target or hands
 * over to the next queued state.
 */
using System.Collections.Generic;
using Data;
using Game;
using UnityEngine;

namespace Role.States.State
{
    public class Att : BaseState
    {
        /// <summary>
        /// Events resolved on entry; any event whose name does not resolve is dropped.
        /// </summary>
        private List<AnimatorEventData> _eventDataList;
        private bool _noMove = false;
        private bool _isBack = false;
        /// <summary>
        /// -1 means a single target; att3 starts it at 0 so the attack steps through DamageList one
        /// target per pass.
        /// </summary>
        private int _curTargetIndex = -1;

        public Att(BaseRole role) : base(role)
        {
            Type = StateType.att;
        }

        public override bool InternalEvent(StateType key, RoleStateData roleStateData = null)
        {
            base.InternalEvent(key, roleStateData);
            if (roleStateData == null)
            {
                // Returning false here makes ChangeState switch to idle instead.
                return false;
            }
            var data = JsonDataMgr.GetAnimatorDataByName(roleStateData.Animation);
            if (data == null)
            {
                return false;
            }
            List<AnimatorEventData> eventDataList = new List<AnimatorEventData>();
            foreach (var pair in data.Event)
            {
                var eventData = JsonDataMgr.GetAnimatorEventDataByName(pair.Value);
                if (eventData != null)
                {
                    eventDataList.Add(eventData);
                }
            }
            _isBack = false;
            _curTargetIndex = -1;
            _eventDataList = eventDataList;
            if (data.Move.Equals("att3"))
            {
                _curTargetIndex = 0;
            }
            // _noMove being true means the attacker does not move forward; see UpdatePos.
            _noMove = data.Move.Equals("att0");
            return true;
        }

        public override void Complete()
        {
            if (Role.RoleUi == null)
            {
                return;
            }
            if (_isBack)
            {
                // Snaps the role back to its starting spot after a target or targets jump.
                Role.RoleUi.transform.parent.localPosition = Role.KeepPosition;
            }
            // Resetting Timer makes the event script replay from the start on the next Update.
            Timer = 0;
            // Example with 3 targets: after the third jump the index is 3, so 3 > 3 fails and the
            // attack ends; before that the method returns and the script replays for the next
            // target.
            if (_curTargetIndex > -1 && RoleStateData.DamageList.Count > _curTargetIndex)
            {
                return;
            }
            _curTargetIndex = -1;
            _eventDataList = null;
            base.Complete();
        }

        public override void Update(float time)
        {
            UpdatePos(time);
            // Timer counts Update calls, so event times are measured in calls, not seconds; it is
            // incremented before the comparison, so the first call matches time 1.
            Timer++;
            if (_eventDataList != null)
            {
                foreach (var k in _eventDataList)
                {
                    if (Timer == k.time)
                    {
                        Event(k);
                    }
                }
            }
        }

        private void UpdatePos(float time)
        {
            if (_noMove)
            {
                return;
            }
            if (Role.RoleUi == null)
            {
                return;
            }
            Transform parent = Role.RoleUi.transform.parent;
            Vector3 pos = parent.localPosition;
            // Each step is Direct × attack speed × role scale × time, so a larger role moves
            // farther per call.
            pos.x += Role.RoleUi.Direct * (CommonConfig.roleAnimaAttSpeed * Role.Config.scale * time);
            // A step that would land more than 2.5 units from KeepPosition is dropped, which caps
            // how far the role advances.
            if (Vector3.Distance(pos, Role.KeepPosition) > 2.5)
            {
                return;
            }
            {
                parent.localPosition = pos;
            }
        }

        public virtual void Event_Texiao()
        {
            if(RoleStateData?.DamageList == null || RoleStateData.DamageList.Count <=0){
                return;
            }
            foreach(var m in RoleStateData.DamageList){
                // A null entry, or one without an animator, ends the whole loop, so the targets
                // after it are not queued.
                if (m == null || m.Animator == null)
                {
                    return;
                }
                BaseRole target = m.Target;
                var damageList = new List<StateData>();
                // The copy constructor swaps Role and Target, so the entry the target receives
                // names the target as Role and this attacker as Target.
                damageList.Add(new StateData(m));
                var data = new RoleStateData(StateType.hit, damageList, m.Animator);
                target.StateControl.AddStateList(data);
                // A killing blow queues dead after hit, so the target plays its hit before it
                // dies.
                if (m.Animator.Equals("dead"))
                {
                    data = new RoleStateData(StateType.dead, damageList, m.Animator);
                    target.StateControl.AddStateList(data);
                }
            }
        }

        public void Event(AnimatorEventData eventData)
        {
            // Every event fires its effect first, whatever kind it is.
            Texiao(eventData.Texiao);
            switch (eventData.Event)
            {
                case "end":
                    Complete();
                    break;
                case "shanghai":
                    Event_Texiao();
                    break;
                case "target":
                    if (RoleStateData != null && RoleStateData.DamageList != null && RoleStateData.DamageList.Count > 0)
                    {
                        BaseRole target = RoleStateData.DamageList[0].Target;
                        if (target.RoleUi == null)
                        {
                            return;
                        }
                        if (Role.RoleUi == null)
                        {
                            return;
                        }
                        Vector3 pos = target.RoleUi.transform.parent.localPosition;
                        Role.RoleUi.transform.parent.localPosition = pos;
                        // Tells Complete it must move the role back to KeepPosition.
                        _isBack = true;
                    }
                    break;
                case "targets":
                    if (RoleStateData != null && RoleStateData.DamageList != null && RoleStateData.DamageList.Count > _curTargetIndex)
                    {
                        // Reads the current index and then advances it, so each targets event
                        // jumps to the next entry.
                        BaseRole target = RoleStateData.DamageList[_curTargetIndex++].Target;
                        if (target.RoleUi == null)
                        {
                            return;
                        }
                        if (Role.RoleUi == null)
                        {
                            return;
                        }
                        Vector3 pos = target.RoleUi.transform.parent.localPosition;
                        Role.RoleUi.transform.parent.localPosition = pos;
                        _isBack = true;
                    }
                    else
                    {
                        // With no target left, the attack ends.
                        Complete();
                    }
                    break;
            }
        }
    }
}
