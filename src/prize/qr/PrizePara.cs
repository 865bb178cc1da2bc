namespace prize.qr
{
    /// <summary>
    /// 联通QRCreater组件需要的参数
    /// </summary>
    public class PrizePara
    {
        public string userid;
    }
}
