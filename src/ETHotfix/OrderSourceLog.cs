using UnityEngine;

namespace ETHotfix
{
	//订单来源,默认来源
	public class OrderSourceLog : Singleton<OrderSourceLog>
	{
		/// <summary>
		/// Empty means unset. The first read stores LogPnlName.order_source_order here, so only
		/// ResetOrderSoureCode or a setter changes it afterwards.
		/// </summary>
		private string sourceCode = string.Empty;

		/// <summary>
		/// 单元专辑
		/// </summary>
		/// <param name="unit">Unit.</param>
		public void SetUnitCode(int unit)
		{
			sourceCode = string.Format("20191203_orderSource_unit{0}_album", unit);
		}

		/// <summary>
		/// 游戏订单
		/// </summary>
		/// <param name="unit">Unit.</param>
		/// <param name="level">Level.</param>
		public void SetGameCode(int unit, int level)
		{
			// Unit 2, level 5 gives a code ending in "_2_5_game".
			sourceCode = string.Format("20191203_orderSource_{0}_{1}_game", unit, level);
		}

		/// <summary>
		/// 设置地图托底界面
		/// </summary>
		/// <param name="sourceCode">Source code.</param>
		public void SetOrderSoureCode(string sourceCode)
		{
			this.sourceCode = sourceCode;
		}

		/// <summary>
		/// 获取订单来源
		/// </summary>
		/// <returns></returns>
		public string GetOrderSourceCode()
		{
			if (string.IsNullOrEmpty(sourceCode))
			{
				sourceCode = LogPnlName.order_source_order;
			}
			return sourceCode;
		}

		public void ResetOrderSoureCode()
		{
			sourceCode = string.Empty;
		}

		/// <summary>
		/// 获取订单来源类型 例如来自游戏
		/// </summary>
		/// <returns>The order source type.</returns>
		public string GetOrderSourceType()
		{
			// The type is the last '_'-separated part: game codes give "game" and unit codes give
			// "album". A code with no '_' stays "column".
			string ordertype = "column";
			string orderCode = GetOrderSourceCode();
			string[] strs = orderCode.Split(new string[] { "_" }, System.StringSplitOptions.RemoveEmptyEntries);
			if (strs != null && strs.Length > 1)
			{
				ordertype = strs[strs.Length - 1];
			}
			return ordertype;
		} 


	} 

}
