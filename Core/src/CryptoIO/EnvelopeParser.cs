/*
 * Peels nested envelopes off a buffer recursively: it decrypts encrypted layers with the given
 * container and password, checks signatures and time stamps, and collects signer certificates.
 * Parse resets per-call state, then takeOffEnvelope dispatches on the leading tag. Each takeOff
 * method parses its block, handles it and recurses into the inner data, and can rebuild a sign,
 * stamp or transport layer around the result. The verify flags, lastSignCert and the caller's
 * certificate list are shared across the recursion.
 */
using CSPLibNET;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace CryptoIO
{
	public class EnvelopeParser
	{
		private byte[] passBuff;
		private byte[] contBuff;
		private byte[] lastSignCert;

		private bool keepSign;
		private bool keepTStamp;
		private bool keepTrans;

		private bool verifySign;
		private bool verifyTS;

		List<byte[]> certsSigns;

		/// <summary>
		/// True unless a signature or time-stamp check in the last Parse failed; a buffer with no
		/// such layers stays true.
		/// </summary>
		public bool Verified { get { return verifySign && verifyTS; } }

		public EnvelopeParser(byte[] cont, byte[] pass)
		{
			passBuff = pass;
			contBuff = cont;
		}

		/// <summary>
		/// Resets the flags and lastSignCert so earlier calls do not carry over; toUTF8 reads the
		/// result as windows-1251 text and converts it to UTF-8.
		/// </summary>
		public byte[] Parse(byte[] data, bool keepSign, bool keepTStamp, bool keepTrans, bool toUTF8, List<byte[]> certsSigns)
		{
			this.keepSign = keepSign;
			this.keepTStamp = keepTStamp;
			this.keepTrans = keepTrans;
			this.certsSigns = certsSigns;
			verifySign = true;
			verifyTS = true;
			lastSignCert = null;

			var clearData = takeOffEnvelope(data);

			if (toUTF8)
			{
				clearData = Encoding.Convert(Encoding.GetEncoding("windows-1251"), Encoding.UTF8, clearData);
			}

			return clearData;
		}

		/// <summary>
		/// Null returns null, and a buffer with no known tag comes back unchanged, which ends the
		/// recursion at the payload.
		/// </summary>
		protected byte[] takeOffEnvelope(byte[] buff)
		{
			if (buff == null)
			{
				return buff;
			}

			byte[] data = buff;
			int offs = 0;

			if (Envelope.CheckSignature(Envelope.USC_SIGN, data))
			{
				offs = Envelope.USC_SIGN.Length;
			}
			else if (Envelope.CheckSignature(Envelope.USC_CRYPT, data))
			{
				offs = Envelope.USC_CRYPT.Length;
			}
			else if (Envelope.CheckSignature(Envelope.USC_STAMP, data))
			{
				offs = Envelope.USC_STAMP.Length;
			}

			// A USC_ tag is only stripped, and the bytes after it are dispatched below.
			if (offs > 0)
			{
				data = new byte[buff.Length - offs];
				Array.Copy(buff, offs, data, 0, data.Length);
			}

			if (Envelope.CheckSignature(Envelope.QLB_SIGN, data))
			{
				data = takeOffSign(data);
			}
			else if (Envelope.CheckSignature(Envelope.QLB_CRYPT, data))
			{ 
				data = takeOffCrypted(data);
			}
			else if (Envelope.CheckSignature(Envelope.QLB_STAMP, data))
			{
				data = takeOffTStamp(data);
			}
			else if (Envelope.CheckSignature(Envelope.ZPOSTTRANSPORTABLE, data))
			{
				data = takeOffPostTransportable(data);
			}
			else if (Envelope.CheckSignature(Envelope.TRANSPORTABLE, data))
			{
				data = takeOffTransportable(data);
			}
			else if (Envelope.CheckSignature(Envelope.CERTCRYPT, data))
			{
				data = takeOffCertCrypt(data);
			}
			return data;
		}

		private byte[] takeOffSign(byte[] buff)
		{
			SignBlock sb = new SignBlock(buff);
			if (!CSPLibNET.CSP.VerifyExternalData(sb.data, sb.sign, sb.cert))
			{
				verifySign = false;
			}

			// Recorded before recursing, so a crypt layer inside this one decrypts with this
			// certificate.
			lastSignCert = Util.GetClone(sb.cert);
			if (certsSigns != null)
			{
				certsSigns.Add(lastSignCert);
			}

			byte[] data = takeOffEnvelope(sb.data);
			// Rewraps the fully unwrapped content in this block, keeping its cert, hash and sign
			// as read.
			if (keepSign)
			{
				sb.data = data;
				data = sb.Encode();
			}

			return data;
		}

		private byte[] takeOffCertCrypt(byte[] buff)
		{
			var cb = new CertCryptBlock(buff);
			// This cert takes priority over the crypt block's own cert in takeOffCrypted.
			lastSignCert = Util.GetClone(cb.cert);
			return takeOffEnvelope(cb.data);
		}

		private byte[] takeOffTStamp(byte[] buff)
		{
			clearCertSigns();
			StampBlock tsb = new StampBlock(buff);
			if (!CSPLibNET.CSP.CheckSignatureTSResponse(tsb.ts, tsb.cert))
			{
				verifyTS = false;
			}

			byte[] data = takeOffEnvelope(tsb.data);
			if (keepTStamp)
			{
				tsb.data = data;
				// Rebuilding the stamp recomputes its hash over the new inner data.
				tsb.hash = CSPLibNET.CSP.HashBlockData(tsb.data, null);
				data = tsb.Encode();
			}

			return data;
		}

		private byte[] takeOffTransportable(byte[] buff)
		{
			clearCertSigns();

			TransportableBlock tb = new TransportableBlock(buff);
			byte[] data = takeOffEnvelope(tb.data);
			if (keepTrans)
			{
				tb.data = data;
				data = tb.Encode();
			}
			return data;
		}

		private byte[] takeOffPostTransportable(byte[] buff)
		{
			clearCertSigns();

			ZPostTransportableBlock tb = new ZPostTransportableBlock(buff);
			// This layer is always dropped; keepTrans applies only to TRANSPORTABLE.
			return takeOffEnvelope(tb.data);
		}

		private byte[] takeOffCrypted(byte[] buff)
		{
			clearCertSigns();

			CryptBlock cb = new CryptBlock(buff);
			// Example: CERTCRYPT(QLB_CRYPT(x)) decrypts with the CERTCRYPT cert; with no earlier
			// sign or cert-crypt layer, the block's own cert is used.
			byte[] decryptCert = (lastSignCert == null || lastSignCert.Length == 0) ? cb.cert : lastSignCert;

			byte[] data = CSPLibNET.CSP.DecryptData(cb.data, contBuff, passBuff, decryptCert, null);

			return takeOffEnvelope(data);
		}

		/// <summary>
		/// Empties the caller's list in place, so the list keeps only certs found after the last
		/// crypt, stamp or transport layer: SIGN(CRYPT(SIGN(x))) adds A, clears, then adds B,
		/// leaving [B].
		/// </summary>
		private void clearCertSigns()
		{
			if (certsSigns != null)
				certsSigns.Clear();
		}
	}
}
