/*
 * Answers pressure-zone queries from a binary results file. Open creates the storage file, opens
 * it for reading, wraps it in a StorageManagerBase and registers a
 * PressureZoneSystemRecordReaderWriter with it. Every getter goes through GetZoneRecord or
 * GetSystemRecord, and the first such call pulls the stored system record through that
 * reader/writer. Open must come before any getter or Close, because until then the storage manager
 * and reader/writer fields are null. The overloads that take several zone IDs return a Hashtable
 * with a single key, 0, holding either the summed count or the concatenated ID list.
 */
using System;
using Syrofen.Support.Storage;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.PressureZone.ResultsReader
{
    ///	Summary Description for PressureZoneResultReader.
    public class PressureZoneResultReader
    {
        /// <summary>
        /// Set by the string constructor or by Open, but only Open uses it to build the file.
        /// </summary>
        private string m_filename;
        private IStorageManager m_storageManager;
        private IStorageFile m_pressureZoneResultFile;
        private PressureZoneSystemRecordReaderWriter m_systemRecordReaderWriter;
        /// <summary>
        /// Cache used only by GetSystemRecord; GetZoneRecord relies on the reader/writer's own
        /// cached copy instead.
        /// </summary>
        private PressureZoneSystemRecord m_pressureZoneSystemRecord;

        public PressureZoneResultReader()
        {
        }

        /// <summary>
        /// Only stores the name and opens nothing; Open still has to be called, and its argument
        /// replaces this name.
        /// </summary>
        public PressureZoneResultReader(string filename)
        {
            m_filename = filename;
        }

        public void Open(string filename)
        {
            m_filename = filename;
            // Cleared so that reopening does not keep serving the system record of the previous
            // file.
            m_pressureZoneSystemRecord = null;
            m_pressureZoneResultFile = new PressureZoneBinaryStorageResultFile(m_filename);
            // The file is opened before the storage manager wraps it, so the manager starts with a
            // readable file.
            m_pressureZoneResultFile.OpenRead();
            m_storageManager = new StorageManagerBase(m_pressureZoneResultFile);
            m_systemRecordReaderWriter = new PressureZoneSystemRecordReaderWriter(m_storageManager);
            // After registration nothing has been read yet; the data is loaded on the first getter
            // call.
            m_storageManager.Register(m_systemRecordReaderWriter);
        }

        public void Close()
        {
            // Goes through the storage manager created in Open; calling it before Open throws a
            // NullReferenceException.
            m_storageManager.Close();
        }

        /// <summary>
        /// Returns the stored NumberOfZones header value widened to double. This value is stored
        /// separately from the zone array length, so it is not computed from the array.
        /// </summary>
        public Double GetNumberOfZones()
        {
            return GetSystemRecord().NumberOfZones;
        }

        /// <summary>
        /// zoneId is a zero-based index into the stored zone-record array; an out-of-range ID
        /// throws IndexOutOfRangeException.
        /// </summary>
        public HmIDCollection GetClosableNodesInZone(int zoneId)
        {
            return GetZoneRecord(zoneId).ClosableNodesInZone;
        }


        /// <summary>
        /// First sums the closable-node counts of all zones to size the result, then appends each
        /// zone's list in the order of zoneIds. For zones [2, 5] holding 3 and 4 closable nodes,
        /// the capacity is 7 and key 0 maps to those 7 IDs. Duplicates are kept, so a zone listed
        /// twice contributes its nodes twice.
        /// </summary>
        public IDictionary GetClosableNodesInZone(HmIDCollection zoneIds)
        {
            IDictionary dictionary = new Hashtable(1);

            IDictionaryEnumerator enumerator = GetNumberOfClosableNodesInZone(zoneIds).GetEnumerator();
            // This MoveNext always lands on an entry, because the count overload always returns
            // exactly one entry.
            enumerator.MoveNext();
            // The value is the boxed int sum, used only as the initial capacity.
            HmIDCollection collection = new HmIDCollection((int)enumerator.Value);
            for (int i = 0; i < zoneIds.Count; i++)
            {
                collection.AddRange(GetClosableNodesInZone(zoneIds[i]));
            }
            // Key 0 matches the single key used by the count overloads.
            dictionary.Add(0, collection);
            return dictionary;
        }

        public int GetColorIDOfZone(int zoneId)
        {
            return GetZoneRecord(zoneId).ColorIDOfZone;
        }


        public Double GetFluidVolumeOfZone(int zoneId)
        {
            return GetZoneRecord(zoneId).FluidVolumeOfZone;
        }


        public HmIDCollection GetIsolationValvesInZone(int zoneId)
        {
            return GetZoneRecord(zoneId).IsolationValvesInZone;
        }


        /// <summary>
        /// Same steps as the closable-node overload, using the isolation-valve counts and lists.
        /// </summary>
        public IDictionary GetIsolationValvesInZone(HmIDCollection zoneIds)
        {
            IDictionary dictionary = new Hashtable(1);
            IDictionaryEnumerator enumerator = GetNumberOfIsolationValvesInZone(zoneIds).GetEnumerator();
            enumerator.MoveNext();
            HmIDCollection collection = new HmIDCollection((int)enumerator.Value);
            for (int i = 0; i < zoneIds.Count; i++)
            {
                collection.AddRange(GetIsolationValvesInZone(zoneIds[i]));
            }
            dictionary.Add(0, collection);
            return dictionary;
        }


        public Double GetLengthOfZone(int zoneId)
        {
            return GetZoneRecord(zoneId).LengthOfZone;
        }

        public HmIDCollection GetNodesInZone(int zoneId)
        {
            return GetZoneRecord(zoneId).NodesInZone;
        }


        /// <summary>
        /// Same steps as the closable-node overload, using the node counts and lists. An empty
        /// zoneIds gives key 0 mapped to an empty collection.
        /// </summary>
        public IDictionary GetNodesInZone(HmIDCollection zoneIds)
        {
            IDictionary dictionary = new Hashtable(1);
            IDictionaryEnumerator enumerator = GetNumberOfNodesInZone(zoneIds).GetEnumerator();
            enumerator.MoveNext();
            HmIDCollection collection = new HmIDCollection((int)enumerator.Value);
            for (int i = 0; i < zoneIds.Count; i++)
            {
                collection.AddRange(GetNodesInZone(zoneIds[i]));
            }
            dictionary.Add(0, collection);
            return dictionary;
        }

        public int GetNumberOfClosableNodesInZone(int zoneId)
        {
            return GetZoneRecord(zoneId).NumberOfClosableNodesInZone;
        }


        /// <summary>
        /// Adds the per-zone counts. For zones with 3, 0 and 5 closable nodes, the result is {0:
        /// 5+3 = 8}. An empty zoneIds gives {0: 0}.
        /// </summary>
        public IDictionary GetNumberOfClosableNodesInZone(HmIDCollection zoneIds)
        {
            int count = 0;
            IDictionary dictionary = new Hashtable(1);
            for (int i = 0; i < zoneIds.Count; i++)
            {
                count += GetNumberOfClosableNodesInZone(zoneIds[i]);
            }
            dictionary.Add(0, count);
            return dictionary;
        }


        public int GetNumberOfIsolationValvesInZone(int zoneId)
        {
            return GetZoneRecord(zoneId).NumberOfIsolationValvesInZone;
        }


        public IDictionary GetNumberOfIsolationValvesInZone(HmIDCollection zoneIds)
        {
            int count = 0;
            IDictionary dictionary = new Hashtable(1);
            for (int i = 0; i < zoneIds.Count; i++)
            {
                count += GetNumberOfIsolationValvesInZone(zoneIds[i]);
            }
            dictionary.Add(0, count);
            return dictionary;
        }

        public int GetNumberOfNodesInZone(int zoneId)
        {
            return GetZoneRecord(zoneId).NumberOfNodesInZone;
        }


        public IDictionary GetNumberOfNodesInZone(HmIDCollection zoneIds)
        {
            int count = 0;
            IDictionary dictionary = new Hashtable(1);
            for (int i = 0; i < zoneIds.Count; i++)
            {
                count += GetNumberOfNodesInZone(zoneIds[i]);
            }
            dictionary.Add(0, count);
            return dictionary;
        }


        /// <summary>
        /// Returns the count of non-boundary partial-pipe records, which is separate from the
        /// zone's PipesInZone count.
        /// </summary>
        public int GetNumberOfNonBoundaryPipesInZone(int zoneId)
        {
            return GetZoneRecord(zoneId).NumberOfNonBoundaryPartialPipesInZone;
        }

        /// <summary>
        /// Sums the non-boundary partial-pipe counts under key 0, as the other count overloads do.
        /// </summary>
        public IDictionary GetNumberOfNonBoundaryPipesInZone(HmIDCollection zoneIds)
        {
            int count = 0;
            IDictionary dictionary = new Hashtable(1);
            for (int i = 0; i < zoneIds.Count; i++)
            {
                count += GetNumberOfNonBoundaryPipesInZone(zoneIds[i]);
            }
            dictionary.Add(0, count);
            return dictionary;
        }

        public int GetNumberOfBoundaryPipesInZone(int zoneId)
        {
            return GetZoneRecord(zoneId).NumberOfBoundaryPartialPipesInZone;
        }

        /// <summary>
        /// Sums the boundary partial-pipe counts under key 0, as the other count overloads do.
        /// </summary>
        public IDictionary GetNumberOfBoundaryPipesInZone(HmIDCollection zoneIds)
        {
            int count = 0;
            IDictionary dictionary = new Hashtable(1);
            for (int i = 0; i < zoneIds.Count; i++)
            {
                count += GetNumberOfBoundaryPipesInZone(zoneIds[i]);
            }
            dictionary.Add(0, count);
            return dictionary;
        }

        public int GetNumberOfPipesWithCheckValvesInZone(int zoneId)
        {
            return GetZoneRecord(zoneId).NumberOfPipesWithCheckValvesInZone;
        }

        /// <summary>
        /// Returns null, not an empty array, when the zone has no such pipes, because the
        /// reader/writer stores null for a zero count.
        /// </summary>
        public PressureZonePartialPipeRecord[] GetNonBoundaryPipeRecordsForZone(int zoneId)
        {
            return GetZoneRecord(zoneId).NonBoundaryPartialPipeRecords;
        }

        /// <summary>
        /// Returns null when the stored count is zero, just as the non-boundary overload does.
        /// </summary>
        public PressureZonePartialPipeRecord[] GetBoundaryPipeRecordsForZone(int zoneId)
        {
            return GetZoneRecord(zoneId).BoundaryPartialPipeRecords;
        }

        /// <summary>
        /// After a read this is never null: a zero count produces an empty collection.
        /// </summary>
        public HmIDCollection GetPipesWithCheckValvesInZone(int zoneId)
        {
            return GetZoneRecord(zoneId).PipesWithCheckValvesInZone;
        }

        #region Private Member Functions
        /// <summary>
        /// The system record is cached after the first read, and the reader/writer caches it as
        /// well, so the file is read at most once per Open.
        /// </summary>
        private PressureZoneSystemRecord GetSystemRecord()
        {
            if (m_pressureZoneSystemRecord == null)
            {
                m_pressureZoneSystemRecord = m_systemRecordReaderWriter.ReadSystemRecord();
            }
            return m_pressureZoneSystemRecord;
        }

        /// <summary>
        /// Delegates to the reader/writer, whose ReadSystemRecord loads the file only while its own
        /// cache is empty.
        /// </summary>
        private PressureZoneResultRecord GetZoneRecord(int zoneId)
        {
            return m_systemRecordReaderWriter.GetResultRecord(zoneId);
        }
        #endregion
    }
}
