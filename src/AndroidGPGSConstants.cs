/// <summary>
/// Achievement identifiers for Google Play Games Services.
/// </summary>
public static class AndroidGPGSConstants
{
    /// <summary>
    /// Const values are inlined at each use, so changing it requires recompiling callers.
    /// </summary>
    public const string achievement_level_1_complete = "ACHIEVEMENT_ID_PLACEHOLDER";
}
