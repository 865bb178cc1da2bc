/*
 * Two audio categories: Music (0, the default) and Sound (1).
 */
namespace ETModel
{
    public enum SoundType
    { 
        Music,
        Sound,
    }
}
