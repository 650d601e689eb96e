/*
 * Builds made-up US-style mailing addresses as Address objects. The constructor fills three word
 * lists: state codes, names used for both streets and cities, and street suffixes. Generate then
 * draws from those lists with a System.Random seeded by a per-instance call counter. The counter
 * starts at zero and rises by one per call, so every new generator yields the same sequence: the
 * third call on one instance gives the same address as the third call on any other. The lists are
 * public fields, so any change a caller makes to them after construction changes later draws.
 */
using System;
using System.Collections;

namespace GalneTix.Entities
{
    /// <summary>
    /// Summary description for AddressGenerator.
    /// </summary>
    public class AddressGenerator
    {
        /// <summary>
        /// Holds 59 state and territory codes, so a drawn state index runs from 0 to 58.
        /// </summary>
        public ArrayList oStates = new ArrayList();
        /// <summary>
        /// Holds 52 names that Generate uses twice, once for the street name in the address line
        /// and once for the city.
        /// </summary>
        public ArrayList oStreets = new ArrayList();
        /// <summary>
        /// Holds 202 street suffixes that Generate appends after the street name, as in "1234 EMMA
        /// LANE".
        /// </summary>
        public ArrayList oStreetEnd = new ArrayList();
        /// <summary>
        /// Serves as the seed for each Generate call and as its call count. Because it begins at 0,
        /// a fresh instance always starts from seed 0.
        /// </summary>
        private int iIteration = 0;
        /// <summary>
        /// Each list must hold at least one entry before Generate runs. With an empty list, Next(0,
        /// 0) returns 0 and indexing element 0 throws. The fill order does not matter, because each
        /// list is indexed separately.
        /// </summary>
        public AddressGenerator()
        {
            // Each fill method appends rather than replaces. Calling one a second time would
            // double every entry it adds and so double each entry's chance of being drawn.
            AddStates();
            AddStreets();
            AddStreetEnd();		
        }

        private void AddStates()
        {
            oStates.Add("AL");
            oStates.Add("AK");
            oStates.Add("AS");
            oStates.Add("AZ");
            oStates.Add("AR");
            oStates.Add("CA");
            oStates.Add("CO");
            oStates.Add("CT");
            oStates.Add("DE");
            oStates.Add("DC");
            oStates.Add("FM");
            oStates.Add("FL");
            oStates.Add("GA");
            oStates.Add("GU");
            oStates.Add("HI");
            oStates.Add("ID");
            oStates.Add("IL");
            oStates.Add("IN");
            oStates.Add("IA");
            oStates.Add("KS");
            oStates.Add("KY");
            oStates.Add("LA");
            oStates.Add("ME");
            oStates.Add("MH");
            oStates.Add("MD");
            oStates.Add("MA");
            oStates.Add("MI");
            oStates.Add("MN");
            oStates.Add("MS");
            oStates.Add("MO");
            oStates.Add("MT");
            oStates.Add("NE");
            oStates.Add("NV");
            oStates.Add("NH");
            oStates.Add("NJ");
            oStates.Add("NM");
            oStates.Add("NY");
            oStates.Add("NC");
            oStates.Add("ND");
            oStates.Add("MP");
            oStates.Add("OH");
            oStates.Add("OK");
            oStates.Add("OR");
            oStates.Add("PW");
            oStates.Add("PA");
            oStates.Add("PR");
            oStates.Add("RI");
            oStates.Add("SC");
            oStates.Add("SD");
            oStates.Add("TN");
            oStates.Add("TX");
            oStates.Add("UT");
            oStates.Add("VT");
            oStates.Add("VI");
            oStates.Add("VA");
            oStates.Add("WA");
            oStates.Add("WV");
            oStates.Add("WI");
            oStates.Add("WY");
        }

