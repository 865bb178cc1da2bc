/**
 * 用户任务表
 */
public class UserTask
{

	//ID
    public string id;

	//任务ID
    public string taskid;

	//用户ID
    public string userid;

	//是否已领取
    public int isReceive;

	//领取进度
    public int progress;

	//消息来源
    public string channel;

	//订单状态
    public string orderStatrus;
}
