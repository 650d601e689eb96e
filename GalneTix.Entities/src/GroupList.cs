/*
 * A plain typed list of Group objects with no added behaviour.
 */
using System.Collections.Generic;

namespace GalneTix.Entities
{
    public class GroupList : List<Group>
    {
            
    }
}
