using System.Collections.Generic;

namespace Syrofen.Support.Support
{
	/// <summary>
	/// An ordered list of element IDs; duplicates are kept.
	/// </summary>
	public class HmIDCollection : List<int>
	{
		public HmIDCollection()
		{
		}

		public HmIDCollection(int capacity) : base(capacity)
		{
		}
	}
}
