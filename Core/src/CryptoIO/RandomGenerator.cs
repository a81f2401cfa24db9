/*
 * Process-wide random byte source created lazily under a lock. It uses the library's Dstu4145Rng
 * and switches to the system RandomNumberGenerator only when constructing Dstu4145Rng throws
 * CryptoLibException. NextBytes draws from whichever generator was created.
 */
using System;
using CSPLibNET;
namespace CryptoIO
{
	public class RandomGenerator
	{
		private static readonly object locker = new object();
		private static RandomGenerator instance;
		private Dstu4145Rng rng;
		private System.Security.Cryptography.RandomNumberGenerator rngSystem;
		public static RandomGenerator Instance {
			get {
				// The outer check skips the lock once an instance exists. The inner check stops a
				// thread that waited on the lock from creating a second instance.
				if (instance == null) {
					lock (locker) {
						if (instance == null)
							instance = new RandomGenerator ();
					}
				}
				return instance;
			}
		}

		public RandomGenerator ()
		{
			try {
				rng = new Dstu4145Rng (null, null, null, null);
			} catch (CryptoLibException) {
				rngSystem = System.Security.Cryptography.RandomNumberGenerator.Create ();
			}
		}

		/// <summary>
		/// Failures are logged and rethrown rather than answered with a buffer.
		/// </summary>
		public byte[] NextBytes (int length)
		{
			try {
				if (rng != null) {
					return rng.NextBytes (length);
				} else if (rngSystem != null) {
					var ret = new Byte[length];
					rngSystem.GetBytes (ret);
					return ret;
				} else {
					throw new Exception ("Not found random generator");
				}
			} catch (Exception ex) {
				ErrorLogger.Log (ex);
				// The failure reaches the caller; no predictable buffer is handed out.
				throw;
			}
		}
	}
}
