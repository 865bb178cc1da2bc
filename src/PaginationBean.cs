/*
 * One page of RankInfo rows with current page, page count, row count and page size.
 */
using System.Collections.Generic;

public class PaginationBean
{
	public int current;
	public int pageCount;
	public int rowCount;
	public int pageSize;
	public List<RankInfo> dataList;
}