        /// <summary>
        /// Because it is protected, a subclass can call it again or add to oStreets. That grows
        /// Count and so changes which name each seed picks, for both streets and cities.
        /// </summary>
        protected void AddStreets()
        {	
            oStreets.Add("AIDAN");
            oStreets.Add("AIDEN");
            oStreets.Add("ADEN");
            oStreets.Add("AVA");
            oStreets.Add("CADEN");
            oStreets.Add("KADEN");
            oStreets.Add("ABIGAIL");
            oStreets.Add("BRADEN");
            oStreets.Add("BRAYDEN");
            oStreets.Add("BRAEDEN");
            oStreets.Add("CAILYN");
            oStreets.Add("KAELYN");
            oStreets.Add("JADEN");
            oStreets.Add("JAYDEN");
            oStreets.Add("MADISON");
            oStreets.Add("ETHAN");
            oStreets.Add("EMMA");
            oStreets.Add("CONNOR");
            oStreets.Add("CONNER");
            oStreets.Add("ISABELLA");
            oStreets.Add("ADDISON");
            oStreets.Add("BAILEY");
            oStreets.Add("RILEY");
            oStreets.Add("CHLOE");
            oStreets.Add("CALEB");
            oStreets.Add("OLIVIA");
            oStreets.Add("LOGAN");
            oStreets.Add("HANNAH");
            oStreets.Add("HAYDEN");
            oStreets.Add("ISABELLE");
            oStreets.Add("ISABEL");
            oStreets.Add("DYLAN");
            oStreets.Add("GRACE");
            oStreets.Add("NOAH");
            oStreets.Add("ELLA");
            oStreets.Add("AVERY");
            oStreets.Add("ABBY");
            oStreets.Add("ABBIE");
            oStreets.Add("JACOB");
            oStreets.Add("CADENCE");
            oStreets.Add("RYAN");
            oStreets.Add("ALEXIS");
            oStreets.Add("CAMERON");
            oStreets.Add("TAYLOR");
            oStreets.Add("ALEXANDER");
            oStreets.Add("PAIGE");
            oStreets.Add("AARON");
            oStreets.Add("HAILEY");
            oStreets.Add("HALEY");
            oStreets.Add("HAYLEY");
            oStreets.Add("TRISTAN");
            oStreets.Add("EMILY");
        }

