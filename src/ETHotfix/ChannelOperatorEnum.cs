namespace ETHotfix
{
    /// <summary>
    /// 渠道运营商（AppConfig.carrier）：ct 电信
    /// </summary>
    public enum ChannelOperatorEnum
    {
        ct,
    }
}
