// Stand-in for the outside library Renlera.Common.IKey, which drives the USB signing token. The
// token is a device, so a key file stands for the inserted token: its path comes from the
// environment variable RENLERA_IKEY_FILE, and its content is the token's secret. A signature is
// the base64 HMAC-SHA256 of the data's UTF-8 bytes under that secret.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Renlera.Common.IKey
{
	public class IKeyAPI
	{
		private static byte[] secret;

		private IKeyAPI()
		{
		}

		/// <summary>
		/// Opens the token: 0 when it is present, -1 when it is not.
		/// </summary>
		public static int InitKey()
		{
			string path = Environment.GetEnvironmentVariable("RENLERA_IKEY_FILE");
			if (path == null || path == string.Empty || !File.Exists(path))
				return -1;
			secret = File.ReadAllBytes(path);
			return secret.Length == 0 ? -1 : 0;
		}

		/// <summary>
		/// Signs data with the opened token: 0 and the signature, or -1 when no token is open.
		/// </summary>
		public static int SignData(string data, ref string sign)
		{
			if (secret == null)
				return -1;
			using (HMACSHA256 hmac = new HMACSHA256(secret))
				sign = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(data)));
			return 0;
		}

		public static int CloseKey()
		{
			secret = null;
			return 0;
		}
	}
}
