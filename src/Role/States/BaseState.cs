/*
 * Defines the base state and the controller that runs each role's state machine. BaseStateControl
 * keeps one instance per StateType plus a first-in, first-out queue of RoleStateData. ChangeState
 * asks the current state's ExternalEvent whether it may be left, then asks the new state's
 * InternalEvent whether it accepts the data; if the new state refuses, it falls back to idle. A
 * state calls Complete when it is done, which takes the next queued entry or returns to idle.
 * BaseState.Texiao turns an animation event's effect data into line, particle and bullet visuals
 * aimed at the queued damage list.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Role.States
{
    public class BaseState
    {
        public StateType Type;
        protected BaseRole Role;
        protected RoleStateData RoleStateData = null;
        /// <summary>
        /// Reset to 0 on entry; subclasses use it to count Update calls.
        /// </summary>
        protected int Timer = 0;

        protected BaseState(BaseRole role)
        {
            Role = role;
        }
        /// <summary>
        /// Veto on leaving this state for key; returning true lets ChangeState go ahead.
        /// </summary>
        public virtual bool ExternalEvent(StateType key)
        {
            return true;
        }
        /// <summary>
        /// Entry hook: it resets Timer and stores the payload, and a subclass that returns false
        /// makes ChangeState fall back to idle.
        /// </summary>
        public virtual bool InternalEvent(StateType key, RoleStateData data = null)
        {
            Debug.Log("aaaaaaaaaaa state : " + key);
            Timer = 0;
            RoleStateData = data;
            return true;
        }
        public virtual void Update(float time)
        {

        }
        public virtual void Complete()
        {
            Role.StateControl.NextState();
        }

        public void Texiao(Data.TexiaoAnimatorData texiao)
        {
            // The line effect is drawn only when line data exists and there are damage targets,
            // and it does not depend on the particle checks below.
            var lineData = Data.JsonDataMgr.GetLineData(texiao.line);
            if (lineData != null)
            {
                if (RoleStateData != null && RoleStateData.DamageList != null && RoleStateData.DamageList.Count > 0)
                {
                    Game.SceneMgr.LineUi(Role, lineData, RoleStateData.DamageList, texiao, Vector3.zero);
                }
            }
            // A name of "none" means no particle effect and skips the bullets as well.
            if (texiao.name.Equals("none"))
            {
                return;
            }
            var data = Data.JsonDataMgr.GetParticalData(texiao.name);
            if (data == null)
            {
                return;
            }
            if (texiao.bullet.Equals("none"))
            {
                Game.SceneMgr.TexiaoUi(Role, data, texiao);
            }
            else
            {
                if (RoleStateData != null && RoleStateData.DamageList != null && RoleStateData.DamageList.Count > 0)
                {
                    var bulletData = Data.JsonDataMgr.GetAnimatorDataByName(texiao.bullet);
                    if (bulletData == null)
                    {
                        return;
                    }
                    // chain and bullet1 send one visual across the whole damage list; every other
                    // move sends one visual per entry.
                    if (bulletData.Move.Equals("chain"))
                    {
                        Game.SceneMgr.BulletUi2(Role, data, RoleStateData.DamageList, bulletData, texiao);
                    }
                    else if (bulletData.Move.Equals("bullet1"))
                    {
                        Game.SceneMgr.BulletUi2(Role, data, RoleStateData.DamageList, bulletData, texiao);
                    }
                    else
                    {
                        foreach (var m in RoleStateData.DamageList)
                        {
                            if (bulletData.Move.Equals("bullet2"))
                            {
                                Game.SceneMgr.BulletUi(Role, data, m, bulletData, texiao);
                            }
                            else if (bulletData.Move.Equals("bullet3"))
                            {
                                Game.SceneMgr.BulletUi(Role, data, m, bulletData, texiao);
                            }
                            else if (bulletData.Move.Equals("bullet4"))
                            {
                                Game.SceneMgr.BulletUi(Role, data, m, bulletData, texiao);
                            }
                            else
                            {
                                Game.SceneMgr.BulletUi(Role, data, m, bulletData, texiao);
                            }
                        }
                    }
                }
            }
        }
    }

    public class BaseStateControl
    {
        public BaseState CurState;
        public Dictionary<StateType, BaseState> States;
        public BaseRole Role;
        public List<RoleStateData> StateLists;
        public BaseStateControl(BaseRole role)
        {
            Role = role;
            States = new Dictionary<StateType, BaseState>();
            StateLists = new List<RoleStateData>();
        }

        /// <summary>
        /// Registering a second state with the same Type replaces the first.
        /// </summary>
        public void AddState(BaseState state)
        {
            if (States.ContainsKey(state.Type))
            {
                States[state.Type] = state;
            }
            else
            {
                States.Add(state.Type, state);
            }
        }
        public void AddStateList(RoleStateData data)
        {
            StateLists.Add(data);
        }
        /// <summary>
        /// Removes the queue head only if ChangeState accepts it; a vetoed entry stays at the front
        /// and is retried on the next call.
        /// </summary>
        public void NextState()
        {
            if (StateLists.Count > 0)
            {
                var data = StateLists[0];
                if (ChangeState(data.Type, data))
                {
                    StateLists.Remove(data);
                }
            }
            else
            {
                if (CurState.Type != StateType.idle)
                {
                    ChangeState(StateType.idle);
                }
            }
        }

        public bool ChangeState(StateType key, RoleStateData data = null)
        {
            // The dictionary indexer throws KeyNotFoundException if no state of that type was
            // registered.
            BaseState state = States[key];
            if (CurState == null)
            {
                // On the first change there is no current state to veto it.
                CurState = state;
            }
            else
            {
                if (!CurState.ExternalEvent(key))
                {
                    return false;
                }
            }
            // Re-entering the current state still runs InternalEvent, which restarts that state.
            if (state.InternalEvent(key, data))
            {
                CurState = state;
            }
            else
            {
                CurState = States[StateType.idle];
                // The idle state receives the original key and data.
                CurState.InternalEvent(key, data);
            }

            // Returns false only on a veto; a fallback to idle still counts as success, so
            // NextState drops the entry.
            return true;
        }

        public void Update(float time)
        {
            CurState?.Update(time);
        }
    }
}
