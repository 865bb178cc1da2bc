/*
 * Checks date windows against the local clock, parsing the input strings with Convert.ToDateTime.
 */
using System;
using UnityEngine;

namespace ETHotfix
{
	public class MyDateTool
	{
		public MyDateTool()
		{
		}

		public static bool Between(string startDateStr, string endDateStr)
		{
			bool between = false;
			DateTime startDate = Convert.ToDateTime(startDateStr);
			DateTime endDate = Convert.ToDateTime(endDateStr);
			// DateTime.Today has no time part, so with date-only inputs both the start day and the
			// end day count as inside; an unparseable string throws here.
			DateTime nowDate = DateTime.Today;
			if (DateTime.Compare(nowDate, startDate) >= 0 &&
				DateTime.Compare(nowDate, endDate) <= 0)
			{
				between = true;
			}
			return between;
		}
		/// <summary>
		/// 当前时间是否在上线日期前一天15:00:00与下线日期后一天12:00:00之间
		/// </summary>
		/// <param name="online">Online.</param>
		/// <param name="offline">Offline.</param>
		public static bool BetweenDateTime(string online, string offline)
		{
			try
			{
				bool between = false;

				DateTime onlineTime = Convert.ToDateTime(online);
				onlineTime = onlineTime.AddDays(-1);
				// The window opens at 15:00 on the day before online and closes at 12:00 on the
				// day after offline. Any parse error makes the method return false.
				onlineTime = new DateTime(onlineTime.Year, onlineTime.Month, onlineTime.Day, 15, 0, 0);

				DateTime offlineTime = Convert.ToDateTime(offline);
				offlineTime = offlineTime.AddDays(1);
				offlineTime = new DateTime(offlineTime.Year, offlineTime.Month, offlineTime.Day, 12, 0, 0);

				DateTime nowTime = DateTime.Now;

				if (DateTime.Compare(nowTime, onlineTime) >= 0 && DateTime.Compare(nowTime, offlineTime) <= 0)
				{
					between = true;
				}
				return between;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