        /// <summary>
        /// Every suffix is added exactly once, so each has an equal chance. Adding or removing one
        /// shifts the index mapping and changes the addresses produced for every seed.
        /// </summary>
        protected void AddStreetEnd()
        {
            oStreetEnd.Add("ALLEY");
            oStreetEnd.Add("ANNEX");
            oStreetEnd.Add("ARCADE");
            oStreetEnd.Add("AVENUE");
            oStreetEnd.Add("BAYOO");
            oStreetEnd.Add("BEACH");
            oStreetEnd.Add("BEND");
            oStreetEnd.Add("BLUFF");
            oStreetEnd.Add("BLUFFS");
            oStreetEnd.Add("BOTTOM");
            oStreetEnd.Add("BOULEVARD");
            oStreetEnd.Add("BRANCH");
            oStreetEnd.Add("BRIDGE");
            oStreetEnd.Add("BROOK");
            oStreetEnd.Add("BROOKS");
            oStreetEnd.Add("BURG");
            oStreetEnd.Add("BURGS");
            oStreetEnd.Add("BYPASS");
            oStreetEnd.Add("CAMP");
            oStreetEnd.Add("CANYON");
            oStreetEnd.Add("CAPE");
            oStreetEnd.Add("CAUSEWAY");
            oStreetEnd.Add("CENTER");
            oStreetEnd.Add("CENTERS");
            oStreetEnd.Add("CIRCLE");
            oStreetEnd.Add("CIRCLES");
            oStreetEnd.Add("CLIFF");
            oStreetEnd.Add("CLIFFS");
            oStreetEnd.Add("CLUB");
            oStreetEnd.Add("COMMON");
            oStreetEnd.Add("CORNER");
            oStreetEnd.Add("CORNERS");
            oStreetEnd.Add("COURSE");
            oStreetEnd.Add("COURT");
            oStreetEnd.Add("COURTS");
            oStreetEnd.Add("COVE");
            oStreetEnd.Add("COVES");
            oStreetEnd.Add("CREEK");
            oStreetEnd.Add("CRESCENT");
            oStreetEnd.Add("CREST");
            oStreetEnd.Add("CROSSING");
            oStreetEnd.Add("CROSSROAD");
            oStreetEnd.Add("CURVE");
            oStreetEnd.Add("DALE");
            oStreetEnd.Add("DAM");
            oStreetEnd.Add("DIVIDE");
            oStreetEnd.Add("DRIVE");
            oStreetEnd.Add("DRIVES");
            oStreetEnd.Add("ESTATE");
            oStreetEnd.Add("ESTATES");
            oStreetEnd.Add("EXPRESSWAY");
            oStreetEnd.Add("EXTENSION");
            oStreetEnd.Add("EXTENSIONS");
            oStreetEnd.Add("FALL");
            oStreetEnd.Add("FALLS");
            oStreetEnd.Add("FERRY");
            oStreetEnd.Add("FIELD");
            oStreetEnd.Add("FIELDS");
            oStreetEnd.Add("FLAT");
            oStreetEnd.Add("FLATS");
            oStreetEnd.Add("FORD");
            oStreetEnd.Add("FORDS");
            oStreetEnd.Add("FOREST");
            oStreetEnd.Add("FORGE");
            oStreetEnd.Add("FORGES");
            oStreetEnd.Add("FORK");
            oStreetEnd.Add("FORKS");
            oStreetEnd.Add("FORT");
            oStreetEnd.Add("FREEWAY");
            oStreetEnd.Add("GARDEN");
            oStreetEnd.Add("GARDENS");
            oStreetEnd.Add("GATEWAY");
            oStreetEnd.Add("GLEN");
            oStreetEnd.Add("GLENS");
            oStreetEnd.Add("GREEN");
            oStreetEnd.Add("GREENS");
            oStreetEnd.Add("GROVE");
            oStreetEnd.Add("GROVES");
            oStreetEnd.Add("HARBOR");
            oStreetEnd.Add("HARBORS");
            oStreetEnd.Add("HAVEN");
            oStreetEnd.Add("HEIGHTS");
            oStreetEnd.Add("HIGHWAY");
            oStreetEnd.Add("HILL");
            oStreetEnd.Add("HILLS");
            oStreetEnd.Add("HOLLOW");
            oStreetEnd.Add("INLET");
            oStreetEnd.Add("ISLAND");
            oStreetEnd.Add("ISLANDS");
            oStreetEnd.Add("ISLE");
            oStreetEnd.Add("JUNCTION");
            oStreetEnd.Add("JUNCTIONS");
            oStreetEnd.Add("KEY");
            oStreetEnd.Add("KEYS");
            oStreetEnd.Add("KNOLL");
            oStreetEnd.Add("KNOLLS");
            oStreetEnd.Add("LAKE");
            oStreetEnd.Add("LAKES");
            oStreetEnd.Add("LAND");
            oStreetEnd.Add("LANDING");
            oStreetEnd.Add("LANE");
            oStreetEnd.Add("LIGHT");
            oStreetEnd.Add("LIGHTS");
            oStreetEnd.Add("LOAF");
            oStreetEnd.Add("LOCK");
            oStreetEnd.Add("LOCKS");
            oStreetEnd.Add("LODGE");
            oStreetEnd.Add("LOOP");
            oStreetEnd.Add("MALL");
            oStreetEnd.Add("MANOR");
            oStreetEnd.Add("MANORS");
            oStreetEnd.Add("MEADOW");
            oStreetEnd.Add("MEADOWS");
            oStreetEnd.Add("MEWS");
            oStreetEnd.Add("MILL");
            oStreetEnd.Add("MILLS");
            oStreetEnd.Add("MISSION");
            oStreetEnd.Add("MOTORWAY");
            oStreetEnd.Add("MOUNT");
            oStreetEnd.Add("MOUNTAIN");
            oStreetEnd.Add("MOUNTAINS");
            oStreetEnd.Add("NECK");
            oStreetEnd.Add("ORCHARD");
            oStreetEnd.Add("OVAL");
            oStreetEnd.Add("OVERPASS");
            oStreetEnd.Add("PARK");
            oStreetEnd.Add("PARKS");
            oStreetEnd.Add("PARKWAY");
            oStreetEnd.Add("PARKWAYS");
            oStreetEnd.Add("PASS");
            oStreetEnd.Add("PASSAGE");
            oStreetEnd.Add("PATH");
            oStreetEnd.Add("PIKE");
            oStreetEnd.Add("PINES");
            oStreetEnd.Add("PLACE");
            oStreetEnd.Add("PLAIN");
            oStreetEnd.Add("PLAINS");
            oStreetEnd.Add("PLAZA");
            oStreetEnd.Add("POINT");
            oStreetEnd.Add("POINTS");
            oStreetEnd.Add("PORT");
            oStreetEnd.Add("PORTS");
            oStreetEnd.Add("PRAIRIE");
            oStreetEnd.Add("RADIAL");
            oStreetEnd.Add("RAMP");
            oStreetEnd.Add("RANCH");
            oStreetEnd.Add("RAPID");
            oStreetEnd.Add("RAPIDS");
            oStreetEnd.Add("REST");
            oStreetEnd.Add("RIDGE");
            oStreetEnd.Add("RIDGES");
            oStreetEnd.Add("RIVER");
            oStreetEnd.Add("ROAD");
            oStreetEnd.Add("ROADS");
            oStreetEnd.Add("ROUTE");
            oStreetEnd.Add("ROW");
            oStreetEnd.Add("RUE");
            oStreetEnd.Add("RUN");
            oStreetEnd.Add("SHOAL");
            oStreetEnd.Add("SHOALS");
            oStreetEnd.Add("SHORE");
            oStreetEnd.Add("SHORES");
            oStreetEnd.Add("SKYWAY");
            oStreetEnd.Add("SPRING");
            oStreetEnd.Add("SPRINGS");
            oStreetEnd.Add("SPUR");
            oStreetEnd.Add("SPURS");
            oStreetEnd.Add("SQUARE");
            oStreetEnd.Add("SQUARES");
            oStreetEnd.Add("STATION");
            oStreetEnd.Add("STRAVENUE");
            oStreetEnd.Add("STREAM");
            oStreetEnd.Add("STREET");
            oStreetEnd.Add("STREETS");
            oStreetEnd.Add("SUMMIT");
            oStreetEnd.Add("TERRACE");
            oStreetEnd.Add("THROUGHWAY");
            oStreetEnd.Add("TRACE");
            oStreetEnd.Add("TRACK");
            oStreetEnd.Add("TRAFFICWAY");
            oStreetEnd.Add("TRAIL");
            oStreetEnd.Add("TUNNEL");
            oStreetEnd.Add("TURNPIKE");
            oStreetEnd.Add("UNDERPASS");
            oStreetEnd.Add("UNION");
            oStreetEnd.Add("UNIONS");
            oStreetEnd.Add("VALLEY");
            oStreetEnd.Add("VALLEYS");
            oStreetEnd.Add("VIADUCT");
            oStreetEnd.Add("VIEW");
            oStreetEnd.Add("VIEWS");
            oStreetEnd.Add("VILLAGE");
            oStreetEnd.Add("VILLAGES");
            oStreetEnd.Add("VILLE");
            oStreetEnd.Add("VISTA");
            oStreetEnd.Add("WALK");
            oStreetEnd.Add("WALKS");
            oStreetEnd.Add("WALL");
            oStreetEnd.Add("WAY");
            oStreetEnd.Add("WAYS");
            oStreetEnd.Add("WELL");
            oStreetEnd.Add("WELLS");
        }

