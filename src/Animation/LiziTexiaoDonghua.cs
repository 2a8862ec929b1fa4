using Data;
using Role;
using UnityEngine;

namespace Animation
{
    /// <summary>
    /// A particle effect placed relative to its role. A role-anchored effect (PosType 1) follows
    /// the role's slot with the offset texiaoPos. Shutdown removes it.
    /// </summary>
    public class LiziTexiaoDonghua : MonoBehaviour
    {
        public Vector3 texiaoPos;
        private BaseRole _role;
        private ParticalData _texiaoData;

        public void Init(BaseRole role, ParticalData texiaoData, TexiaoAnimatorData texiao)
        {
            _role = role;
            _texiaoData = texiaoData;
        }

        private void Update()
        {
            if (_texiaoData != null && _texiaoData.PosType == 1 && _role.RoleUi != null)
            {
                transform.localPosition = _role.RoleUi.transform.parent.localPosition + texiaoPos;
            }
        }

        public void Shutdown()
        {
            Destroy(gameObject);
        }
    }
}
