/*
 * Top-level result container: a stored zone count and an array of per-zone records indexed by zone
 * ID. The count and the array length are stored and read as separate values.
 */
namespace Syrofen.Calculations.PressureZone.ResultsReader
{
	public class PressureZoneSystemRecord
	{
		int m_numberOfZones;
		PressureZoneResultRecord[] m_pressureZoneResultRecords;

		public PressureZoneSystemRecord()
		{
		}

		public int NumberOfZones
		{
			get
			{
				return m_numberOfZones;
			}
			set
			{
				m_numberOfZones = value;
			}
		}

		public PressureZoneResultRecord[] PressureZoneResultRecords
		{
			get
			{
				return m_pressureZoneResultRecords;
			}
			set
			{
				m_pressureZoneResultRecords = value;
			}
		}
	}
}
