/*
 * Spawns floating text objects under a given transform to show healing, damage, critical damage,
 * misses and skill names. DropHpMgr.DropHp picks a spawner by DropHpType. Each spawner
 * instantiates a prefab from Resources, parents it to the transform, moves it to the parent's
 * origin and writes its TextMesh text. DropHp is a component whose End call removes the game
 * object it sits on.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace DropHp
{
    public class DropHp : MonoBehaviour
    {
        /// <summary>
        /// Destroys the whole game object, not just this component. Unity carries out the
        /// destruction at the end of the current frame.
        /// </summary>
        public void End()
        {
            Destroy(this.gameObject);
        }

        void Start()
        {
        }

        void Update()
        {
        }
    }

    public static class DropHpMgr
    {
        /// <summary>
        /// The dead case reuses the plain damage display, so a killing blow looks like any other
        /// hit. Miss ignores value, and a type that matches no case spawns nothing.
        /// </summary>
        public static void DropHp(Transform transform, float value, DropHpType type)
        {
            switch (type)
            {
                case DropHpType.add:
                    GetAddHpUi(transform, value);
                    break;
                case DropHpType.drop:
                    GetDropHpUi(transform, value);
                    break;
                case DropHpType.crit:
                    GetDropHpCritUi(transform, value);
                    break;
                case DropHpType.miss:
                    GetMissUi(transform);
                    break;
                case DropHpType.dead:
                    GetDropHpUi(transform, value);
                    break;
            }
        }

        public static void GetSkillNameUi(Transform transform, string value)
        {
            // Passing true keeps the world position at instantiation. Setting localPosition to
            // zero afterwards overrides it and places the text at the parent's origin.
            var ga = Object.Instantiate(Resources.Load("Profabs/skillname"),
                transform, true) as GameObject;
            // The as-cast gives null when the loaded asset is not a GameObject. The method then
            // stops before touching any component.
            if (ga == null)
                return;

            ga.transform.localPosition = Vector3.zero;
            ga.GetComponent<TextMesh>().text = value;
        }

        public static void GetAddHpUi(Transform transform, float value)
        {
            // FloorToInt rounds toward negative infinity, so 12.7 shows +12 and 0.4 shows +0,
            // because this path has no zero check.
            int hp = Mathf.FloorToInt(value);

            var ga = Object.Instantiate(Resources.Load("Profabs/blood number"),
                transform, true) as GameObject;
            if (ga == null)
                return;

            ga.transform.localPosition = Vector3.zero;
            ga.GetComponent<TextMesh>().text = "<color=#00ff00>+" + hp + "</color>";
        }

        public static void GetDropHpUi(Transform transform, float value)
        {
            int hp = Mathf.FloorToInt(value);

            var ga = Object.Instantiate(Resources.Load("Profabs/blood number"),
                transform, true) as GameObject;
            if (ga == null)
                return;

            ga.transform.localPosition = Vector3.zero;
            // Damage text has no colour tag, only a minus sign before the floored value: 8.9
            // becomes -8.
            ga.GetComponent<TextMesh>().text = "-" + hp;
        }

        public static void GetDropHpCritUi(Transform transform, float value)
        {
            int hp = Mathf.FloorToInt(value);

            // Unlike the other paths, a crit that floors to zero, such as 0.9, spawns nothing at
            // all.
            if (hp == 0)
                return;

            var ga = Object.Instantiate(Resources.Load("Profabs/blood number"),
                transform, true) as GameObject;
            if (ga == null)
                return;

            ga.transform.localPosition = Vector3.zero;
            // The crit label goes in front of the same minus-sign format used for normal damage.
            ga.GetComponent<TextMesh>().text = "暴击-" + hp;
        }

        public static void GetMissUi(Transform transform)
        {
            var ga = Object.Instantiate(Resources.Load("Profabs/blood number"),
                transform, true) as GameObject;
            if (ga == null)
                return;

            ga.transform.localPosition = Vector3.zero;
            ga.GetComponent<TextMesh>().text = "miss";
        }
    }
}
