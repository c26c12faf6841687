/*
 * Counts pending tasks per HandleType so a callback runs once all of them have finished.
 * addHandleCount raises the needed count for a key. overHanldleOne counts one finished task and,
 * when finished reaches needed, runs the callback and zeroes both counts. reset zeroes only the
 * needed count. getHasNeedCount reports whether a key has any tasks pending. The dictionary is
 * static, so counts are shared by all callers.
 */
using System;
using System.Collections.Generic;
internal class HandleCountInstance
{
    public int handleCount;

    public int needCount;

    public HandleCountInstance()
    {
        handleCount = 0;
        needCount = 0;
    }
}
public class HandleCount
{
    private static Dictionary<HandleType, HandleCountInstance> dicHandle = new Dictionary<HandleType, HandleCountInstance>();
    public static void addHandleCount(HandleType key)
    {

        if (!dicHandle.ContainsKey(key))
        {
            dicHandle.Add(key, new HandleCountInstance());
        }
        dicHandle[key].needCount++;
    }
    public static void overHanldleOne(HandleType key, Action cb)
    {
        // The key must have been added by addHandleCount or reset first, or the indexer throws
        // KeyNotFoundException.
        dicHandle[key].handleCount++;
        // After two addHandleCount calls, the first overHanldleOne gives 1 < 2 and does nothing,
        // and the second gives 2 >= 2 and fires. With needCount at 0, the first call already
        // fires.
        if (dicHandle[key].handleCount >= dicHandle[key].needCount)
        {
            cb();
            dicHandle[key].handleCount = 0;
            dicHandle[key].needCount = 0;
        }
    }
    public static void reset(HandleType key)
    {
        if (!dicHandle.ContainsKey(key))
        {
            dicHandle.Add(key, new HandleCountInstance());
        }
        // handleCount is left as is, so finished tasks counted before a reset still count toward
        // the next batch.
        dicHandle[key].needCount = 0;
    }
    public static bool getHasNeedCount(HandleType key)
    {
        if (!dicHandle.ContainsKey(key))
        {
            return false;
        }
        return dicHandle[key].needCount > 0;
    }
}
