/*
 * Provides symmetric encryption for strings, streams and files, keyed by a caller-supplied text
 * key and by IVs held in fields. The string methods encode text as UTF-8, write it through a
 * CryptoStream into a MemoryStream and return Base64; each Decrypt counterpart reverses those
 * steps with the same key routine and IV. Encrypt, Decrypt and the 64 wrappers use DES with the
 * 8-byte key from GetByteKeys64, while the 256 methods use Rijndael with the 24-byte key from
 * GetByteKeys256. The file methods open both files with OpenFile, run the stream methods, and hold
 * the whole result in memory before writing it out. A value decrypts only with the same key text
 * and the same method family that produced it.
 */
namespace Bralerio.Shared{
	using System;
	using System.IO;

	using System.Security.Cryptography;
	using System.Text;
	
	/// <summary>
	/// Summary description for Security.
	/// </summary>
	internal class Security     {
		#region variables
                /// <summary>
                /// IV for the Rijndael methods. It must stay 16 bytes, Rijndael's default block
                /// size, and changing it makes existing ciphertext unreadable.
                /// </summary>
                private byte[] VECTOR_IV_256 = {0x77,0x01,0x1F,0xC0,0xE8,0xF1,0x39,0x91,
							  0x78,0x3c,0x39,0x8d,0x72,0x87,
							  0x8b,0xb6 };
				/// <summary>
				/// Appended to the caller's key in GetByteKeys256 so the text is long enough to cut
				/// to 24 characters. Changing it changes every derived 256 key.
				/// </summary>
				private string SEED_KEY_BASE = "SEED_KEY_PLACEHOLDER_24C"; 
				/// <summary>
				/// IV for the DES methods. It must stay 8 bytes, the DES block size.
				/// </summary>
				private byte[] VECTOR_IV_64 = {0xaa,0xbb,0xcc,0xdd,0xee,0xff,0x12,
														0x78};
		#endregion

		#region Constructor

		internal Security(){

		}		
		#endregion		

		#region Functions

		/// <summary>
		/// Generate Key256
		/// </summary>
		private byte[] GetByteKeys256(string strKey){
			UTF8Encoding objUtf8 = null;
			byte[] byteKeys = null;
			try{
				objUtf8 = new UTF8Encoding();
				// Trim and ToUpper make keys that differ only in case or outer spaces equal. For
				// example, " abc " becomes "ABC"; the seed is then appended and the first 24
				// characters are kept. A null key throws NullReferenceException.
				strKey = strKey.Trim().ToUpper();
				strKey = strKey + SEED_KEY_BASE;
				strKey = strKey.Substring(0,24);
				// ASCII key text gives 24 bytes, a 192-bit Rijndael key. Characters that take
				// several UTF-8 bytes lengthen the array, and a length Rijndael does not accept
				// makes transform creation throw.
				byteKeys = objUtf8.GetBytes(strKey);
				return byteKeys;
			}catch{
				throw;
			}finally{
				objUtf8 = null;
			}
		}

		/// <summary>
		/// Generate Key64
		/// </summary>
		private byte[] GetByteKeys64(string strKey){
			UTF8Encoding objUtf8 = null;
			byte[] byteKeys = null;
			try{
				objUtf8 = new UTF8Encoding();
				// "abc" becomes "ABC" padded to "ABC     ", and "secretkey" is cut to "SECRETKE".
				// The padding makes the text at least 8 characters, so Substring cannot throw.
				strKey = strKey.Trim().ToUpper();
				strKey = strKey.PadRight(8,' ');
				strKey = strKey.Substring(0,8);
				byteKeys = objUtf8.GetBytes(strKey);
				return byteKeys;
			}catch{
				throw;
			}finally{
				objUtf8 = null;
			}
		}

		/// <summary>
		/// Summary description for Encrypt.
		/// </summary>
		internal string Encrypt64(string strKey, string strString){			
			try{
				// Delegates to Encrypt, so its output also decrypts with Decrypt or Decrypt64.
				return Encrypt(strKey, strString);
			}catch{
				throw;
			}
		}

		/// <summary>
		/// Summary description for Decrypt.
		/// </summary>
		internal string Decrypt64(string strKey, string strString){
			try{
				return Decrypt(strKey, strString);
			}catch{
				throw;
			}
		}

