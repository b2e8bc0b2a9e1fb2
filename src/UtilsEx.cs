/// <summary>
/// Base64 helpers for the receipt and the push token sent to the studio's servers.
/// </summary>
public class UtilsEx {
	
	public static string ConvertStringToBase64(string text) {
		return System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text));
	}
	
	// "0a1bff" -> bytes 0x0a 0x1b 0xff -> base64
	public static string ConvertHexStringToBase64(string hex) {
		byte[] bytes = new byte[hex.Length / 2];
		for (int n = 0; n < bytes.Length; n++) {
			bytes[n] = System.Convert.ToByte(hex.Substring(n * 2, 2), 16);
		}
		return System.Convert.ToBase64String(bytes);
	}
}
