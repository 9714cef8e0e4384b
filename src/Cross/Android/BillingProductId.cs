/*
 * Names each billing product as an enum member; no values are assigned, so C# numbers the members
 * from 0 in declaration order.
 */
namespace Cross.Android {
    public enum BillingProductId
    {
        /// <summary>
        /// diamond1 is 0 and diamond6 is 5, so lifepoint is 6; inserting or reordering a member
        /// shifts the number of every member after it.
        /// </summary>
        diamond1,
        diamond2,
        diamond3,
        diamond4,
        diamond5,
        diamond6,

        lifepoint,
        stageunlock,
        continueticket,
        eventcontinueticket,
        starterpack,
        cat22,

        vip1, vip2, vip3, vip4,

        itempack1, itempack2, itempack3, itempack4,

        ticket1, ticket2, ticket3, ticket4, ticket5, ticket6, 

        surprisesale1, surprisesale2, surprisesale3, surprisesale4,

        surprisesale1_bronze, surprisesale2_bronze, surprisesale3_bronze, surprisesale4_bronze,
        surprisesale1_silver, surprisesale2_silver, surprisesale3_silver, surprisesale4_silver,
        surprisesale1_gold, surprisesale2_gold, surprisesale3_gold, surprisesale4_gold,
        surprisesale1_plutinum, surprisesale2_plutinum, surprisesale3_plutinum, surprisesale4_plutinum,
    }

}
