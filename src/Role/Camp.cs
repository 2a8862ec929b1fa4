namespace Role
{
    /// <summary>
    /// hero and friend are one side: heroes are created as hero, and IsEnemy reads friend.
    /// </summary>
    public enum Camp
    {
        friend,
        hero = friend,
        enemy
    }
}
