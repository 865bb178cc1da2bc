/*
 * Page column reply as groups of materials, each with text and a JSON imageUrl.
 */
using System.Collections.Generic;
using LitJson;

public class PageDetailsRequest
{
    public string appCode;
    public string code;
    public bool showExtra;
}

public class PageDetailsResponse : UF_BaseResponse
{
    public PageDetailResponseData data;
}

public class PageDetailResponseData
{
    public List<PageDetailResponseGroup> groups;
}

public class PageDetailResponseGroup
{
    public List<PageDetailResponseMaterial> materials;
}

public class PageDetailResponseMaterial
{
    public string text;
    public string imageUrl;

    /// <summary>
    /// Parses imageUrl on every read and returns its img0 entry as text, without the prefix that
    /// DSMgr adds.
    /// </summary>
    public string Image0Url
    {
        get
        {
            JsonData json = JsonMapper.ToObject(imageUrl);
            return json["img0"].ToString();
        }
    }
}
