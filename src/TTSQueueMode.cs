/// <summary>
/// Two TTS queue modes, where Flush is 0 and Add is 1.
/// </summary>
public enum TTSQueueMode : int
{
	Flush = 0,
	Add = 1
}
