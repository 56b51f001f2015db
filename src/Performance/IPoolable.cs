/*
 * Declares an int Index and a bool Used that implementers expose read-write.
 */
using System;

namespace RiverGame.Performance
{
    public interface IPoolable
    {
        int Index
        {
            get;
            set;
        }
        bool Used
        {
            get;
            set;
        }
    }
}
