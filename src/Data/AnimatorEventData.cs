/*
 * Declares four field-only data classes with no behaviour. AnimatorEventData holds a
 * TexiaoAnimatorData, and LiziTexiaoDonghua reads ParticalData to decide where its effect sits.
 */
namespace Data
{
    //====================================================================AnimatorEventData
    public class AnimatorEventData
    {
        public string Number;
        /// <summary>
        /// end, shanghai, target or targets.
        /// </summary>
        public string Event;
        /// <summary>
        /// The frame of the state on which the event fires.
        /// </summary>
        public int time;
        public TexiaoAnimatorData Texiao;
    }
    //====================================================================TexiaoAnimatorData
    public class TexiaoAnimatorData
    {
        public string name;
        public string line;
        public string bullet;
        public float pos_x;
        public float pos_y;
        public float pos_z;
        public float rot_x;
        public float rot_y;
        public float rot_z;
    }
    //====================================================================AnimatorDataTexiao
    public class AnimatorDataTexiao
    {
        public float Scale;
        public float R;
        public float G;
        public float B;
        public float A;
    }
    //====================================================================ParticalData
    public class ParticalData
    {
        public string Number;
        public string Name;
        /// <summary>
        /// LiziTexiaoDonghua acts on this only when it is 1. Any other value leaves the effect
        /// wherever it was placed, with no per-frame repositioning.
        /// </summary>
        public int PosType;
    }
}
