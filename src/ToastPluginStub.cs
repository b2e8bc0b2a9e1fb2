/// <summary>
/// Holds no state; the explicit constructor adds nothing over the default one.
/// </summary>
internal class ToastPluginStub
{
	public ToastPluginStub()
	{
	}
}
