/*
 * A plain typed list of WorkstationLicense records with no added behaviour.
 */
using System.Collections.Generic;

namespace GalneTix.Entities
{
    public class WorkstationLicenseList : List<WorkstationLicense>
    {

    }
}
