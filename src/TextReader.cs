/*
 * Loads a whole text stream or byte buffer into memory and reads comma-terminated tokens from it
 * in order, parsing each as a number or returning it as a string, matching the format TextWriter
 * produces.
 */
using System;
using System.IO;

public class TextReader
{
	private int m_iPos;
	private string m_stData;

	public TextReader(System.IO.Stream stream)
	{
		using( StreamReader reader = new StreamReader( stream ) ){
			m_stData = reader.ReadToEnd();
			m_iPos = 0;
			stream.Close();
		}
	}


	public TextReader(byte[] buffer)
	{
		using(System.IO.Stream stream = new System.IO.MemoryStream(buffer)) {
			using(StreamReader reader = new StreamReader(stream)) {
				m_stData = reader.ReadToEnd();
				m_iPos = 0;
				stream.Close();
			}
		}
	}
	
	public void Close()
	{
		m_stData = null;
	}

	private string GetToken()
	{
		// Each token must end with a comma: the text between the read position and the next comma
		// is returned and the position moves past the comma. Example: "12,abc," gives "12" then
		// "abc". With no comma left, IndexOf returns -1, the length is negative and Substring
		// throws ArgumentOutOfRangeException.
		int nextpos = m_stData.IndexOf(',', m_iPos);

		int len = nextpos - m_iPos;

		string token = m_stData.Substring(m_iPos, len);

		m_iPos = nextpos + 1;

		return token;
	}
	
	public byte ReadByte()
	{
		return byte.Parse(GetToken());
	}

	public sbyte ReadSByte()
	{
		return sbyte.Parse(GetToken());
	}

	public Int16 ReadInt16()
	{
		return Int16.Parse(GetToken());
	}

	public UInt16 ReadUInt16()
	{
		return UInt16.Parse(GetToken());
	}

	public int ReadInt32()
	{
		return int.Parse(GetToken());
	}

	public float ReadFloat()
	{
		// Parsed with the invariant culture, as TextWriter writes it.
		return float.Parse(GetToken(), System.Globalization.CultureInfo.InvariantCulture);
	}

	public string ReadString()
	{
		return GetToken();
	}
}
