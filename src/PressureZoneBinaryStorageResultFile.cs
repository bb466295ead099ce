/*
 * Ties a result file name to the fixed "PressureZoneResults" label of the base binary storage
 * file.
 */
using Syrofen.Support.Storage;

namespace Syrofen.Calculations.PressureZone.ResultsReader
{
	public class PressureZoneBinaryStorageResultFile : BinaryStorageFileBase
	{
		public PressureZoneBinaryStorageResultFile(string filename) : base("PressureZoneResults", filename)
		{
		}
	}
}
