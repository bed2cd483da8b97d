/*
 * Holds a named set of PDF entries alongside a separate page total.
 */
using System.Collections.Generic;

namespace JoinCount
{
	internal class Group
	{
		public string Name;
		public int TotalPagesCount;
		public List<PDF> PDFs = new List<PDF>();
	}
}
