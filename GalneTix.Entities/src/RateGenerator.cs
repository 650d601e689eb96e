using System;

namespace GalneTix.Entities
{
    /// <summary>
    /// Summary description for RateGenerator.
    /// </summary>
    public class RateGenerator
    {
        /// <summary>
        /// The list is held by reference, not copied. Changes the caller makes to it afterwards
        /// affect later draws.
        /// </summary>
        public CategoryList oRates;
        private int iIteration = 0;

        public RateGenerator(CategoryList oRateList)
        {
            oRates = oRateList;        
        }

        public Category Generate()
        {
            Category oReturn;
            // Seeded with the call count, so the sequence of categories is the same for every new
            // generator over the same list.
            Random r = new Random(iIteration);

            int i;
            // This yields 1 to Count, and subtracting one gives indexes 0 to Count - 1, so every
            // rate can be drawn. An empty list makes the index throw.
            i = r.Next(1, oRates.Count + 1);

            oReturn = oRates[i - 1];
            iIteration++;
            return oReturn;
        }
    }
}
