/*
 * Record pairing a series id with its map ids. TextWrite writes the count and then each id after
 * the base fields, and TextRead reads them back in the same order, rebuilding the array.
 */
using System.IO;

public class MapSeries : IdRecord
{
	private int m_map_num;

	private int[] m_map_ids;

	public MapSeries()
		: base((IdKey)null)
	{
	}

	public MapSeries(int id_, params int[] map_id) : base(new IdKey(id_))
	{
		// The stored count is what TextWrite loops over, so it must stay equal to the array
		// length.
		m_map_num = map_id.Length;
		m_map_ids = map_id;
	}

	public override void TextWrite(TextWriter tw)
	{
		base.TextWrite(tw);
		tw.WriteInt32(m_map_num);
		for (int i = 0; i < m_map_num; i++)
		{
			tw.WriteInt32(m_map_ids[i]);
		}
	}

	public override void TextRead(TextReader tr)
	{
		base.TextRead(tr);
		m_map_num = tr.ReadInt32();
		m_map_ids = new int[m_map_num];
		for (int i = 0; i < m_map_num; i++)
		{
			m_map_ids[i] = tr.ReadInt32();
		}
	}

	public int[] GetIds()
	{
		return m_map_ids;
	}
}
