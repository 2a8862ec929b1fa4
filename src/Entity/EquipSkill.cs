/*
 * Data for one equipment skill, reusing the target and damage shapes of equipment attacks.
 */
namespace Entity
{
    public class EquipSkill
    {
        public string name;
        public string des;
        public EquipSkillType type;
        public int chufa_type;
        public float chufa_gailv;
        public EquipTarget target;
        public EquipAttDamage damage;
    }
}
