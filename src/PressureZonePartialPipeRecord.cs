/*
 * Holds one entry of a zone's partial-pipe list: a pipe ID, the IDs at its two ends, two flags and
 * a contributing length. PressureZoneSystemRecordReaderWriter writes these six fields in the order
 * PipeID, StartNodeOrValveID, StopNodeOrValveID, IsPartial, HasCheckValve, ContributingPipeLength.
 */
namespace Syrofen.Calculations.PressureZone.ResultsReader
{
	public class PressureZonePartialPipeRecord
	{
		int m_pipeId;
		int m_startNodeOrValveId;
		int m_stopNodeOrValveId;
		bool m_isPartial;
		/// <summary>
		/// Declared before HasCheckValve, but stored after both flags in the binary layout.
		/// </summary>
		double m_contributingPipeLength;
		bool m_hasCheckValve;

		public PressureZonePartialPipeRecord()
		{
		}

		public int PipeID
		{
			get
			{
				return m_pipeId;
			}
			set
			{
				m_pipeId = value;
			}
		}

		public int StartNodeOrValveID
		{
			get
			{
				return m_startNodeOrValveId;
			}
			set
			{
				m_startNodeOrValveId = value;
			}
		}

		public int StopNodeOrValveID
		{
			get
			{
				return m_stopNodeOrValveId;
			}
			set
			{
				m_stopNodeOrValveId = value;
			}
		}

		public bool IsPartial
		{
			get
			{
				return m_isPartial;
			}
			set
			{
				m_isPartial = value;
			}
		}

		public double ContributingPipeLength
		{
			get
			{
				return m_contributingPipeLength;
			}
			set
			{
				m_contributingPipeLength = value;
			}
		}

		public bool HasCheckValve
		{
			get
			{
				return m_hasCheckValve;
			}
			set
			{
				m_hasCheckValve = value;
			}
		}
	}
}
