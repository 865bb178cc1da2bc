/*
 * Reply holding a code and text plus medal, achieve and gift string lists.
 */
using System.Collections.Generic;

public class AchievementResponse
{
    public int code; 
    public string text;
    public List<string> medal;
    public List<string> achieve;
    public List<string> gift;
}
