-- 测试用脚本：LuaBehavior 载入后由测试调用 add
function add(a, b)
    return a + b
end
