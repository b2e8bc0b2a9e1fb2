/// <summary>
/// Holds no state.
/// </summary>
internal class ToastPluginStub
{
}
