/*
 * Pairs one PDF's name with its page count.
 */
namespace JoinCount
{
	internal class PDF
	{
		public string Name;
		public int PageCount;
	}
}
