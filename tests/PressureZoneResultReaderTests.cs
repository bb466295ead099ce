/*
 * Checks PressureZoneResultReader against a file written through the storage layer. xUnit builds a
 * new instance for each test, so the constructor writes a fresh two-zone file and opens the
 * reader, and Dispose closes the reader and deletes the file. Zone 0 carries ID lists, length,
 * volume, colour and partial pipes. Zone 1 carries only ID lists.
 */
using System;
using System.IO;
using Syrofen.Calculations.PressureZone.ResultsReader;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Calculations.PressureZone.ResultsReader.Tests
{
	/// <summary>
	/// Each test writes a results file of two zones through the storage layer and reads it back
	/// through PressureZoneResultReader.
	/// </summary>
	public class PressureZoneResultReaderTests : IDisposable
	{
		/// <summary>
		/// GetTempFileName creates an empty file, which OpenWrite later replaces through
		/// File.Create.
		/// </summary>
		string m_filename = Path.GetTempFileName();
		PressureZoneResultReader m_reader = new PressureZoneResultReader();

		public PressureZoneResultReaderTests()
		{
			PressureZoneResultRecord firstZone = CreateZone(new int[] { 11, 12 }, new int[] { 1, 2, 3 }, new int[] { 2 },
				new int[] { 21 });
			firstZone.LengthOfZone = 10.5;
			firstZone.FluidVolumeOfZone = 2.25;
			firstZone.ColorIDOfZone = 4;
			firstZone.NumberOfNonBoundaryPartialPipesInZone = 1;
			// Pipe 21 is both in the check-valve list and the only non-boundary pipe, with
			// HasCheckValve true.
			firstZone.NonBoundaryPartialPipeRecords = new PressureZonePartialPipeRecord[] { CreatePartialPipe(21, 1, 2, false, 6.5, true) };
			firstZone.NumberOfBoundaryPartialPipesInZone = 2;
			firstZone.BoundaryPartialPipeRecords = new PressureZonePartialPipeRecord[]
			{
				CreatePartialPipe(22, 3, 11, true, 1.5, false),
				CreatePartialPipe(23, 12, 2, true, 2.5, false)
			};
			PressureZoneSystemRecord systemRecord = new PressureZoneSystemRecord();
			systemRecord.NumberOfZones = 2;
			// Zone 1 has no check-valve pipes and leaves length, volume, colour and partial pipe
			// records at their defaults. The zero-count tests rely on that.
			systemRecord.PressureZoneResultRecords = new PressureZoneResultRecord[]
			{
				firstZone,
				CreateZone(new int[] { 13 }, new int[] { 4, 5, 6, 7 }, new int[] { 5, 6 }, new int[0])
			};

			WriteResultFile(m_filename, systemRecord);
			m_reader.Open(m_filename);
		}

		public void Dispose()
		{
			m_reader.Close();
			File.Delete(m_filename);
		}

		[Fact]
		public void WrittenFileOpensWithItsNumberOfZones()
		{
			// The same reader is closed and reopened on a second, one-zone file, which shows that
			// the zone count follows whichever file is open.
			Assert.Equal(2.0, m_reader.GetNumberOfZones());
			string secondFilename = Path.GetTempFileName();
			PressureZoneSystemRecord secondSystemRecord = new PressureZoneSystemRecord();
			secondSystemRecord.NumberOfZones = 1;
			secondSystemRecord.PressureZoneResultRecords = new PressureZoneResultRecord[] { CreateZone(new int[0], new int[] { 8 }, new int[0], new int[0]) };
			WriteResultFile(secondFilename, secondSystemRecord);
			m_reader.Close();
			m_reader.Open(secondFilename);
			Assert.Equal(1.0, m_reader.GetNumberOfZones());
			m_reader.Close();
			File.Delete(secondFilename);
		}

		[Fact]
		public void ZoneIDListsAndCountsReadBack()
		{
			// Assert.Equal compares the int array and the returned collection element by element,
			// so order matters.
			Assert.Equal(new int[] { 11, 12 }, m_reader.GetIsolationValvesInZone(0));
			Assert.Equal(2, m_reader.GetNumberOfIsolationValvesInZone(0));
			Assert.Equal(new int[] { 1, 2, 3 }, m_reader.GetNodesInZone(0));
			Assert.Equal(3, m_reader.GetNumberOfNodesInZone(0));
			Assert.Equal(new int[] { 2 }, m_reader.GetClosableNodesInZone(0));
			Assert.Equal(1, m_reader.GetNumberOfClosableNodesInZone(0));
			Assert.Equal(new int[] { 21 }, m_reader.GetPipesWithCheckValvesInZone(0));
			Assert.Equal(1, m_reader.GetNumberOfPipesWithCheckValvesInZone(0));
		}

		[Fact]
		public void ZoneLengthVolumeAndColourReadBack()
		{
			Assert.Equal(10.5, m_reader.GetLengthOfZone(0));
			Assert.Equal(2.25, m_reader.GetFluidVolumeOfZone(0));
			Assert.Equal(4, m_reader.GetColorIDOfZone(0));
		}

		[Fact]
		public void ZonePartialPipeRecordsReadBack()
		{
			Assert.Equal(1, m_reader.GetNumberOfNonBoundaryPipesInZone(0));
			PressureZonePartialPipeRecord nonBoundaryPipe = Assert.Single(m_reader.GetNonBoundaryPipeRecordsForZone(0));
			Assert.Equal(21, nonBoundaryPipe.PipeID);
			Assert.Equal(1, nonBoundaryPipe.StartNodeOrValveID);
			Assert.Equal(2, nonBoundaryPipe.StopNodeOrValveID);
			Assert.False(nonBoundaryPipe.IsPartial);
			Assert.Equal(6.5, nonBoundaryPipe.ContributingPipeLength);
			Assert.True(nonBoundaryPipe.HasCheckValve);
			Assert.Equal(2, m_reader.GetNumberOfBoundaryPipesInZone(0));
			PressureZonePartialPipeRecord[] boundaryPipes = m_reader.GetBoundaryPipeRecordsForZone(0);
			// Array.ConvertAll keeps the array order, so this checks that the boundary pipes come
			// back in the order they were written.
			Assert.Equal(new int[] { 22, 23 }, Array.ConvertAll(boundaryPipes, pipe => pipe.PipeID));
			Assert.Equal(12, boundaryPipes[1].StartNodeOrValveID);
			Assert.True(boundaryPipes[1].IsPartial);
			Assert.Equal(2.5, boundaryPipes[1].ContributingPipeLength);
		}

		[Fact]
		public void ZoneListsJoinUnderKeyZero()
		{
			HmIDCollection zoneIds = CreateIDs(new int[] { 0, 1 });
			// Entry 0 joins the zones' lists in order. Closable nodes are 2 from zone 0, then 5
			// and 6 from zone 1. Isolation valves are 11 and 12, then 13. Nodes are 1 to 3, then 4
			// to 7.
			Assert.Equal(new int[] { 2, 5, 6 }, (HmIDCollection)m_reader.GetClosableNodesInZone(zoneIds)[0]);
			Assert.Equal(new int[] { 11, 12, 13 }, (HmIDCollection)m_reader.GetIsolationValvesInZone(zoneIds)[0]);
			Assert.Equal(new int[] { 1, 2, 3, 4, 5, 6, 7 }, (HmIDCollection)m_reader.GetNodesInZone(zoneIds)[0]);
		}

		[Fact]
		public void ZoneCountsTotalUnderKeyZero()
		{
			HmIDCollection zoneIds = CreateIDs(new int[] { 0, 1 });
			// Totals add the per-zone counts: closable nodes 1 + 2, isolation valves 2 + 1, nodes
			// 3 + 4, non-boundary pipes 1 + 0 and boundary pipes 2 + 0.
			Assert.Equal(3, m_reader.GetNumberOfClosableNodesInZone(zoneIds)[0]);
			Assert.Equal(3, m_reader.GetNumberOfIsolationValvesInZone(zoneIds)[0]);
			Assert.Equal(7, m_reader.GetNumberOfNodesInZone(zoneIds)[0]);
			Assert.Equal(1, m_reader.GetNumberOfNonBoundaryPipesInZone(zoneIds)[0]);
			Assert.Equal(2, m_reader.GetNumberOfBoundaryPipesInZone(zoneIds)[0]);
		}

		[Fact]
		public void ZeroCountGivesEmptyIDListButNullPartialPipes()
		{
			// Zone 1's check-valve list was built from an empty array and reads back empty. Its
			// boundary pipe array was never set, so the count reads 0 and the records read back as
			// null.
			Assert.Empty(m_reader.GetPipesWithCheckValvesInZone(1));
			Assert.Equal(0, m_reader.GetNumberOfBoundaryPipesInZone(1));
			Assert.Null(m_reader.GetBoundaryPipeRecordsForZone(1));
		}

		[Fact]
		public void EmptyZoneListTotalsZero()
		{
			// An empty zone list still yields an entry 0, holding a zero total and an empty list.
			HmIDCollection zoneIds = new HmIDCollection();
			Assert.Equal(0, m_reader.GetNumberOfNodesInZone(zoneIds)[0]);
			Assert.Empty((HmIDCollection)m_reader.GetNodesInZone(zoneIds)[0]);
		}

		[Fact]
		public void ZoneIndexOutOfRangeThrows()
		{
			// The valid zone indices are 0 and 1. The index just past the end and a negative index
			// both throw IndexOutOfRangeException.
			Assert.Throws<IndexOutOfRangeException>(() => m_reader.GetLengthOfZone(2));
			Assert.Throws<IndexOutOfRangeException>(() => m_reader.GetLengthOfZone(-1));
		}

		[Fact]
		public void OpenRefusesAFileOfAnotherStorageType()
		{
			string otherFilename = Path.GetTempFileName();
			// The file gets a well-formed header under another storage type name.
			// BinaryStorageFileBase.OpenRead reads a string that does not match and throws
			// InvalidDataException.
			BinaryStorageFileBase otherFile = new BinaryStorageFileBase("OtherResults", otherFilename);
			otherFile.OpenWrite();
			otherFile.Close();
			PressureZoneResultReader reader = new PressureZoneResultReader();
			// The message carries the expected storage type name. OpenRead closes its stream
			// before throwing, so the file is no longer held open when it is rewritten and deleted
			// below.
			InvalidDataException exception = Assert.Throws<InvalidDataException>(() => reader.Open(otherFilename));
			Assert.Contains("not a PressureZoneResults storage file", exception.Message);
			// With an empty file, ReadString reaches the end of the stream. OpenRead catches that,
			// leaves the name null and still throws InvalidDataException.
			File.WriteAllBytes(otherFilename, new byte[0]);
			Assert.Throws<InvalidDataException>(() => reader.Open(otherFilename));
			File.Delete(otherFilename);
		}

		/// <summary>
		/// The header is written first, then the single system record element, then Close, so the
		/// reader can open the finished file.
		/// </summary>
		private static void WriteResultFile(string filename, PressureZoneSystemRecord systemRecord)
		{
			PressureZoneBinaryStorageResultFile file = new PressureZoneBinaryStorageResultFile(filename);
			file.OpenWrite();
			StorageManagerBase storageManager = new StorageManagerBase(file);
			storageManager.Write(new PressureZoneSystemRecordReaderWriter(systemRecord));
			storageManager.Close();
		}

		/// <summary>
		/// Leaves length, volume, colour and partial pipe records at their defaults; callers set
		/// them as needed.
		/// </summary>
		private static PressureZoneResultRecord CreateZone(int[] isolationValves, int[] nodes, int[] closableNodes,
			int[] pipesWithCheckValves)
		{
			PressureZoneResultRecord zone = new PressureZoneResultRecord();
			zone.NumberOfIsolationValvesInZone = isolationValves.Length;
			zone.IsolationValvesInZone = CreateIDs(isolationValves);
			zone.NumberOfNodesInZone = nodes.Length;
			zone.NodesInZone = CreateIDs(nodes);
			zone.NumberOfClosableNodesInZone = closableNodes.Length;
			zone.ClosableNodesInZone = CreateIDs(closableNodes);
			zone.NumberOfPipesWithCheckValvesInZone = pipesWithCheckValves.Length;
			zone.PipesWithCheckValvesInZone = CreateIDs(pipesWithCheckValves);
			return zone;
		}

		private static HmIDCollection CreateIDs(int[] ids)
		{
			HmIDCollection collection = new HmIDCollection(ids.Length);
			collection.AddRange(ids);
			return collection;
		}

		private static PressureZonePartialPipeRecord CreatePartialPipe(int pipeId, int startId, int stopId, bool isPartial,
			double contributingPipeLength, bool hasCheckValve)
		{
			PressureZonePartialPipeRecord partialPipe = new PressureZonePartialPipeRecord();
			partialPipe.PipeID = pipeId;
			partialPipe.StartNodeOrValveID = startId;
			partialPipe.StopNodeOrValveID = stopId;
			partialPipe.IsPartial = isPartial;
			partialPipe.ContributingPipeLength = contributingPipeLength;
			partialPipe.HasCheckValve = hasCheckValve;
			return partialPipe;
		}
	}
}
