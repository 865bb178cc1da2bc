/*
 * Contract for a payment panel that can be initialized and pushed with arbitrary arguments; both
 * methods return an int.
 */
namespace ETHotfix
{
    public interface IPayPanel
    {
        int PayPanelInit();

        int PushPayPanel(bool isDestroyPre, params object[] info);
    }
}
