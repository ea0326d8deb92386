/*
 * Writes values as text to a UTF-8 file, each followed by a comma, in the token format TextReader
 * reads back; Close or Dispose releases the file.
 */
using System;
using System.IO;
using System.Text;

public class TextWriter : IDisposable
{
	private StreamWriter m_stream;

	public TextWriter(string filename)
	{
		// Passing false overwrites any existing file.
		m_stream = new StreamWriter(filename, false, Encoding.UTF8);
	}

	
	public void Close()
	{
		if(m_stream != null) {
			m_stream.Close();
			m_stream = null;
		}
	}

	
	public void WriteByte(byte val)
	{
		// The value is written as decimal digits, so 200 becomes "200,".
		m_stream.Write((int)val);
		WriteCannma();
	}


	public void WriteSByte(sbyte val)
	{
		m_stream.Write((int)val);
		WriteCannma();
	}

	
	public void WriteInt16(short val)
	{
		m_stream.Write((int)val);
		WriteCannma();
	}


	public void WriteUInt16(UInt16 val)
	{
		m_stream.Write((int)val);
		WriteCannma();
	}
	
	
	public void WriteInt32(int val)
	{
		m_stream.Write(val);
		WriteCannma();
	}
	
	
	public void WriteFloat(float val)
	{
		m_stream.Write(val.ToString(System.Globalization.CultureInfo.InvariantCulture));
		WriteCannma();
	}
	
	public void WriteString(string val)
	{
		// The string is written without escaping, so a comma inside it splits it into separate
		// tokens for TextReader.
		m_stream.Write(val);
		WriteCannma();
	}


	public void WriteCannma()
	{
		m_stream.Write(",");
	}

	public void Dispose()
	{
		Close();
	}
}
