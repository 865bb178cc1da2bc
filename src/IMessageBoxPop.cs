/// <summary>
/// Contract for reporting a network failure or an HTTP error text.
/// </summary>
public interface IMessageBoxPop
{
    void ShowNetWorkError();

    void ShowHttpError(string error);
}
