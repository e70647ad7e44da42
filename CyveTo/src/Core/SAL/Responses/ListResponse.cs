/*
 * Holds one page of deserialized results with the Total, Page and PageSize values from the reply.
 */
namespace CyveTo.Core.SAL.Responses
{
	public class ListResponse<T> where T : class
	{
		public T[] List { get; set; }
		public int Total { get; set; }
		public int Page { get; set; }
		public int PageSize { get; set; }
	}
}
