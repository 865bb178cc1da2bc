-- 测试用脚本：每个物体一份计数，step 来自物体的 dictionary
function awake()
    total = step
    gameObject.name = "counter" .. step
end

-- start 在第一帧运行：协程等 0.05 秒后记下当时的 total
function start()
    util.coroutine_call(function()
        yield_return(CS.UnityEngine.WaitForSeconds(0.05))
        waited = total
    end)()
end

function bump()
    total = total + step
    return total
end
