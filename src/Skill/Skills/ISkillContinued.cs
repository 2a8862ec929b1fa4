/*
 * Declares an empty interface with no members to implement.
 */
namespace Skill.Skills
{
    public interface ISkillContinued
    {
    }
}
