// Stand-in for xLua's bundled Lua module xlua.util (shipped with xLua as a Lua file): xLua is not
// available here, so LuaEnv serves this text when a script requires 'xlua.util' and no loader has
// a file of that name. Written from the module's documented functions.
namespace XLua
{
    internal static class XLuaUtilSource
    {
        internal const string Text = @"
local unpack = table.unpack or unpack

-- Turns f(..., callback) into a function that, run inside a coroutine, waits for the callback
-- and returns the values the callback was given.
local function async_to_sync(async_func, callback_pos)
    return function(...)
        local co = coroutine.running() or error('this function must be run in coroutine')
        local rets
        local waiting = false
        local function cb_func(...)
            if waiting then
                assert(coroutine.resume(co, ...))
            else
                rets = {...}
            end
        end
        local params = {...}
        table.insert(params, callback_pos or (#params + 1), cb_func)
        async_func(unpack(params))
        if rets == nil then
            waiting = true
            rets = {coroutine.yield()}
        end
        return unpack(rets)
    end
end

-- Gives a function that runs func in a new coroutine with the arguments it is called with.
local function coroutine_call(func)
    return function(...)
        local co = coroutine.create(func)
        assert(coroutine.resume(co, ...))
    end
end

return {
    async_to_sync = async_to_sync,
    coroutine_call = coroutine_call,
}
";
    }
}
