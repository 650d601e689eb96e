using System;
using System.Collections.Generic;

namespace GalneTix.Entities
{
    /// <summary>
    /// Plain list of person IDs with no extra behaviour.
    /// </summary>
    public class PersonKeyList : List<Guid>
    {

    }
}
