/*
 * Data holder for an Android download reply: code, url and progress.
 */
namespace ETHotfix
{
	public class AndroidDownLoadResponse
	{
		public int code;

		public string url;

		public int progress;
	}
}