		/// <summary>
		/// Summary description for Encrypt.
		/// </summary>
		internal string Encrypt(string strKey, string strString){			
			UTF8Encoding objUtf8 = null;
			byte[] byteKeys = null;
			byte[] byteString = null;
			MemoryStream objMemory = null;
			CryptoStream objStream = null;
			SymmetricAlgorithm objDesCryptoProvider = null;
			string strOutput = "";
			try{
				byteKeys = GetByteKeys64(strKey);
				objUtf8 = new UTF8Encoding();
				byteString = objUtf8.GetBytes(strString);							
				objMemory = new MemoryStream(); 				
				// The SymmetricAlgorithm defaults apply, CBC mode and PKCS7 padding, so Decrypt
				// must use the same key derivation and VECTOR_IV_64 to reverse it.
				objDesCryptoProvider = new DESCryptoServiceProvider(); 				
				objStream = new CryptoStream(objMemory, 
					objDesCryptoProvider.CreateEncryptor(byteKeys, VECTOR_IV_64), 
					CryptoStreamMode.Write); 				
				objStream.Write(byteString, 0,  byteString.Length);
				// FlushFinalBlock pads and writes the last block, and the tail would be lost
				// without it. For example, 5 input bytes give 8 cipher bytes (12 Base64
				// characters), and 8 input bytes give 16 (24 characters).
				objStream.FlushFinalBlock(); 
				strOutput = Convert.ToBase64String(objMemory.ToArray()); 
				return strOutput;
			}catch{
				throw;
			}finally{
				objUtf8 = null;
				byteKeys = null;
				byteString = null;					
				objMemory = null;	
				objDesCryptoProvider = null;
				objStream = null;
			}
		}

		/// <summary>
		/// Summary description for Decrypt.
		/// </summary>
		internal string Decrypt(string strKey, string strString){
			UTF8Encoding objUtf8 = null;
			byte[] byteKeys = null;
			byte[] byteString = null;
			MemoryStream objMemory = null;			
			string strOutput="";
			SymmetricAlgorithm objDesCryptoProvider = null;
			CryptoStream objStream = null;			
			try{
				byteKeys = GetByteKeys64(strKey);
				objUtf8 = new UTF8Encoding();
				byteString = Convert.FromBase64String(strString);
				objMemory = new MemoryStream(); 				
				objDesCryptoProvider = new DESCryptoServiceProvider(); 				
				objStream = new CryptoStream(objMemory, 
					objDesCryptoProvider.CreateDecryptor(byteKeys,VECTOR_IV_64),
					CryptoStreamMode.Write); 				
				objStream.Write(byteString, 0,  byteString.Length);
				// Removes the padding. A wrong key or altered input usually throws
				// CryptographicException here, though it can yield garbled text instead.
				objStream.FlushFinalBlock(); 
				strOutput = objUtf8.GetString(objMemory.ToArray());
				return strOutput;
			}catch{
				throw;
			}finally{
				objUtf8 = null;
				byteKeys = null;
				byteString = null;
				objMemory = null;
				objDesCryptoProvider = null;
				objStream = null;
			}
		}

		/// <summary>
		/// Summary description for Encrypt256.
		/// </summary>
		internal string Encrypt256(string strKey, string strString){
			UTF8Encoding objUtf8 = null;
			byte[] byteKeys = null;
			byte[] byteString = null;
			MemoryStream objMemory = null;
			CryptoStream objStream = null;
			string strOutput="";
			SymmetricAlgorithm objRijndael =null;
			try{
				byteKeys = GetByteKeys256(strKey);
				objUtf8 = new UTF8Encoding();
				byteString = objUtf8.GetBytes(strString);							
				objMemory = new MemoryStream(); 				
				// RijndaelManaged defaults to a 128-bit block, CBC and PKCS7. For example, 5 input
				// bytes encrypt to 16 bytes, which is 24 Base64 characters.
				objRijndael = new RijndaelManaged(); 				
				objStream = new CryptoStream(objMemory, 
					objRijndael.CreateEncryptor(byteKeys, VECTOR_IV_256), 
					CryptoStreamMode.Write); 				
				objStream.Write(byteString, 0,  byteString.Length);
				objStream.FlushFinalBlock(); 
				strOutput = Convert.ToBase64String(objMemory.ToArray()); 
				return strOutput;
			}catch{
				throw;
			}finally{
				objUtf8 = null;
				byteKeys = null;
				byteString = null;					
				objMemory = null;	
				objRijndael = null;
				objStream = null;				
			}
		}

		/// <summary>
		/// Summary description for Decrypt256.
		/// </summary>
		internal string Decrypt256(string strKey, string strString){
			UTF8Encoding objUtf8 = null;
			byte[] byteKeys = null;
			byte[] byteString = null;
			MemoryStream objMemory = null;
			CryptoStream objStream = null;
			string strOutput = "";
			SymmetricAlgorithm objRijndael = null;
			try{
				byteKeys = GetByteKeys256(strKey);
				objUtf8 = new UTF8Encoding();
				byteString = Convert.FromBase64String(strString);
				objMemory = new MemoryStream(); 				
				objRijndael = new RijndaelManaged(); 				
				objStream = new CryptoStream(objMemory, 
					objRijndael.CreateDecryptor(byteKeys, VECTOR_IV_256), 
					CryptoStreamMode.Write); 				
				objStream.Write(byteString, 0,  byteString.Length);
				objStream.FlushFinalBlock(); 
				strOutput = objUtf8.GetString(objMemory.ToArray());
				return strOutput;
			}catch{
				throw;
			}finally{
				objUtf8 = null;
				byteKeys = null;
				byteString = null;
				objMemory = null;
				objRijndael = null;
				objStream = null;
			}
		}
		
