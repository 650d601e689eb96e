/*
 * Pairs a workstation name with a lock release time, which starts at DateTime.MinValue.
 */
using System;
using GalneTix.Entities;
using System.Xml.Serialization;

namespace GalneTix.Entities
{
    public class WorkStationLock
    {
        public string   sWorkstationName = string.Empty;
        public DateTime dLockRelease = DateTime.MinValue;
    }
}
