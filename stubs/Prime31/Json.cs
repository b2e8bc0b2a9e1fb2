// Stand-in for the plug-ins' JSON helper: hands on to System.Text.Json.
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Prime31 {
	public class Json {
		static JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public static string jsonEncode(object obj) {
			return JsonSerializer.Serialize(obj, options);
		}
	}
}
