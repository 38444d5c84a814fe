/*
 * Implements the RC4 stream cipher, with helpers that convert between bytes and uppercase hex
 * text. GetKey runs the key schedule over a 256-entry box, and Encrypt(byte[], byte[]) generates
 * the keystream and XORs it with the data. Because XOR is its own inverse, the same routine also
 * decrypts. The string overloads wrap it: plaintext is UTF-8 encoded and ciphertext is rendered as
 * hex, with the reverse for Decrypt.
 */
using UnityEngine;
using System.Text;

public class RC4Crypt
{
	public RC4Crypt ()
	{		
	}

	/// <summary>
	/// Starts from the identity permutation 0..kLen-1 and swaps entries driven by the password
	/// bytes, repeating the password cyclically. A fresh box is built on every Encrypt call, so
	/// each call restarts the keystream.
	/// </summary>
	private static byte[] GetKey (byte[] pass, int kLen)
	{
		byte[] mBox 	= new byte[kLen];
		for (long i = 0; i < kLen; i++) {
			mBox [i] = (byte)i;
		}
		long j = 0;
		for (long i = 0; i < kLen; i++) {
			j = (j + mBox [i] + pass [i % pass.Length]) % kLen;
			byte temp = mBox [i];
			mBox [i] = mBox [j];
			mBox [j] = temp;
		}		
		return mBox;
	}

	public static byte[] HexToByte (string szHex) 
	{		
		int nLen = szHex.Length;
		// Empty or odd-length input returns null before any parsing.
		if( nLen <= 0 || nLen % 2 != 0 )
			return null;
		
		int n = nLen / 2;
		uint i, j;
		byte[] pOut = new byte[n];
		for (int l = 0; l < n; l++) 
		{
			// Maps '0'-'9' by subtracting 48 and 'A'-'F' by subtracting 55. Lowercase or other
			// characters land at 16 or above, or wrap around as uint, and yield null. So "3F"
			// gives 3*16+15 = 63, but "3f" fails.
			i = (uint)((szHex[l*2]) - (szHex[l*2]>='A'?55u:48u));
			if(i>= 16)
			{
				return null;
			}
			j = (uint)((szHex[l*2+1]) - (szHex[l*2+1]>='A'?55u:48u));
			if(j>=16)
			{
				return null;
			}
			pOut[l] = (byte)(i*16u + j);
		}		
		return pOut;
	}

	public static string ByteToHex (byte[] vByte)
	{
		// An empty array gives null, not an empty string.
		if(null == vByte || vByte.Length <1)
		{
			return null;
		}

		StringBuilder strB = new StringBuilder (vByte.Length * 2);
		for (int i = 0; i < vByte.Length; i++) 
		{			
			if(vByte[i]<0)
			{
				return null;
			}
			
			// Emits the high nibble, then the low one, adding 55 to reach 'A'..'F'. So 63 becomes
			// "3F", the form HexToByte accepts.
			uint nTmp = vByte[i] / 16u;
			strB.Append ((char)(nTmp+(nTmp>9?55:48)));
			nTmp = vByte[i] % 16u;
			strB.Append ((char)(nTmp+(nTmp>9?55:48)));
		}
		
		return strB.ToString ();
	}

	public static string Decrypt (string data, string pass)
	{
		byte[] DataBytes = HexToByte (data);
		byte[] PassBytes = Encoding.UTF8.GetBytes (pass);
		byte[] ResultBytes = Encrypt (DataBytes, PassBytes);		
		return Encoding.UTF8.GetString (ResultBytes);
	}

	public static string Encrypt (string data, string pass)
	{		
		byte[] DataBytes = Encoding.UTF8.GetBytes (data);
		byte[] PassBytes = Encoding.UTF8.GetBytes (pass);
		byte[] bOut = Encrypt (DataBytes, PassBytes);
		return ByteToHex (bOut);
	}

	public static byte[] Encrypt (byte[] data, byte[] pass)
	{
		if (null == data || null == pass) {
			return null;
		}		
		byte[] output 	= new byte[data.Length];
		long i 			= 0;
		long j 			= 0;
		// GetKey is called with 256, so the modulo keeps i and j, and every box index, within
		// 0..255.
		byte[] mBox 		= GetKey (pass, 256);
		// 加密
		for (long offset = 0; offset < data.Length; offset++) {
			// For each byte it advances i, mixes j and swaps the two entries. It then XORs the
			// data byte with the box entry at (box[i]+box[j]) mod 256. The output has the same
			// length as the input.
			i 		= (i + 1) % mBox.Length;
			j 		= (j + mBox [i]) % mBox.Length;
			byte temp = mBox [i];
			mBox [i] 	= mBox [j];
			mBox [j] 	= temp;
			byte a 		= data [offset];
			byte b		= mBox[(mBox[i] + mBox[j]) % mBox.Length];
			output [offset] = (byte)( a ^ b);
		}		
		return output;
	}

	public static byte[] Decrypt (byte[] data, byte[] pass)
	{
		// Identical to Encrypt, since applying the same keystream twice restores the input.
		return Encrypt (data, pass);
	}
}
