using System.Resources;

namespace pelvovo.calloperator {
	/// <summary>
	/// The program's string table, the embedded ExtStr.resx. An unknown id gives null.
	/// </summary>
	internal class ExtStr {
		private static ResourceManager p_strings = new ResourceManager("pelvovo.calloperator.ExtStr", typeof(ExtStr).Assembly);

		internal static string Get(string id) {
			return p_strings.GetString(id);
		}
	}
}
