using System.Globalization;
using System.IO;
using Xunit;

// The master-data tables' text format: what TextWriter writes, TextReader reads back in order.
public class DataFormatTests
{
	[Fact]
	public void TableValuesRoundTrip()
	{
		string path = Path.GetTempFileName();
		using (var w = new TextWriter(path))
		{
			w.WriteInt32(-12); w.WriteByte(200); w.WriteInt16(-3); w.WriteFloat(1.5f); w.WriteString("ship");
		}
		var r = new TextReader(File.ReadAllBytes(path));
		Assert.Equal(-12, r.ReadInt32());
		Assert.Equal(200, r.ReadByte());
		Assert.Equal(-3, r.ReadInt16());
		Assert.Equal(1.5f, r.ReadFloat());
		Assert.Equal("ship", r.ReadString());
		File.Delete(path);
	}

	// A phone set to a language that writes 1,5: the comma is also the tables' separator.
	[Fact]
	public void TableValuesRoundTripUnderACommaDecimalCulture()
	{
		var culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		culture.NumberFormat.NumberDecimalSeparator = ",";
		culture.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo before = CultureInfo.CurrentCulture;
		string path = Path.GetTempFileName();
		try
		{
			CultureInfo.CurrentCulture = culture;
			using (var w = new TextWriter(path))
			{
				w.WriteInt32(-12); w.WriteFloat(1.5f); w.WriteString("ship");
			}
			var r = new TextReader(File.ReadAllBytes(path));
			Assert.Equal(-12, r.ReadInt32());
			Assert.Equal(1.5f, r.ReadFloat());
			Assert.Equal("ship", r.ReadString());
		}
		finally
		{
			CultureInfo.CurrentCulture = before;
			File.Delete(path);
		}
	}
}
