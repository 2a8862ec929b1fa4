/*
 * Declares nine EquipSkillType values, att, def and help each numbered 1 to 3.
 */
namespace Entity
{
    public enum EquipSkillType
    {
        att1,
        att2,
        att3,
        def1,
        def2,
        def3,
        help1,
        help2,
        help3
    }
}
