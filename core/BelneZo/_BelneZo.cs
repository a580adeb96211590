/*
 * Declares two storage contracts with the same shape: parameterless load() and save() that return
 * nothing.
 */
using System.DirectoryServices;

using SelvaTor;
using log4net;

namespace BelneZo
{
    public interface LyncCacheStore
    {
        void load();
        void save();
    }

    public interface Office365Store
    {
        void load();
        void save();
    }


}
