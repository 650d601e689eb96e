/*
 * Contract whose implementers return a History from an object and a DateTime.
 */
using System;

namespace GalneTix.Entities
{
    public interface IHistory
    {
        History HandleHistory(object oCompare, DateTime dtTime);
    }
}
