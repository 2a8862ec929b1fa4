/*
 * Chooses one AI config at random from the role's Config.ai list at construction, and attacks by
 * swinging the role's equipment with a null target.
 */
using UnityEngine;
using Entity;
using System.Collections.Generic;
using Skill.Buffs;

namespace Role
{
    public class RoleAi
    {
        public BaseRole Role;
        public RoleAiData Config;


        public RoleAi(BaseRole role)
        {
            this.Role = role;
            List<RoleAiData> list_ai_starts = role.Config.ai;
            // The int overload of Random.Range excludes Count, so every index is valid; an empty
            // list yields index 0 and the lookup throws.
            int index = Random.Range(0, list_ai_starts.Count);
            this.Config = list_ai_starts[index];
        }

        public void Update_1f(float time)
        {

        }

        public void OnAttack()
        {
            this.Role.RoleEquip.OnAttack(null);
        }

    }
}
