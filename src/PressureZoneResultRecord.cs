/*
 * Holds one zone's results: its length, fluid volume and colour ID, five ID lists (isolation
 * valves, pipes, nodes, closable nodes, pipes with check valves) and two partial-pipe record
 * arrays. Each list or array has its own separate count field. When writing, each count is emitted
 * before its list. A count that differs from the list's real length therefore misaligns every
 * field the reader reads after it.
 */
using Syrofen.Support.Support;

namespace Syrofen.Calculations.PressureZone.ResultsReader
{
	public class PressureZoneResultRecord
	{
		/// <summary>
		/// Read before IsolationValvesInZone and used as the number of IDs to consume, so it must
		/// equal that collection's Count when writing.
		/// </summary>
		int m_numberOfIsolationValvesInZone;
		HmIDCollection m_isolationValvesInZone;
		/// <summary>
		/// Stored together with PipesInZone, with the same count-before-list rule.
		/// </summary>
		int m_numberOfPipesInZone;
		HmIDCollection m_pipesInZone;
		int m_numberOfNodesInZone;
		HmIDCollection m_nodesInZone;
		/// <summary>
		/// Drives how many IDs ClosableNodesInZone reads, and is what the reader sums in its
		/// multi-zone closable-node queries.
		/// </summary>
		int m_numberOfClosableNodesInZone;
		HmIDCollection m_closableNodesInZone;
		int m_numberOfPipesWithCheckValvesInZone;
		HmIDCollection m_pipesWithCheckValvesInZone;
		/// <summary>
		/// Stored as a double, first in the zone's binary layout, followed by the fluid volume.
		/// </summary>
		double m_lengthOfZone;
		double m_fluidVolumeOfZone;
		/// <summary>
		/// Stored as an int, after the two doubles.
		/// </summary>
		int m_colorIdOfZone;
		/// <summary>
		/// Null after a read when its count is zero; otherwise it holds exactly that many records.
		/// </summary>
		PressureZonePartialPipeRecord[] m_nonBoundaryPartialPipeRecords;
		/// <summary>
		/// Written with the array's entries after it; the writer emits every array element
		/// regardless of this value, so the two must agree.
		/// </summary>
		int m_numberOfNonBoundaryPartialPipesInZone;
		/// <summary>
		/// Like the non-boundary array, null when its count is zero. It is written last in the
		/// zone's layout.
		/// </summary>
		PressureZonePartialPipeRecord[] m_boundaryPartialPipeRecords;
		/// <summary>
		/// The reader uses this to decide how many boundary records to read, null for zero.
		/// </summary>
		int m_numberOfBoundaryPartialPipesInZone;

		public PressureZoneResultRecord()
		{
		}

		public int NumberOfIsolationValvesInZone
		{
			get
			{
				return m_numberOfIsolationValvesInZone;
			}
			set
			{
				m_numberOfIsolationValvesInZone = value;
			}
		}

		public HmIDCollection IsolationValvesInZone
		{
			get
			{
				return m_isolationValvesInZone;
			}
			set
			{
				m_isolationValvesInZone = value;
			}
		}

		public int NumberOfPipesInZone
		{
			get
			{
				return m_numberOfPipesInZone;
			}
			set
			{
				m_numberOfPipesInZone = value;
			}
		}

		public int NumberOfNonBoundaryPartialPipesInZone
		{
			get
			{
				return m_numberOfNonBoundaryPartialPipesInZone;
			}
			set
			{
				m_numberOfNonBoundaryPartialPipesInZone = value;
			}
		}

		public int NumberOfBoundaryPartialPipesInZone
		{
			get
			{
				return m_numberOfBoundaryPartialPipesInZone;
			}
			set
			{
				m_numberOfBoundaryPartialPipesInZone = value;
			}
		}

		public HmIDCollection PipesInZone
		{
			get
			{
				return m_pipesInZone;
			}
			set
			{
				m_pipesInZone = value;
			}
		}

		public int NumberOfNodesInZone
		{
			get
			{
				return m_numberOfNodesInZone;
			}
			set
			{
				m_numberOfNodesInZone = value;
			}
		}

		public HmIDCollection NodesInZone
		{
			get
			{
				return m_nodesInZone;
			}
			set
			{
				m_nodesInZone = value;
			}
		}

		public int NumberOfClosableNodesInZone
		{
			get
			{
				return m_numberOfClosableNodesInZone;
			}
			set
			{
				m_numberOfClosableNodesInZone = value;
			}
		}

		public HmIDCollection ClosableNodesInZone
		{
			get
			{
				return m_closableNodesInZone;
			}
			set
			{
				m_closableNodesInZone = value;
			}
		}

		public int NumberOfPipesWithCheckValvesInZone
		{
			get
			{
				return m_numberOfPipesWithCheckValvesInZone;
			}
			set
			{
				m_numberOfPipesWithCheckValvesInZone = value;
			}
		}

		public HmIDCollection PipesWithCheckValvesInZone
		{
			get
			{
				return m_pipesWithCheckValvesInZone;
			}
			set
			{
				m_pipesWithCheckValvesInZone = value;
			}
		}

		public double LengthOfZone
		{
			get
			{
				return m_lengthOfZone;
			}
			set
			{
				m_lengthOfZone = value;
			}
		}

		public double FluidVolumeOfZone
		{
			get
			{
				return m_fluidVolumeOfZone;
			}
			set
			{
				m_fluidVolumeOfZone = value;
			}
		}

		public int ColorIDOfZone
		{
			get
			{
				return m_colorIdOfZone;
			}
			set
			{
				m_colorIdOfZone = value;
			}
		}

		public PressureZonePartialPipeRecord[] NonBoundaryPartialPipeRecords
		{
			get
			{
				return m_nonBoundaryPartialPipeRecords;
			}
			set
			{
				m_nonBoundaryPartialPipeRecords = value;
			}
		}

		public PressureZonePartialPipeRecord[] BoundaryPartialPipeRecords
		{
			get
			{
				return m_boundaryPartialPipeRecords;
			}
			set
			{
				m_boundaryPartialPipeRecords = value;
			}
		}
	}
}
