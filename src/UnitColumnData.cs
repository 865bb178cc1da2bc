/*
 * Request and response shapes for a column lookup. The request passes appCode, a column code and
 * showExtra. The response nests the column, then its groups, then their materials, and each level
 * carries id, code, name and image fields.
 */
using System.Collections.Generic;

public class UnitColumnRequest
{
    /// <summary>
    /// 应用code
    /// </summary>
    public string appCode;
    /// <summary>
    /// 栏目编码
    /// </summary>
    public string code;
    /// <summary>
    /// 是否显示额外字段
    /// 额外字段解释：价格类型，计价类型，价格，商品id，前后是否有吉祥物出现等
    /// </summary>
    public bool showExtra;
}

public class UnitColumnResponse
{
    public int code;
    public string text;
    public UnitColumnData data;
}

public class UnitColumnData
{
    public string id;
    public string code;
    public string name;
    public string type;
    /// <summary>
    /// 栏目动态传参数使用地址
    /// </summary>
    public string path;
    public string imageUrl;
    public string description;
    /// <summary>
    /// onlineDate and offlineDate stay strings; nothing here parses them as dates.
    /// </summary>
    public string onlineDate;
    public string offlineDate;
    public List<UnitColumnGroup> groups;
}

public class UnitColumnGroup
{
    public string id;
    public string code;
    public string name;
    public string imageUrl;
    /// <summary>
    /// sequence is kept as received; nothing here sorts groups or materials by it.
    /// </summary>
    public int sequence;
    public List<UnitColumnMaterials> materials;
}

public class UnitColumnMaterials
{
    public string id;
    public string code;
    public string name;
    public string type;
    public string objectCode;
    public string imageUrl;
    public string description;
    public int sequence;
    public string text;
    /// <summary>
    /// extra stays an unparsed string here.
    /// </summary>
    public string extra;
}
