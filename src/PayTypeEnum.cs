/// <summary>
/// Two payment modes; OTT_PAY is 0, the default value.
/// </summary>
public enum PayTypeEnum
{
    OTT_PAY,
    MONTH_PAY
}
