using UnityEngine;

namespace ETHotfix
{
	//订单来源,默认来源
	public class OrderEntry : Singleton<OrderEntry>
	{
		/// <summary>
		/// Stays empty until a setter runs. GetOrderEntry then logs an error but still returns the
		/// empty string.
		/// </summary>
		private string orderEntry = string.Empty;

		public OrderEntry()
		{
			
		}

		/// <summary>
		/// 设置订单来源 跳转购买界面时需手动设置
		/// </summary>
		/// <param name="entryName">Entry name.</param>
		public void SetOrderEntry(string entryName)
		{
			orderEntry = entryName;
		}

		/// <summary>
		/// 设置订单来源单元 跳转购买界面时需手动设置
		/// </summary>
		/// <param name="unit">Unit.</param>
		public void SetOrderEntry(int unit)
		{
			// Unit 3 gives "NL_unit3_album".
			orderEntry = string.Format("NL_unit{0}_album", unit);
		}

		/// <summary>
		/// 设置订单来源Stage 跳转购买界面时需手动设置
		/// </summary>
		/// <param name="stageEnum">Stage enum.</param>
		public void SetOrderEntry(StageTypeEnum stageEnum)
		{
			switch (stageEnum)
			{
				case StageTypeEnum.Primary:
					orderEntry = "NL_knowledge_column";
					break;
				case StageTypeEnum.Medium:
					orderEntry = "NL_animalcity_column";
					break;
				case StageTypeEnum.Advance:
					orderEntry = "NL_space_column";
					break;
				// Any unlisted stage uses the Primary source.
				default:
					orderEntry = "NL_knowledge_column";
					break;
			}
		}

		/// <summary>
		/// 获取订单来源，如为空，报错
		/// </summary>
		/// <returns></returns>
		public string GetOrderEntry()
		{
			if (string.IsNullOrEmpty(orderEntry))
			{
				Debug.LogError("orderEntry为空");
			}
			return orderEntry;
		}

	}
}
