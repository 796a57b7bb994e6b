/*
 * Saves an object as XmlSerializer XML, encrypts it with Rijndael in CBC mode with a 256-bit
 * block, and writes it as Base64 text to a main file and, when backup mode is on, to a backup file
 * with the same ciphertext. Load reads the main file and falls back to the backup only when the
 * main file is missing or empty and backup mode is on. After such a fallback it calls Save, so
 * both files are written again from the restored object. Paths are built from the directory and
 * file names on each call, so the Change methods affect the next call.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Cryptography;

namespace Lib
{
	public sealed class XmlSaveLoad
	{
		/// <summary>
		/// Plain XML from the last Save or Load; m_EncryptedData holds its Base64 ciphertext.
		/// </summary>
		private string 	m_Data;
		private string 	m_EncryptedData;
		private string	m_FilePath;
		private string 	m_FileName;
		private string 	m_BackUpFileName;
		/// <summary>
		/// Bit set read through ChkFlag; FLAG_BACK_UP is its only bit.
		/// </summary>
		private uint	m_Flag;
		
		private const string 	ENCRYPT_KEY 		= "YOUR_32_CHARACTER_ENCRYPT_KEY___" ;
		private const string 	ENCRYPT_IV 			= "YOUR_32_CHARACTER_ENCRYPT_IV____" ;

		private const string	DEFAULT_FILE_NAME	= "XmlData.bin" ;
		private const string 	DEFAULT_BACK_UP_FILE_NAME = "XmlBackUp.bin" ;

		private const uint 		FLAG_BACK_UP		= 0x00000001;
		
		public XmlSaveLoad()
		{	    
			m_Data 				= null;
			m_EncryptedData 	= null;
		    m_FilePath 			= Application.persistentDataPath;	
		    m_FileName			= DEFAULT_FILE_NAME;
		    m_BackUpFileName	= DEFAULT_BACK_UP_FILE_NAME;

		    // Backup mode starts on, so every Save writes two files until backupMode is set false.
		    SetFlag(FLAG_BACK_UP);
		}

		public void ChangeFilePath( string path){	m_FilePath 			= path ;}
		public void ChangeFileName( string name){	m_FileName			= name ;}
		public void ChangeBackUpFileName( string name){	m_BackUpFileName= name ;}

		public	bool	backUpMode
		{
			set{ if( value ){ SetFlag(FLAG_BACK_UP);}else{ResFlag(FLAG_BACK_UP);}}
			get{ return ChkFlag(FLAG_BACK_UP);}
		}
			
		/// <summary>
		/// Checks only that the file exists, not that it holds data; an empty file still returns
		/// true.
		/// </summary>
		public bool IsExist( bool bMain)
		{
			if(bMain)	{ FileInfo fileInfo	= new FileInfo(  _GetFullPath());		return fileInfo.Exists;	}
			else		{ FileInfo fileInfo	= new FileInfo(  _GetBackUpFullPath());	return fileInfo.Exists;	}
		}

		public string GetTagContent( string xmlData, string tag)
		{
			if(tag == null)		return null ;

			XmlDocument _doc = new XmlDocument();
			// With no resolver, external DTDs and entities in the input are not fetched.
			_doc.XmlResolver = null;
			MemoryStream _ms = new MemoryStream(_StringToUTF8Array(xmlData));
			_doc.Load(_ms);
			// Only the first element with this tag is used. A tag that is absent gives null.
			return _doc.GetElementsByTagName(tag)[0]?.InnerText;
		}

		/// <summary>
		/// A missing file reads as empty. It returns decrypted XML text, or null when both files are
		/// missing or empty, or the main one is and the backup is off.
		/// </summary>
		public string LoadXmlStr()
		{
		    string _xml		= IsExist(true) ? _Read( _GetFullPath() ) : string.Empty;
		    
		    if( _xml == string.Empty)
		    {
			    if( ChkFlag(FLAG_BACK_UP) )
			    {
				    _xml = IsExist(false) ? _Read( _GetBackUpFullPath() ) : string.Empty;
				    if(_xml == string.Empty){ return null;}
			    }
			    else
			    {
				    return null;
			    }
		    	 
		    }
		    
			string _buf 	= _DecryptRJ256(ENCRYPT_KEY, ENCRYPT_IV, _xml);

			return _buf;

		}
		
		public object Load( Type type)
		{

			// Returns null at once when neither file exists, whatever the backup mode.
			if(	!IsExist(true) && !IsExist(false)){	return null;}

			if( IsExist(true) ){	m_EncryptedData	= _Read( _GetFullPath() ); }
			else				{	m_EncryptedData	= null ;}

			object	ret = null;
			
		    // An empty main file counts as missing and sends control to the backup branch.
		    if( m_EncryptedData!= null && m_EncryptedData.ToString() != string.Empty)
		    {								
				m_Data			= _DecryptRJ256(ENCRYPT_KEY, ENCRYPT_IV, m_EncryptedData);
				ret				= _Deserialize(m_Data, type);
		    }
		    else if(  ChkFlag(FLAG_BACK_UP) && IsExist(false))
		    {
				m_EncryptedData	= _Read( _GetBackUpFullPath()) ;

		    	// If the backup is empty too, ret stays null and nothing is saved.
		    	if(m_EncryptedData.ToString() != string.Empty)
				{
					m_Data			= _DecryptRJ256(ENCRYPT_KEY, ENCRYPT_IV, m_EncryptedData);
					ret				= _Deserialize(m_Data, type);
					
					Debug.Log("バックアップを複製します");
					// Rewrites the main file from the backup's object, so the next Load reads the
					// main file directly.
					Save(ret, type);
				}
		    }

	    	Debug.Log("ロードの全工程が完了しました");

			return ret ;
			
		}
		
		public void Save( object obj, Type type)
		{
			// The ciphertext is computed once and the same Base64 text goes to both files.
			m_Data 				= _Serialize(obj, type);			
			m_EncryptedData	= _EncryptRJ256(ENCRYPT_KEY, ENCRYPT_IV, m_Data);
			_Create(_GetFullPath(), m_EncryptedData);
			
			if( ChkFlag(FLAG_BACK_UP) )
			{
		    	Debug.Log("バックアップファイルを作成します");
				_Create(_GetBackUpFullPath(), m_EncryptedData);
			}

	    	Debug.Log("セーブの全工程が完了しました");

		}

		/// <summary>
		/// Deletes both files whether backup mode is on or off.
		/// </summary>
		public void Erase()
		{
		    FileInfo fileInfo = new FileInfo( _GetFullPath() );
		    if( fileInfo.Exists )
		    {
			    fileInfo.Delete();   
		    }
		    FileInfo backUpFileInfo = new FileInfo( _GetBackUpFullPath() );
		    if( backUpFileInfo.Exists)
		    {
			    backUpFileInfo.Delete();   
		    }
	    	Debug.Log("セーブデータの消去が完了しました");

		}

		string _GetFullPath()
		{
			return m_FilePath + "/" + m_FileName ;
		}

		string _GetBackUpFullPath()
		{
			return m_FilePath + "/" + m_BackUpFileName ;
		}

		string _Serialize( object obj, Type type)
		{
			
			MemoryStream _ms= new MemoryStream();			
			XmlTextWriter _xw    = new XmlTextWriter( _ms, System.Text.Encoding.UTF8 );
			
			XmlSerializer _s	= new XmlSerializer(type); 
			
			_s.Serialize(_xw, obj);
			
			// BaseStream is the MemoryStream passed to the writer, so ToArray returns the
			// serialized bytes.
			_ms = (MemoryStream)_xw.BaseStream;
			
			return _UTF8ArrayToString( _ms.ToArray() );
		}
		
		object _Deserialize( string dataStr, Type type)
		{
			XmlSerializer	_s	= new XmlSerializer(type); 
			
			MemoryStream _ms	= new MemoryStream(_StringToUTF8Array(dataStr));
			
			return _s.Deserialize(_ms) ;
		}
		
		string _Read(string filePath)
		{
			// File.OpenText reads as UTF-8; the whole file becomes one string.
			StreamReader _sr = System.IO.File.OpenText(filePath) ;
			string _ret = _sr.ReadToEnd();
			_sr.Close();
			
			return _ret;
		}
		
		void _Create( string filePath, string dataStr)
		{
			FileInfo _fi = new FileInfo( filePath ) ;
			
			// Any old file is deleted first so CreateText starts from an empty file.
			if( _fi.Exists ) _fi.Delete();
			
			StreamWriter _sw = _fi.CreateText() ;
			_sw.Write(dataStr);
			_sw.Close();
			
		}
		
	    string _UTF8ArrayToString( byte[] characters)
	    {			
			UTF8Encoding encoding = new UTF8Encoding();
	        return encoding.GetString(characters);
	    }

		 byte[] _StringToUTF8Array( string str)
		{
			UTF8Encoding encoding = new UTF8Encoding();
			return encoding.GetBytes(str);
		}
		
		string _EncryptRJ256(string key, string iv, string srcStr)
		{
			// Rijndael with BlockSize 256 differs from AES, whose block is 128 bits, so the
			// decryptor must use the same block size.
			RijndaelManaged rm = new RijndaelManaged();
			rm.Padding = PaddingMode.PKCS7;
			rm.Mode = CipherMode.CBC;
			rm.KeySize = 256;
			rm.BlockSize = 256;
			byte[] bKey = System.Text.Encoding.UTF8.GetBytes(key);      
			byte[] bIV = System.Text.Encoding.UTF8.GetBytes(iv);	      
			ICryptoTransform	encryptor = rm.CreateEncryptor(bKey, bIV);
			MemoryStream	memoryStream = new MemoryStream();	      
			CryptoStream 	cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);	      
			// Padding brings the plaintext to a whole number of 32-byte blocks: 40 bytes pad to
			// 64, and a 64-byte input gains a full extra block to 96.
			byte[] 	bufStr = System.Text.Encoding.UTF8.GetBytes(srcStr);	      
			       cryptoStream.Write(bufStr, 0, bufStr.Length);	
			       cryptoStream.FlushFinalBlock();	
			byte[] 	byResBuffer = memoryStream.ToArray();	
			// Base64 lets the ciphertext be stored as text; 64 cipher bytes become 88 characters.
			return System.Convert.ToBase64String(byResBuffer);
		}
		
		string _DecryptRJ256(string key, string iv, string srcStr)
		{
			RijndaelManaged rm = new RijndaelManaged();
			rm.Padding = PaddingMode.PKCS7;
			rm.Mode = CipherMode.CBC;
			rm.KeySize = 256;
			rm.BlockSize = 256;
			byte[] bKey		= System.Text.Encoding.UTF8.GetBytes(key);      
			byte[] bIV		= System.Text.Encoding.UTF8.GetBytes(iv);	      
			ICryptoTransform decryptor = rm.CreateDecryptor(bKey, bIV);	      
			// Text that is not valid Base64 throws here, before any decryption.
			byte[] src		= System.Convert.FromBase64String(srcStr);		    
			byte[] dst		= new byte[ src.Length ]; 	      
			MemoryStream		memoryStream = new MemoryStream(src);	      
			CryptoStream		cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);	      
			       // Read until the stream ends; dst is sized to the ciphertext, which is at least
			       // one block longer than the plaintext, so only the bytes read are decoded.
			int	_len = 0, _n;
			while( (_n = cryptoStream.Read(dst, _len, dst.Length - _len)) > 0 ){ _len += _n; }
			return System.Text.Encoding.UTF8.GetString(dst, 0, _len);
		}
		
		/// <summary>
		/// ChkFlag is true if any bit of flag is set; SetFlag adds bits, ResFlag removes them and
		/// ClrFlag clears all.
		/// </summary>
		bool ChkFlag(uint flag)
		{
			return (m_Flag & flag)!= 0 ? true : false ;
		}
		
		void ClrFlag()
		{
			m_Flag = 0;
		}
		
		void SetFlag(uint flag)
		{
			m_Flag|=flag;
		}
		
		void ResFlag(uint flag)
		{
			m_Flag &= ~flag;
		}
	}
}