		/// <summary>
		/// Summary description for EncryptStream256.
		/// </summary>
		internal MemoryStream EncryptStream256(string strKey, Stream inputStream){
			byte[] byteKeys = null;
			MemoryStream oMemoryStream = null;
			byte[] buffer=null;
			int readbytes=0;		
			SymmetricAlgorithm objRijndael = null;
			CryptoStream objStream=null;
			try{
				buffer = new byte[1000];
				byteKeys = GetByteKeys256(strKey);
				oMemoryStream = new MemoryStream();
				objRijndael = new RijndaelManaged(); 				
				objStream = new CryptoStream(oMemoryStream, 
					objRijndael.CreateEncryptor(byteKeys, VECTOR_IV_256), 
					CryptoStreamMode.Write); 				
				// Rewinds the input, so it must be seekable, and encryption starts from byte zero
				// whatever the caller's position was.
				inputStream.Position = 0;
				while((readbytes = inputStream.Read(buffer,0,1000))>0){
					objStream.Write(buffer,0,readbytes);
				}
				// The CryptoStream is left open because closing it would also close oMemoryStream,
				// which is returned. The returned stream's Position is at its end, so read it with
				// ToArray or WriteTo, or reset Position first.
				objStream.FlushFinalBlock();
				oMemoryStream.Flush();
				return oMemoryStream;
			}catch{
				throw;
			}finally{
				byteKeys = null;
				objRijndael = null;
				objStream = null;
				buffer = null;
			}
	
		}
		
		/// <summary>
		/// Summary description for DecryptStream256.
		/// </summary>
		internal MemoryStream DecryptStream256(string strKey, Stream inputStream){
			byte[] byteKeys = null;
			byte[] buffer=null;
			int readbytes=0;		
			CryptoStream objStream=null;
			MemoryStream oMemoryStream = null;
			SymmetricAlgorithm objRijndael = null;
						
			try{
				buffer = new byte[1000];
				byteKeys = GetByteKeys256(strKey);
				oMemoryStream = new MemoryStream();
				objRijndael = new RijndaelManaged(); 				
				objStream = new CryptoStream(oMemoryStream, 
					objRijndael.CreateDecryptor(byteKeys, VECTOR_IV_256), 
					CryptoStreamMode.Write); 
				inputStream.Position = 0;
				while((readbytes = inputStream.Read(buffer,0,1000))>0){
					objStream.Write(buffer,0,readbytes);
				}
				objStream.FlushFinalBlock();
				oMemoryStream.Flush();
				return oMemoryStream;
			}catch{
				throw;
			}finally{
				objRijndael = null;
				objStream = null;
				byteKeys = null;
				buffer = null;
			}
		}
		
		/// <summary>
		/// Open the file as a stream.
		/// </summary>
		internal Stream OpenFile(string fileName, FileMode fileMode, FileAccess fileAccess){
			Stream oStream=null;
			FileInfo objFileInfo = null;
			
			try{
				objFileInfo  = new FileInfo(fileName);
				// Only FileMode.Open is checked in advance. Other modes go straight to FileStream,
				// and the caller must close the returned stream.
				if(!objFileInfo.Exists && fileMode == FileMode.Open){
					throw new Exception("System exception occured in Security. File does not exists.");
				}
				oStream = new FileStream(fileName, fileMode, fileAccess);
				return oStream;					
			}catch{
				throw;
			}finally{
				objFileInfo = null;
			}
		}
		
		/// <summary>
		/// Encrypt a file using 256 key.
		/// </summary>
		internal void EncryptFile256(string strKey, string fileNameInput, string fileNameOutput){

			Stream inputStream=null;
			Stream outStream=null;
			MemoryStream outputStream=null; 						
			
			try{
				// Both files are opened before encryption runs, so the output file is created or
				// truncated even if encryption then throws. WriteTo copies the whole buffer
				// regardless of its Position.
				inputStream = OpenFile(fileNameInput, FileMode.Open, FileAccess.Read);
				outStream = OpenFile(fileNameOutput, FileMode.Create, FileAccess.Write);
				outputStream = EncryptStream256(strKey, inputStream);
				outputStream.WriteTo(outStream);
			}catch{
				throw;
			}finally{
				if(inputStream != null) inputStream.Close();
				if(outStream != null) outStream.Close();
				outputStream = null;
							
			}			
		}
		
		/// <summary>
		/// Reverses EncryptFile256 with the same key derivation and IV. A wrong key usually throws
		/// during decryption, which leaves the output file created but empty.
		/// </summary>
		internal void DecryptFile256(string strKey, string fileNameInput, string fileNameOutput){
			Stream inputStream=null;
			Stream outStream=null;
			MemoryStream outputStream=null; 						

			try{
				inputStream = OpenFile(fileNameInput, FileMode.Open, FileAccess.Read);
				outStream = OpenFile(fileNameOutput, FileMode.Create, FileAccess.Write);
				outputStream = DecryptStream256(strKey, inputStream);
				outputStream.WriteTo(outStream);
			}catch{
				throw;
			}finally{
				if(inputStream != null) inputStream.Close();
				if(outStream != null) outStream.Close();
				outputStream = null;
							
			}
		}


		#endregion

	}
}
