/*
 * Serializes a PressureZoneSystemRecord to and from a binary storage stream through the storage
 * framework's StorageReaderWriter overrides. The layout is the zone count, then the record count,
 * then each zone record. A zone record holds length (double), volume (double), colour (int), five
 * count-then-int-ID lists, and two count-then-partial-pipe lists. Each partial pipe is three ints,
 * two bools and a double. Read and Write must mirror each other field for field, because nothing
 * in the stream marks field boundaries. The record is cached in a field, so ReadSystemRecord asks
 * the storage manager to read only while that field is null.
 */
using System;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.PressureZone.ResultsReader
{
	public class PressureZoneSystemRecordReaderWriter : StorageReaderWriter
	{
		/// <summary>
		/// Filled either by the Read override or by the record-taking constructor; while it is
		/// non-null, ReadSystemRecord returns it without reading.
		/// </summary>
		PressureZoneSystemRecord m_pressureZoneSystemRecord;
		static readonly int PRESSURE_ZONE_SYSTEM_RECORD_ID;


		/// <summary>
		/// m_intId is a field of the base class; GetStorageElementID returns its argument
		/// unchanged, so it ends up equal to PRESSURE_ZONE_SYSTEM_RECORD_ID.
		/// </summary>
		public PressureZoneSystemRecordReaderWriter() : base(PRESSURE_ZONE_SYSTEM_RECORD_ID)
		{
			m_intId = GetStorageElementID(PRESSURE_ZONE_SYSTEM_RECORD_ID);
		}

		/// <summary>
		/// Used for writing: Write serializes the record supplied here, and ReadSystemRecord
		/// returns it as is.
		/// </summary>
		public PressureZoneSystemRecordReaderWriter(PressureZoneSystemRecord systemRecord) :
			base(PRESSURE_ZONE_SYSTEM_RECORD_ID)
		{
			m_intId = GetStorageElementID(PRESSURE_ZONE_SYSTEM_RECORD_ID);
			m_pressureZoneSystemRecord = systemRecord;
		}

		/// <summary>
		/// The form PressureZoneResultReader uses; no record is set, so the first ReadSystemRecord
		/// call triggers a read through this manager.
		/// </summary>
		public PressureZoneSystemRecordReaderWriter(IStorageManager storageManager) : base(storageManager)
		{
			m_intId = GetStorageElementID(PRESSURE_ZONE_SYSTEM_RECORD_ID);
		}

		/// <summary>
		/// The version argument passed to Read is handed down to every read helper, but none of
		/// them branch on it.
		/// </summary>
		public override int Version
		{
			get
			{
				return 1;
			}
		}

		public PressureZoneSystemRecord ReadSystemRecord()
		{
			// m_intId is reassigned on every call to the same value the constructors set.
			m_intId = GetStorageElementID(PRESSURE_ZONE_SYSTEM_RECORD_ID);
			if (m_pressureZoneSystemRecord == null)
			{
				// Only the Read override assigns m_pressureZoneSystemRecord, so the record
				// returned next depends on this call reaching Read.
				StorageManager.Read(this);
			}
			return m_pressureZoneSystemRecord;
		}

		public PressureZoneResultRecord GetResultRecord(int zoneId)
		{
			PressureZoneSystemRecord systemRecord = ReadSystemRecord();
			// zoneId indexes the array sized by the stored record count, not by NumberOfZones.
			return systemRecord.PressureZoneResultRecords[zoneId];
		}

		/// <summary>
		/// Reports lazy reading to the storage framework; loading is triggered explicitly by
		/// ReadSystemRecord.
		/// </summary>
		public override bool LazyRead
		{
			get
			{
				return true;
			}
		}

        public override void Read(IStorageReadStream stream, int version)
        {
            // A fresh record replaces any cached one, so every invocation reloads all zones.
            m_pressureZoneSystemRecord = new PressureZoneSystemRecord();
            // The stream must be a binary read stream; any other stream makes this cast throw
            // InvalidCastException.
            IStorageBinaryReadStream binaryReadStream = (IStorageBinaryReadStream)stream;
            // The zone count comes before the array count and is not checked against it.
            m_pressureZoneSystemRecord.NumberOfZones = binaryReadStream.ReadInt();
            ReadZoneRecords(binaryReadStream, version);
        }

        public override void Write(IStorageWriteStream stream)
        {
            IStorageBinaryWriteStream binaryWriteStream = (IStorageBinaryWriteStream)stream;
            // Requires m_pressureZoneSystemRecord, which only the record-taking constructor or an
            // earlier Read supplies.
            binaryWriteStream.Write(m_pressureZoneSystemRecord.NumberOfZones);
            WriteZoneRecords(binaryWriteStream);
        }

		#region member functions
		protected int GetStorageElementID(int elementId)
		{
			return elementId;
		}

		#endregion

		#region Zone record and ID list member functions
		/// <summary>
		/// Virtual, so an override must keep the exact field order ReadZoneRecord expects.
		/// </summary>
		protected virtual void WriteZoneRecord(IStorageBinaryWriteStream binaryWriteStream, PressureZoneResultRecord pressureZoneResultRecord)
		{
			// The two doubles and the colour int come first, matching ReadZoneRecord.
			binaryWriteStream.Write(pressureZoneResultRecord.LengthOfZone);
			binaryWriteStream.Write(pressureZoneResultRecord.FluidVolumeOfZone);
			binaryWriteStream.Write(pressureZoneResultRecord.ColorIDOfZone);
			// The count property is written, not the collection's Count. If the count says 3 but
			// the collection holds 2 IDs, the reader takes the following pipe count as the third
			// valve ID and is misaligned from then on.
			binaryWriteStream.Write(pressureZoneResultRecord.NumberOfIsolationValvesInZone);
			WriteZoneElementCollection(binaryWriteStream,pressureZoneResultRecord.IsolationValvesInZone);
			binaryWriteStream.Write(pressureZoneResultRecord.NumberOfPipesInZone);
			WriteZoneElementCollection(binaryWriteStream,pressureZoneResultRecord.PipesInZone);
			binaryWriteStream.Write(pressureZoneResultRecord.NumberOfNodesInZone);
			WriteZoneElementCollection(binaryWriteStream,pressureZoneResultRecord.NodesInZone);
			binaryWriteStream.Write(pressureZoneResultRecord.NumberOfClosableNodesInZone);
			WriteZoneElementCollection(binaryWriteStream,pressureZoneResultRecord.ClosableNodesInZone);
			binaryWriteStream.Write(pressureZoneResultRecord.NumberOfPipesWithCheckValvesInZone);
			WriteZoneElementCollection(binaryWriteStream,pressureZoneResultRecord.PipesWithCheckValvesInZone);
			binaryWriteStream.Write(pressureZoneResultRecord.NumberOfNonBoundaryPartialPipesInZone);
			WriteZonePartialPipeCollection(binaryWriteStream, pressureZoneResultRecord.NonBoundaryPartialPipeRecords);
			binaryWriteStream.Write(pressureZoneResultRecord.NumberOfBoundaryPartialPipesInZone);
			WriteZonePartialPipeCollection(binaryWriteStream, pressureZoneResultRecord.BoundaryPartialPipeRecords);
		}

		/// <summary>
		/// Each list's count is read first and then passed on as the number of elements to read, so
		/// the order here must match WriteZoneRecord exactly.
		/// </summary>
		protected virtual PressureZoneResultRecord ReadZoneRecord(IStorageBinaryReadStream binaryReadStream, int version)
		{
			PressureZoneResultRecord pressureZoneResultRecord = new PressureZoneResultRecord();
			pressureZoneResultRecord.LengthOfZone = binaryReadStream.ReadDouble();
			pressureZoneResultRecord.FluidVolumeOfZone = binaryReadStream.ReadDouble();
			pressureZoneResultRecord.ColorIDOfZone = binaryReadStream.ReadInt();
			pressureZoneResultRecord.NumberOfIsolationValvesInZone = binaryReadStream.ReadInt();
			pressureZoneResultRecord.IsolationValvesInZone = ReadZoneElementCollection(binaryReadStream,version,
				pressureZoneResultRecord.NumberOfIsolationValvesInZone);
			pressureZoneResultRecord.NumberOfPipesInZone = binaryReadStream.ReadInt();
			pressureZoneResultRecord.PipesInZone = ReadZoneElementCollection(
				binaryReadStream,version,pressureZoneResultRecord.NumberOfPipesInZone);
			pressureZoneResultRecord.NumberOfNodesInZone = binaryReadStream.ReadInt();
			pressureZoneResultRecord.NodesInZone = ReadZoneElementCollection(binaryReadStream,version,pressureZoneResultRecord.NumberOfNodesInZone);
			pressureZoneResultRecord.NumberOfClosableNodesInZone = binaryReadStream.ReadInt();
			pressureZoneResultRecord.ClosableNodesInZone =	ReadZoneElementCollection(
				binaryReadStream,version,pressureZoneResultRecord.NumberOfClosableNodesInZone);
			pressureZoneResultRecord.NumberOfPipesWithCheckValvesInZone = binaryReadStream.ReadInt();
			pressureZoneResultRecord.PipesWithCheckValvesInZone =	ReadZoneElementCollection(
				binaryReadStream,version,pressureZoneResultRecord.NumberOfPipesWithCheckValvesInZone);
			pressureZoneResultRecord.NumberOfNonBoundaryPartialPipesInZone = binaryReadStream.ReadInt();
			pressureZoneResultRecord.NonBoundaryPartialPipeRecords = ReadZonePartialPipeCollection(binaryReadStream,
				version,pressureZoneResultRecord.NumberOfNonBoundaryPartialPipesInZone);
			pressureZoneResultRecord.NumberOfBoundaryPartialPipesInZone = binaryReadStream.ReadInt();
			pressureZoneResultRecord.BoundaryPartialPipeRecords = ReadZonePartialPipeCollection(binaryReadStream,
				version,pressureZoneResultRecord.NumberOfBoundaryPartialPipesInZone);
			return pressureZoneResultRecord;
		}

		protected HmIDCollection ReadZoneElementCollection(IStorageBinaryReadStream binaryReadStream, int version, int countOfElements)
		{
			// A zero or negative count reads nothing and yields an empty, non-null collection.
			if (countOfElements > 0)
			{
				HmIDCollection elementHmIDCollection = new HmIDCollection(countOfElements);
				for (int i = 0; i < countOfElements; i++)
				{
					elementHmIDCollection.Add(binaryReadStream.ReadInt());
				}
				return elementHmIDCollection;
			}
			return new HmIDCollection();
		}

		protected void WriteZoneElementCollection(IStorageBinaryWriteStream binaryWriteStream, HmIDCollection elementHmIDCollection)		{
			// A null or empty collection writes nothing, which only round-trips if the matching
			// count written before it is 0.
			if (elementHmIDCollection != null && elementHmIDCollection.Count > 0)
			{
				for (int i = 0; i < elementHmIDCollection.Count; i++)
				    binaryWriteStream.Write(elementHmIDCollection[i]);
			}
		}
		#endregion

		#region Zone record array and partial pipe member functions
		private void WriteZoneRecords(IStorageBinaryWriteStream binaryWriteStream)
		{
			PressureZoneResultRecord[] pressureZoneResultRecords = m_pressureZoneSystemRecord.
				PressureZoneResultRecords;
			// Throws if PressureZoneResultRecords is null. This length, not NumberOfZones, is what
			// ReadZoneRecords uses to size the array.
			int countOfPressureZoneResultRecords = pressureZoneResultRecords.Length;
			binaryWriteStream.Write(countOfPressureZoneResultRecords);
			for (int i = 0; i < countOfPressureZoneResultRecords; i++)
			{
				WriteZoneRecord(binaryWriteStream, pressureZoneResultRecords[i]);
			}
		}

		private void ReadZoneRecords(IStorageBinaryReadStream binaryReadStream, int version)
		{
            // A negative count makes the array allocation throw OverflowException.
            int countOfPressureZoneResultRecords = binaryReadStream.ReadInt();
			m_pressureZoneSystemRecord.PressureZoneResultRecords =
				new PressureZoneResultRecord[countOfPressureZoneResultRecords];
			for (int i = 0; i < countOfPressureZoneResultRecords; i++)
			{
				m_pressureZoneSystemRecord.PressureZoneResultRecords[i] =
					ReadZoneRecord(binaryReadStream,version);
			}
		}

		private PressureZonePartialPipeRecord[] ReadZonePartialPipeCollection(
		    IStorageBinaryReadStream binaryReadStream,int version,int numberOfPartialPipes)		{
			// Zero yields null rather than an empty array, unlike ReadZoneElementCollection;
			// PressureZoneResultReader passes that null on to its callers.
			if (numberOfPartialPipes == 0) return null;
			// create a new partialPipe record for each one.
			PressureZonePartialPipeRecord[] partialPipeRecords = 
				new PressureZonePartialPipeRecord[numberOfPartialPipes];
			for (int i = 0; i < numberOfPartialPipes; i++)
			{
				partialPipeRecords[i] = ReadPartialPipeRecord(binaryReadStream,version);
			}
			return partialPipeRecords;
		}

		private void WriteZonePartialPipeCollection(
			IStorageBinaryWriteStream binaryWriteStream , PressureZonePartialPipeRecord[] pressureZonePartialPipeRecords)
		{
			// A null or empty array writes nothing; the count written before it must then be 0 for
			// the read to stay aligned.
			int count = 0;
			if (pressureZonePartialPipeRecords != null )
			{
				count = pressureZonePartialPipeRecords.Length;
			}
			else
			{
				return;
			}
			if (count == 0) return;
            foreach (PressureZonePartialPipeRecord pressureZonePartialPipeRecord in pressureZonePartialPipeRecords)
            {
			    WritePartialPipeRecord(binaryWriteStream,pressureZonePartialPipeRecord);
			}
		}

		private void WritePartialPipeRecord(IStorageBinaryWriteStream binaryWriteStream,
			PressureZonePartialPipeRecord partialPipeRecord)
		{
			// The order here is three ints, then two bools, then a double; ReadPartialPipeRecord
			// reads them back in the same order.
			binaryWriteStream.Write(partialPipeRecord.PipeID);
			binaryWriteStream.Write(partialPipeRecord.StartNodeOrValveID);
			binaryWriteStream.Write(partialPipeRecord.StopNodeOrValveID);
			// IsPartial is written before HasCheckValve, so swapping these two lines would
			// silently swap the flags on read.
			binaryWriteStream.Write(partialPipeRecord.IsPartial);
			binaryWriteStream.Write(partialPipeRecord.HasCheckValve);
			binaryWriteStream.Write(partialPipeRecord.ContributingPipeLength);
		}

		private PressureZonePartialPipeRecord ReadPartialPipeRecord(IStorageBinaryReadStream binaryReadStream, int version)
		{
			PressureZonePartialPipeRecord partialPipeRecord = new PressureZonePartialPipeRecord();
			partialPipeRecord.PipeID = binaryReadStream.ReadInt();
			partialPipeRecord.StartNodeOrValveID = binaryReadStream.ReadInt();
			partialPipeRecord.StopNodeOrValveID = binaryReadStream.ReadInt();
			// Read back in the same order Write used: IsPartial first, then HasCheckValve, then
			// the length.
			partialPipeRecord.IsPartial = binaryReadStream.ReadBoolean();
			partialPipeRecord.HasCheckValve = binaryReadStream.ReadBoolean();
			partialPipeRecord.ContributingPipeLength = binaryReadStream.ReadDouble();
			return partialPipeRecord;
		}

		#endregion
    }
}
