namespace Skill.Skills
{
    public class Define
    {
        /// <summary>
        /// SkillData.Skill_type; 0 is the plain skill against enemies.
        /// </summary>
        public enum SKILL_TYPE
        {
            Leader = 1,
            Weapon = 2,
            Change = 3
        }
    }
}