        /// <summary>
        /// Returns a new Address on each call with four fields filled: sAddressLine1, sState, sCity
        /// and sZipcode. Any other Address fields are left at whatever the Address constructor
        /// gives them.
        /// </summary>
        public Address Generate()
        {
            Address oReturn = new Address();
            // A new Random is built on every call with the counter as its seed. A given seed
            // always produces the same series of draws, so the result depends only on how many
            // times this instance has run Generate, not on the time.
            Random r = new Random(iIteration);
            int i;

            // The upper bound of Next is exclusive, so the house number runs from 1 to 9998. All
            // six draws come from one Random in a fixed order, so reordering or adding a draw
            // changes every address produced for the same seed.
            i = r.Next(1, 9999);
            // The house number starts the address line. The street name and suffix are appended
            // with single spaces, giving number, name and suffix in that order.
            oReturn.sAddressLine1 = i.ToString();

            int y;
            // The index falls between 0 and Count - 1, so every name loaded can be drawn.
            y = r.Next(0, oStreets.Count);
            // ArrayList returns object, and string concatenation calls ToString on it, so no cast
            // is needed here, unlike the state and city assignments below.
            oReturn.sAddressLine1 = oReturn.sAddressLine1 + " " + oStreets[y];

            int x;
            // The same bounds rule applies as for the street name: any suffix of the list.
            x = r.Next(0, oStreetEnd.Count);
            // After this step the line is complete, for example "1234 EMMA LANE". It holds no unit
            // or second line, and sAddressLine1 is the only address line this method sets.
            oReturn.sAddressLine1 = oReturn.sAddressLine1 + " " + oStreetEnd[x];

            int iGetState;
            // The state index also lies between 0 and Count - 1 of oStates. The cast is needed
            // because ArrayList returns object.
            iGetState = r.Next(0, oStates.Count);
            // The cast succeeds because AddStates only adds strings. A non-string object added to
            // oStates by a caller would make this cast throw InvalidCastException.
            oReturn.sState = (string)oStates[iGetState];

            int iGetCity;
            // The city comes from the same name list as the street, but with its own draw. The
            // city and street can therefore match, for example both EMMA, and nothing prevents
            // that.
            iGetCity = r.Next(0, oStreets.Count);
            // As with the state, this cast relies on oStreets holding only strings.
            oReturn.sCity = (string)oStreets[iGetCity];

            int iZipCode;
            // Since the upper bound is exclusive, the code runs from 11111 to 99998. It is
            // therefore always five digits with no leading zero, and ToString needs no padding.
            iZipCode = r.Next(11111, 99999);
            oReturn.sZipcode = iZipCode.ToString();

            // The counter is raised only after every draw, so the next call starts a fresh seed.
            // Without this step every call would return an address with identical content. If any
            // draw throws, the counter stays put and the next call repeats the same seed.
            iIteration++;
            return oReturn;
        }
   }
}
