/*
 * Declares four role states; BulletLizi queues hit and then dead.
 */
namespace Role.States
{
    public enum StateType
    {
        idle,
        att,
        hit,
        dead
    }
}
