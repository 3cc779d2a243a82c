/*
 * Encrypts and decrypts byte data with Rijndael in CBC mode, using the key, IV and padding held in
 * this component's fields, and packs the results as base64 text. package_data encrypts with a
 * freshly generated IV and then base64-encodes the IV, a ten-digit zero-padded length and the
 * ciphertext together. unpackage_data splits that layout, puts the IV into m_initialization_vector
 * and decrypts, then trims the text to the recorded length. Start must run first to load the key
 * and padding, and decrypt also needs an IV set beforehand. Bytes pass through strings as one char
 * per byte, so the byte/string helpers form the inverse pair the ciphers rely on.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;
using UnityEngine;

public class RIJNDAEL_encryption : MonoBehaviour 
{
    public delegate void HandleEncryptionToolInitialised();
    public event HandleEncryptionToolInitialised EncryptionToolInitialised;
	private const int DEFAULT_KEY_LENGTH = 32;
	private const int DEFAULT_INITIALIZATION_VECTOR_LENGTH = 16;
	private const int DEFAULT_SEED = 69;
	/// <summary>
	/// Width of a package's length field in ASCII digits. int_to_padded_string reads this constant
	/// directly, while unpackage_data uses m_data_size_length, so the two must agree.
	/// </summary>
	private const int DEFAULT_DATA_SIZE_LENGTH = 10;
	private const PaddingMode DEFAULT_PADDING_MODE = PaddingMode.ISO10126;
	private const string ZENSATIX_MOBILE_KEY = "YOUR_32_CHARACTER_ENCRYPTION_KEY";
	private const string TEST_KEY = "wers top secret data key abcdefg" ;
	private const string TEST_INITIALIZATION_VECTOR16 = "1234567890123456";
	private const string TEST_INITIALIZATION_VECTOR32 = "12345678901234567890123456789012";
	private const string TEST_PLAINTEXT = "lets test a really big string to see if it breaks - blah, blah, blah, blah, blah, blah, blah, blah, blah, blah, blah, blah, blah, blah, blah, blah, blah, blah";
	private const string TEST_CYPHERTEXT = "b7I2ko2MpaY6tSHJfFqXVA==";
	private const bool NONE_RANDOM_IV = false;
	private const bool RANDOM_IV = true;
	private int m_key_length;
	private int m_initialization_vector_length;
	private int m_seed;
	private byte[] m_key;
	private int m_cypher_block_size; // in bits
	private CipherMode m_block_mode;
	/// <summary>
	/// Null until set_initialization_vector, a random-IV encrypt or unpackage_data fills it, and
	/// decrypt reads its length outside any try block.
	/// </summary>
	private byte[] m_initialization_vector;
	private int m_data_size_length; // in ascii digits
	private PaddingMode m_padding_mode;
	/// <summary>
	/// Every other method depends on these assignments. The seed, block size and block mode fields
	/// are only logged, because encrypt and decrypt hard-code CBC and take their sizes from the key
	/// and IV arrays.
	/// </summary>
	void Start () 
	{
		m_key_length = DEFAULT_KEY_LENGTH;
		m_initialization_vector_length = DEFAULT_INITIALIZATION_VECTOR_LENGTH;
		m_seed = DEFAULT_SEED;
		m_cypher_block_size = 128;  // in bits
		m_block_mode = CipherMode.CBC;
		m_data_size_length = DEFAULT_DATA_SIZE_LENGTH;
		m_padding_mode = DEFAULT_PADDING_MODE;

		// The key is loaded before listeners are told the tool is ready, so a handler can call
		// package_data straight away.
		set_key( ZENSATIX_MOBILE_KEY );
		if( EncryptionToolInitialised != null )
		{
			EncryptionToolInitialised();
		}
	}

	private void set_block_mode( CipherMode block_mode )
	{
		m_block_mode = block_mode;
	}

	private void set_key( string new_key )
	{
		UTF8Encoding encoder = new UTF8Encoding();
		m_key = encoder.GetBytes(new_key);
	}

	private void set_cypher_block_size( int cypher_block_size )
	{
		m_cypher_block_size = cypher_block_size;
	}

	/// <summary>
	/// Also resets m_initialization_vector_length from the character count, which changes how many
	/// IV bytes unpackage_data later reads.
	/// </summary>
	private void set_initialization_vector( string new_initialization_vector )
	{
		m_initialization_vector_length = new_initialization_vector.Length;
		UTF8Encoding encoder = new UTF8Encoding();
		m_initialization_vector = encoder.GetBytes(new_initialization_vector);
	}

	private void set_padding_mode( PaddingMode new_padding_mode )
	{
		m_padding_mode = new_padding_mode;
	}

	/// <summary>
	/// Encodes the string as UTF-8 and writes each of the first byte_count bytes as two lowercase
	/// hex digits, so 'AB' with a count of 2 gives '4162'. A count larger than the encoded length
	/// throws an index exception.
	/// </summary>
	public string convert_to_hex( string input_string, int byte_count )
	{
		UTF8Encoding encoder = new UTF8Encoding();
		byte[] bytes = encoder.GetBytes(input_string);
		string hex_string = string.Empty;
		for ( int i = 0; i < byte_count; i++ )
		{
			int ascii_code = (int)bytes[i];
			hex_string += string.Format("{0:x2}", System.Convert.ToUInt32(ascii_code.ToString()));
		}
		
		return hex_string;
	}

	public void test_base64()
	{
		byte[] test = new byte[1];
		string encoded;
		byte[] decoded;
		for( int i = 0; i < 256; i++ )
		{
			test[0] = (byte)i;
			encoded = base64_encode( test );
			decoded = base64_decode( encoded );
			Debug.Log( "index = \"" + i + "\"" + ", test[0] = \"" + test[0] + "\"" + ", encoded = \"" + encoded + "\"" + ", decoded = \"" + byte_array_to_string(decoded) );
		}
		decoded = base64_decode( "U3lzdGVtLkJ5dGVbXTAwMDAwMDAwMDVvsjaSjYylpjq1Icl8WpdU");
		Debug.Log( "decoded = \"" + decoded );
	}

	public string base64_encode( byte[] byte_array )
	{
		return System.Convert.ToBase64String( byte_array );
	}

	public byte[] base64_decode( string base64_string )
	{
		byte[] bytes = System.Convert.FromBase64String( base64_string );
		return bytes;
	}

	/// <summary>
	/// Casts each char to a byte, keeping only its low 8 bits, so 'A' becomes 65. For chars 0–255
	/// this reverses byte_array_to_string.
	/// </summary>
	public byte[] string_to_byte_array( string input_string )
	{
		byte[] byte_array = new byte[ input_string.Length ];
		for( int i = 0; i < input_string.Length; i++ )
		{
			byte_array[i] = (byte)input_string[i];
		}
		return byte_array;
	}

	/// <summary>
	/// Maps each byte to the char with the same code, so any byte sequence survives a round trip
	/// through string_to_byte_array.
	/// </summary>
	public string byte_array_to_string( byte[] byte_array )
	{
		string output_string = string.Empty;
		for( int i = 0; i < byte_array.Length; i++ )
		{
			output_string +=  System.Convert.ToChar( byte_array[i] );
		}
		return output_string;
	}
	
	/// <summary>
	/// Runs two encrypt/decrypt round trips with fixed test settings, first a 32-byte IV with a
	/// 256-bit block and then a 16-byte IV with a 128-bit block. It logs the settings and the
	/// cipher bytes but never checks the output. It leaves the 16-byte test IV in place and
	/// restores the default key.
	/// </summary>
	public void test()
	{
		set_block_mode( CipherMode.CBC );
		set_cypher_block_size( 256 );
		set_key( TEST_KEY );
		set_initialization_vector( TEST_INITIALIZATION_VECTOR32 );
		set_padding_mode( PaddingMode.ISO10126 );
		print_settings();

		byte[] bytes = string_to_byte_array( TEST_PLAINTEXT );
		string encoded = base64_encode( encrypt( bytes, NONE_RANDOM_IV ) );
		bytes = decrypt( base64_decode( encoded ) );

		set_block_mode( CipherMode.CBC );
		set_cypher_block_size( ( TEST_INITIALIZATION_VECTOR16.Length * 8 ) );
		set_key( TEST_KEY );
		set_initialization_vector( TEST_INITIALIZATION_VECTOR16 );
		set_padding_mode( PaddingMode.ISO10126 );
		print_settings();
		bytes = string_to_byte_array( TEST_PLAINTEXT );

		byte[] encrypted_bytes = encrypt( bytes, NONE_RANDOM_IV );
		dump_byte_array( encrypted_bytes );
		encoded = base64_encode( encrypted_bytes );
		bytes = decrypt( base64_decode( encoded ) );

		
		// restore the real key
		set_key( ZENSATIX_MOBILE_KEY );
	}

	/// <summary>
	/// Encryption must run before the concatenation, because encrypt with RANDOM_IV is what
	/// replaces m_initialization_vector with the IV it actually used. For a data_length of 42 the
	/// middle field is '0000000042'.
	/// </summary>
	public string package_data( int data_length, string plaintext )
	{
		byte[] encrypted_word = encrypt( string_to_byte_array( plaintext ), RANDOM_IV );

		byte[] packaged_data = concatenate_byte_array( m_initialization_vector, string_to_byte_array( int_to_padded_string( data_length ) ) );
		packaged_data = concatenate_byte_array( packaged_data, encrypted_word );
		return base64_encode( packaged_data );
	}

	public byte[] concatenate_byte_array( byte[] original_array, byte[] added_array )
	{
		byte [] new_array = new byte[original_array.Length + added_array.Length];
		original_array.CopyTo( new_array, 0 );
		added_array.CopyTo( new_array, original_array.Length );
		return new_array;
	}

	/// <summary>
	/// With a 16-byte IV and a 32-byte ciphertext, the 58 decoded bytes split into the IV at 0–15,
	/// the length digits at 16–25 and the ciphertext from 26. If the length field does not parse,
	/// word_length is 0 and the result is an empty string.
	/// </summary>
	public string unpackage_data( string base64_packaged_data )
	{
		byte[] packaged_data = base64_decode( base64_packaged_data );
		// Reads as many IV bytes as m_initialization_vector_length currently holds, which is 16
		// after Start, so it must match the IV size used when the data was packaged.
		byte[] iv = new byte[m_initialization_vector_length];
		Array.Copy( packaged_data, 0, iv, 0, m_initialization_vector_length );
		m_initialization_vector = iv;

		byte[] data_size_array = new byte[m_initialization_vector_length];
		Array.Copy( packaged_data, m_initialization_vector_length, data_size_array, 0, m_data_size_length );
		int word_length = padded_string_to_int( byte_array_to_string( data_size_array ) );
		
		byte[] encrypted_word = new byte[packaged_data.Length - ( m_initialization_vector_length + m_data_size_length )];
		Array.Copy( packaged_data, ( m_initialization_vector_length + m_data_size_length ), encrypted_word, 0, packaged_data.Length - ( m_initialization_vector_length + m_data_size_length ) );
		string plaintext = byte_array_to_string( decrypt( encrypted_word ) );
		return plaintext.Substring( 0, word_length );
	}

	public void test_encrypt() 
	{
		set_block_mode( CipherMode.CBC );
		set_cypher_block_size( 128 );
		set_key( TEST_KEY );
		set_initialization_vector( TEST_INITIALIZATION_VECTOR16 );
		set_padding_mode( PaddingMode.ISO10126 );
		print_settings();
	}

	public void test_decrypt() 
	{   
		set_block_mode( CipherMode.CBC );
		set_cypher_block_size( 128 );
		set_key( TEST_KEY );
		set_initialization_vector( TEST_INITIALIZATION_VECTOR16 );
		set_padding_mode( PaddingMode.ISO10126 );
		print_settings();
	}

	/// <summary>
	/// Writes the plaintext as text through a StreamWriter into a CryptoStream over a MemoryStream
	/// and returns the collected ciphertext. The block size follows the IV length, so a 16-byte IV
	/// gives 128 bits and a 32-byte IV gives 256. Cryptographic or access errors return null, and
	/// any other exception returns the array as it stood.
	/// </summary>
	public byte[] encrypt( byte[] plaintext, bool random_iv )
	{    
		byte[] encrypted = new byte[0];

		RijndaelManaged rij_man = new RijndaelManaged();
		rij_man.KeySize = m_key.Length * 8;
		rij_man.Key = m_key;
		rij_man.Mode = CipherMode.CBC;
        rij_man.Padding = m_padding_mode;


		if( random_iv == false )
		{
        	rij_man.IV = m_initialization_vector;
		}
		else
		{
			// Keeps the generated IV so package_data can put it in front of the ciphertext and
			// decrypt can reuse it.
			m_initialization_vector = rij_man.IV;
		}
        rij_man.BlockSize = m_initialization_vector.Length * 8;

        try
        {
            MemoryStream memory_stream = new MemoryStream();
            using( CryptoStream crypto_stream = new CryptoStream( memory_stream, rij_man.CreateEncryptor( m_key, rij_man.IV ), CryptoStreamMode.Write ) )
            {
                using( StreamWriter stream_writer = new StreamWriter( crypto_stream ) )
                {
                    //Write all data to the stream.
					// writing plaintext as byte array resulted in error 
					//	The stream's length cannot be changed and data cannot be appended to the end of the stream."
					// so we use the string version instead
					stream_writer.Write( byte_array_to_string( plaintext ) );
					// Closing the writer and then the crypto stream flushes the final padded block
					// into memory_stream. Reading the stream before both closes would miss that
					// block.
					stream_writer.Close();
				}
                // close the crypto_stream first to release the memory_stream - need to call this first to capture the encrypted bytes
                // in the memory_stream
				crypto_stream.Close();
			}

			encrypted = memory_stream.ToArray();

			// The "using" directive automatically calls Dispose if any exceptions are thrown after the CryptoStream is created
			// so no need to call Clear on the CryptoStream now

            memory_stream.Close();
			
            return encrypted;
        }
        catch ( CryptographicException cryptographic_exception )
        {
            Console.WriteLine( "A Cryptographic error occurred: {0}", cryptographic_exception.Message );
            
			UnityEngine.Debug.Log( "A Cryptographic error occurred: \"" + cryptographic_exception.Message + "\"" );
			return null;
        }
        catch ( UnauthorizedAccessException unauthorized_access_exception )
        {
            Console.WriteLine( "A file error occurred: {0}", unauthorized_access_exception.Message );
			
			UnityEngine.Debug.Log( "A file error occurred: \"" + unauthorized_access_exception.Message + "\"" );
			return null;
        }
        catch ( Exception exception )
        {
            Console.WriteLine( "An error occurred: {0}", exception.Message );

			UnityEngine.Debug.Log( "An error occurred: \"" + exception.Message + "\"" );
        }
        finally
        {
            // close the rijndael instance
            rij_man.Clear();
		}
		// Reached only after a general exception, since success and the specific catches all
		// return earlier.
		return encrypted;
	}
	
	/// <summary>
	/// Uses the key, IV and padding currently in the fields, so the IV must be the one used for
	/// encryption, as unpackage_data arranges. The decrypted text is turned back into one byte per
	/// char. It returns null on cryptographic or access errors, or when the read failed and left
	/// plaintext null.
	/// </summary>
	public byte[] decrypt( byte[] encoded ) 
	{   
		string plaintext = null;

		RijndaelManaged rij_man = new RijndaelManaged();
		rij_man.KeySize = m_key.Length * 8;
		rij_man.Key = m_key;
        rij_man.BlockSize = m_initialization_vector.Length * 8;
        rij_man.IV = m_initialization_vector;
		rij_man.Mode = CipherMode.CBC;
        rij_man.Padding = m_padding_mode;

        try
        {
            // Create the streams used for decryption.
            MemoryStream memory_stream = new MemoryStream();

			// The ciphertext is written first and the position is rewound to 0; otherwise the
			// CryptoStream would begin reading at the end and find nothing.
			memory_stream.Write( encoded, 0, encoded.Length );
			memory_stream.Seek( 0, SeekOrigin.Begin );

			dump_stream_characteristics( memory_stream );
			
            using( CryptoStream crypto_stream = new CryptoStream( memory_stream, rij_man.CreateDecryptor( m_key, m_initialization_vector ), CryptoStreamMode.Read ) )
            {
                StreamReader reader = new StreamReader( crypto_stream );
                {
                    //Read the data out of the stream.
                    try
                    {
                       // Errors raised while decrypting the stream are caught here and leave
                       // plaintext null.
                       plaintext = reader.ReadToEnd();
                    }
                    catch ( Exception exception )
                    {
                        Console.WriteLine( "An error occurred: {0}", exception.Message );
						
						UnityEngine.Debug.Log( "An error occurred reading from stream" + exception.Message );
                    }
				}
                // close the crypto_stream first to release the memory_stream   
				crypto_stream.Close();
			}
			
            // close the memory_stream
			memory_stream.Close();
		}
        catch ( CryptographicException cryptographic_exception )
        {
            Console.WriteLine( "A Cryptographic error occurred: {0}", cryptographic_exception.Message );
			
			UnityEngine.Debug.Log( "A Cryptographic error occurred: \"" + cryptographic_exception.Message + "\"" );
			return null;
        }
        catch ( UnauthorizedAccessException unauthorized_access_exception )
        {
            Console.WriteLine( "A file error occurred: {0}", unauthorized_access_exception.Message );

			UnityEngine.Debug.Log( "A file error occurred: \"" + unauthorized_access_exception.Message + "\"" );
			return null;
        }
        catch ( Exception exception )
        {
            Console.WriteLine( "An error occurred: {0}", exception.Message );

			UnityEngine.Debug.Log( "An error occurred: \"" + exception.Message + "\"" );
        }
        finally
        {
			// close the rijndael instance
			rij_man.Clear();
        }
    
		return plaintext == null ? null : string_to_byte_array(plaintext);
	}

	public string ConvertToHex(byte[] ascii_array, int byte_count)
	{
		string hex_string = string.Empty;
		for (int i = 0; i < byte_count; i++)
		{
			int ascii_code = (int)ascii_array[i];
			hex_string += string.Format("{0:x2}", System.Convert.ToUInt32(ascii_code.ToString()));
		}
		return hex_string;
	}

	/// <summary>
	/// The 'D10' format zero-pads to ten digits. Any non-negative int fits, since int.MaxValue has
	/// ten digits, but a negative number gains a minus sign and takes eleven characters.
	/// </summary>
	public string int_to_padded_string( int number )
	{
		return number.ToString( "D" + DEFAULT_DATA_SIZE_LENGTH );
	}

	/// <summary>
	/// TryParse leaves number at 0 when parsing fails, so bad input reads as 0 instead of throwing.
	/// </summary>
	public int padded_string_to_int( string number_string )
	{
		int number;
		int.TryParse( number_string, out number );
		return number;
	}

	private void print_settings()
	{
		Debug.Log( "\n" );
		Debug.Log( "key_length = \"" + m_key_length + "\"" );
		Debug.Log( "initialization_vector_length = \"" + m_initialization_vector_length + "\"" );
		Debug.Log( "seed = \"" + m_seed + "\"" );
		Debug.Log( "cypher_block_size = \"" + m_cypher_block_size + "\"" );
		Debug.Log( "data_size_length = \"" + m_data_size_length + "\"" );
		Debug.Log( "block_mode = \"" + m_block_mode + "\"" );
		Debug.Log( "padding_mode = \"" + m_padding_mode + "\"" );
		string key = byte_array_to_string( m_key );
		Debug.Log( "key = \"" + key + "\"" );
		string initialization_vector = byte_array_to_string( m_initialization_vector );
		Debug.Log( "initialization_vector = \"" + initialization_vector + "\"" );
		Debug.Log( "\n" );
	}

	private void dump_byte_array( byte[] bytes )
	{
		for( int i = 0; i < bytes.Length; i++ )
		{
			Debug.Log( "bytes[" + i + "] = \"" + bytes[i] + "\"" );
		}
	}
	private void dump_stream_characteristics( MemoryStream memory_stream )
	{
	}
}
