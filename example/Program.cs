/*
 * Builds a two-zone pressure zone result in memory, writes it to a temporary file and reads every
 * value back through PressureZoneResultReader. WriteResultsFile fills a PressureZoneSystemRecord
 * using the CreateZone, CreateIDs and CreatePartialPipe helpers. It then stores the record as one
 * element through StorageManagerBase. Main opens the file, prints each zone's values and lists,
 * and then queries both zones at once. The file is fully written and closed before the reader
 * opens it, and the reader is closed before the file is deleted.
 */
using System;
using System.IO;
using Syrofen.Calculations.PressureZone.ResultsReader;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.PressureZone.ResultsReader.Example
{
	/// <summary>
	/// Writes a results file of two zones, reads it back and prints what it holds.
	/// </summary>
	public class Program
	{
		public static void Main()
		{
			// The name is fixed inside the temp folder, so each run replaces the previous file,
			// which OpenWrite recreates through File.Create.
			string filename = Path.Combine(Path.GetTempPath(), "pressure-zone-example.bin");
			WriteResultsFile(filename);

			PressureZoneResultReader reader = new PressureZoneResultReader();
			reader.Open(filename);
			for (int zoneId = 0; zoneId < reader.GetNumberOfZones(); zoneId++)
			{
				Console.WriteLine("Zone " + zoneId + ": length " + reader.GetLengthOfZone(zoneId) + ", volume " +
					reader.GetFluidVolumeOfZone(zoneId) + ", colour " + reader.GetColorIDOfZone(zoneId));
				Console.WriteLine("  isolation valves (" + reader.GetNumberOfIsolationValvesInZone(zoneId) + "): " +
					string.Join(", ", reader.GetIsolationValvesInZone(zoneId)));
				Console.WriteLine("  nodes (" + reader.GetNumberOfNodesInZone(zoneId) + "): " +
					string.Join(", ", reader.GetNodesInZone(zoneId)));
				Console.WriteLine("  closable nodes (" + reader.GetNumberOfClosableNodesInZone(zoneId) + "): " +
					string.Join(", ", reader.GetClosableNodesInZone(zoneId)));
				Console.WriteLine("  pipes with check valves (" + reader.GetNumberOfPipesWithCheckValvesInZone(zoneId) +
					"): " + string.Join(", ", reader.GetPipesWithCheckValvesInZone(zoneId)));
				// Partial pipes go through PrintPartialPipes because the second zone has no
				// partial pipe records, and its arrays read back as null.
				PrintPartialPipes("non-boundary", reader.GetNumberOfNonBoundaryPipesInZone(zoneId),
					reader.GetNonBoundaryPipeRecordsForZone(zoneId));
				PrintPartialPipes("boundary", reader.GetNumberOfBoundaryPipesInZone(zoneId),
					reader.GetBoundaryPipeRecordsForZone(zoneId));
			}

			// The zone-list overloads put their result in entry 0. As the tests expect, the lists
			// of the listed zones are joined in zone order, so here closable nodes print as 2, 4,
			// 5, isolation valves as 101, 102, 103 and nodes as 1 to 5.
			HmIDCollection zoneIds = new HmIDCollection();
			zoneIds.Add(0);
			zoneIds.Add(1);
			Console.WriteLine("Both zones: closable nodes " + string.Join(", ", (HmIDCollection)reader.GetClosableNodesInZone(zoneIds)[0]) +
				"; isolation valves " + string.Join(", ", (HmIDCollection)reader.GetIsolationValvesInZone(zoneIds)[0]) +
				"; nodes " + string.Join(", ", (HmIDCollection)reader.GetNodesInZone(zoneIds)[0]));
			// The count overloads give the total over the listed zones in entry 0: here 3 closable
			// nodes, 3 isolation valves, 5 nodes, 2 non-boundary pipes and 1 boundary pipe.
			Console.WriteLine("Totals: closable nodes " + reader.GetNumberOfClosableNodesInZone(zoneIds)[0] +
				", isolation valves " + reader.GetNumberOfIsolationValvesInZone(zoneIds)[0] +
				", nodes " + reader.GetNumberOfNodesInZone(zoneIds)[0] +
				", non-boundary pipes " + reader.GetNumberOfNonBoundaryPipesInZone(zoneIds)[0] +
				", boundary pipes " + reader.GetNumberOfBoundaryPipesInZone(zoneIds)[0]);
			reader.Close();
			File.Delete(filename);
		}

		private static void WriteResultsFile(string filename)
		{
			PressureZoneSystemRecord systemRecord = new PressureZoneSystemRecord();
			// NumberOfZones is set by hand to match the two records assigned below.
			systemRecord.NumberOfZones = 2;
			systemRecord.PressureZoneResultRecords = new PressureZoneResultRecord[]
			{
				CreateZone(1250.5, 88.2, 3, new int[] { 101, 102 }, new int[] { 1, 2, 3 }, new int[] { 2 }, new int[] { 7 }),
				CreateZone(640.0, 41.7, 5, new int[] { 103 }, new int[] { 4, 5 }, new int[] { 4, 5 }, new int[0])
			};
			// Only the first zone gets partial pipe records. Each partial pipe count field is set
			// by hand next to its array.
			PressureZoneResultRecord firstZone = systemRecord.PressureZoneResultRecords[0];
			firstZone.NonBoundaryPartialPipeRecords = new PressureZonePartialPipeRecord[]
			{
				CreatePartialPipe(7, 1, 2, false, 400.0, true),
				CreatePartialPipe(8, 2, 3, false, 650.5, false)
			};
			firstZone.NumberOfNonBoundaryPartialPipesInZone = 2;
			firstZone.BoundaryPartialPipeRecords = new PressureZonePartialPipeRecord[]
			{
				CreatePartialPipe(9, 3, 101, true, 200.0, false)
			};
			firstZone.NumberOfBoundaryPartialPipesInZone = 1;

			// OpenWrite creates or empties the file and writes the storage type header, so it must
			// run before the manager writes. Write serializes the record through its reader/writer
			// into memory and stores the bytes under its ID and version. Close then disposes the
			// file stream.
			PressureZoneBinaryStorageResultFile file = new PressureZoneBinaryStorageResultFile(filename);
			file.OpenWrite();
			StorageManagerBase storageManager = new StorageManagerBase(file);
			storageManager.Write(new PressureZoneSystemRecordReaderWriter(systemRecord));
			storageManager.Close();
		}

		private static PressureZoneResultRecord CreateZone(double length, double fluidVolume, int colorId,
			int[] isolationValves, int[] nodes, int[] closableNodes, int[] pipesWithCheckValves)
		{
			// Each count field is filled from the length of the same array its ID collection is
			// built from, so list and count agree.
			PressureZoneResultRecord zone = new PressureZoneResultRecord();
			zone.LengthOfZone = length;
			zone.FluidVolumeOfZone = fluidVolume;
			zone.ColorIDOfZone = colorId;
			zone.IsolationValvesInZone = CreateIDs(isolationValves);
			zone.NumberOfIsolationValvesInZone = isolationValves.Length;
			zone.NodesInZone = CreateIDs(nodes);
			zone.NumberOfNodesInZone = nodes.Length;
			zone.ClosableNodesInZone = CreateIDs(closableNodes);
			zone.NumberOfClosableNodesInZone = closableNodes.Length;
			zone.PipesWithCheckValvesInZone = CreateIDs(pipesWithCheckValves);
			zone.NumberOfPipesWithCheckValvesInZone = pipesWithCheckValves.Length;
			return zone;
		}

		private static HmIDCollection CreateIDs(int[] ids)
		{
			HmIDCollection collection = new HmIDCollection(ids.Length);
			collection.AddRange(ids);
			return collection;
		}

		private static PressureZonePartialPipeRecord CreatePartialPipe(int pipeId, int startId, int stopId,
			bool isPartial, double contributingPipeLength, bool hasCheckValve)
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

		private static void PrintPartialPipes(string kind, int count, PressureZonePartialPipeRecord[] partialPipes)
		{
			Console.WriteLine("  " + kind + " pipes (" + count + ")");
			// Arrays left unset in the record read back as null while their count reads 0, so the
			// header line is still printed before returning.
			if (partialPipes == null)
			{
				return;
			}
			foreach (PressureZonePartialPipeRecord partialPipe in partialPipes)
			{
				Console.WriteLine("    pipe " + partialPipe.PipeID + " from " + partialPipe.StartNodeOrValveID + " to " +
					partialPipe.StopNodeOrValveID + ", partial " + partialPipe.IsPartial + ", contributing length " +
					partialPipe.ContributingPipeLength + ", check valve " + partialPipe.HasCheckValve);
			}
		}
	}
}
