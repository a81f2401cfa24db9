/*
 * Sends any exception, library or otherwise, to Core.Logger under the "CryptoProvider" tag.
 */
using System;
using CSPLibNET;
namespace CryptoIO
{
	class ErrorLogger
	{
		public static void Log (Exception e)
		{
			if (e is CryptoLibException) {
				Core.Logger.LogException ("CryptoProvider", e);
			} else { 
				Core.Logger.LogException ("CryptoProvider", e);
			}
		}
	}
}
