/// <summary>
/// Internal animation states: IDLE (0, the default) and TALK (1).
/// </summary>
internal enum XgAnim
{
    IDLE,
    TALK,
}
