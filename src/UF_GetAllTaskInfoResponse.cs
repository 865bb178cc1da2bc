/*
 * Three request and reply pairs for task lists. The first filters by type and returns UF_UserTask
 * items. _New adds order type, task type, role and paging and returns raw JsonData. _Late sends
 * only the app code.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Object = System.Object;

public class UF_GetAllTaskInfoRequest
{
    public string appCode;
    public string userId;
    public string type;
}

public class UF_GetAllTaskInfoRequest_New
{
    public string appCode;
    public string userId;
    public string orderType;
    public string taskType;
    public string role;
    public int pageNumber;
    public int pageSize;
}

public class UF_GetAllTaskInfoRequest_Late
{
    public string appCode;
}

public class UF_GetAllTaskInfoResponse : UF_BaseResponse
{
    public List<UF_UserTask> data;
}

public class UF_GetAllTaskInfoResponse_New : UF_BaseResponse
{
    public JsonData data;
}

public class UF_GetAllTaskInfoResponse_Late : UF_BaseResponse
{
    public List<UF_UserTask_Late> data;
}
