// Stand-in for Mobile Movie Texture's native plug-in event ids (the plug-in's PluginEventType):
// the native decoder library is not available here, so GL.IssuePluginEvent only receives the id.
namespace MMT
{
    public enum PluginEventType
    {
        UPDATE_TEXTURE_EVENT = 0,
    }
}
