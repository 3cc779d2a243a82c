using UnityEngine;


	/// <summary>
	/// Secret integer.
	/// </summary>
	public class SecretInteger
	{
		// HACK: static fields are not encrypted either, but this kind of information is more dificult to find for the hacker
		private static int[] s_store_mask;
	 
		/// <summary>
		/// Holds (value * m_hidden_factor) XOR the shared mask. For example, value 10 with factor
		/// 50 stores 500 ^ mask. Large values wrap on overflow.
		/// </summary>
		private int[] m_hidden_value; // number encrypted stored digit by digit in an array
		private int m_hidden_factor; // a value used to encrypt the actual number
		
		public int m_display_value;
	 
		public SecretInteger()
		{
			SetupSecretInteger(0);
		}
		
		public SecretInteger(int start_value)
		{
			SetupSecretInteger(start_value);
		}
		
		public static int StoreMask 
		{
		    get { return s_store_mask [0]; }
		}

		private void SetupSecretInteger(int start_value)
		{
			// Factor lies in 47-387, because Unity's Random.value includes both 0 and 1.
			m_hidden_factor = 47 + (int)(Random.value * 340);
			m_display_value = start_value; // for debugging, it is able to show the real number stored in secret
	
			// The mask is created once and shared by every instance for the rest of the process,
			// so saved checksums decode only against that same mask.
			if (s_store_mask == null)
			{
				// store a mask to safely store/read numbers
				s_store_mask = new int[1];
				// Mask value is below 2^24.
				s_store_mask[0] = (int)(Random.value * ((1 << 24) - 1));
			}
			
			m_hidden_value = new int[1];
			m_hidden_value[0] = (start_value * m_hidden_factor) ^ s_store_mask[0];
		}
		
		// return current value
		public int GetValue() {
			// Returns the plain copy, not a value decoded from m_hidden_value.
			return m_display_value;
		}
		
		// the next two methods may be used to obtain the coded values
		// Usually you must save both values some where so when the game starts again, it can
		// continue from the last high score
		// Your high-score system should use this two values instead of the normal score
		
		// First secret number
		public int GetChecksum1()
		{
			return m_hidden_factor;
		}
		
		// Second secret number 
		public int GetChecksum2()
		{
			return m_hidden_value[0];
		}
		
		// add or subtract the value you need
		public void AddValue(int val)
		{ 		
			// get the secret values
			int num = m_hidden_value[0] ^ s_store_mask[0];
			
			// add the value
			num = num + (val * m_hidden_factor);
			
			// store the numbers back in an encrypted way
			// each time we access the secret variable, we store it in a different way just make it
			// more difficult for the hacker to find it, even if he find one variable, the other could
			// be stored in a completelly different way
			
			int[] tmp_store;
			
			// About half the time a new array replaces the old one; either way it receives the
			// same encoded value.
			if (UnityEngine.Random.value * 10 > 5)
				m_hidden_value = tmp_store = new int[1]; 
			else
				tmp_store = m_hidden_value;
			
			tmp_store[0] = (num ^ s_store_mask[0]); 
			m_display_value += val;
		}
	}
