namespace UI
{
    /// <summary>
    /// Map node types. none is what an unmatched node keeps.
    /// </summary>
    public enum SceneType
    {
        none,
        common,
        elite,
        boss,
        special,
        eventlist,
        shop,
        fish,
        train,
        rest,
        pray,
        post,
        grave,
        next,
        win
    }
}
