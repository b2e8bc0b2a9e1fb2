// Stand-in for the device-id plug-in: one stable id kept in udid.txt in the data folder.
using System;
using System.IO;
using UnityEngine;

namespace Prime31 {
	public class OpenUDID {
		public static string GetUDID() {
			string file = System.IO.Path.Combine(Application.persistentDataPath, "udid.txt");
			if(!File.Exists(file)) {
				Directory.CreateDirectory(Application.persistentDataPath);
				File.WriteAllText(file, Guid.NewGuid().ToString("N"));
			}
			return File.ReadAllText(file).Trim();
		}
	}

	public class OpenUdidAndroid {
		public static string getOpenUDID() {
			return OpenUDID.GetUDID();
		}
	}
}
