/*
 * Groups fixed numbers used around purchases: numbered purchase points, gas cost values, gas caps,
 * and the diamonds and gold a new user starts with, plus one changeable CurrentPoint value.
 */
using UnityEngine;

public static class PayConstants
{
    /// <summary>
    /// Unlike everything below, this value is writable; it starts at 0, a value no Point id uses.
    /// </summary>
    public static int CurrentPoint = 0;

    /// <summary>
    /// Ids run from 1 to 22 with no 15, so they are not contiguous.
    /// </summary>
    public static class Point
    {
        /// <summary>
        /// These are static readonly, not const, so they cannot serve as switch case labels, and
        /// comparisons must use if.
        /// </summary>
        public static readonly int Shop_Buy_Diamond = 1;
        public static readonly int Shop_Buy_WeekCard = 2;
        public static readonly int Shop_Buy_MonthCard = 3;
        public static readonly int Shop_Buy_Gift = 4;
        public static readonly int Main_Buy_Gift = 5;
        public static readonly int Main_Buy_MonthCard = 6;
        public static readonly int Main_Buy_WeekCard = 7;
        public static readonly int Main_Buy_PowerUp = 8;
		public static readonly int Main_Buy_Gold = 9;
		public static readonly int Main_Buy_Gas = 10;
		public static readonly int Main_Buy_Diamond = 11;
		public static readonly int Main_Buy_Car = 12;
        public static readonly int Garage_Buy_Car = 13;
        public static readonly int Garage_Upgrade = 14;
        public static readonly int Racer_Buy = 16;
        public static readonly int Racer_Upgrade = 17;
		public static readonly int Lottery_Gold1 = 18;
		public static readonly int Lottery_Gold10 = 19;
		public static readonly int Lottery_Diamond1 = 20;
		public static readonly int Lottery_Diamond10 = 21;
        public static readonly int SignIn_Buy = 22;
    }

    public static class Cost
    {
		public static readonly int ADD_GAS_1 = 1500;
		public static readonly int ADD_GAS_2 = 20;
		public static readonly int ADD_GAS_3 = 40;
    }

    public static class Gas
    {
        public static readonly int MAX_GAS = 300;
        public static readonly int USER_MAX_GAS = 50;
    }
    public static class Diamond
    {
		public static readonly int NEW_USER_DIAMOND = 50;
    }

    public static class Gold
    {
        public static readonly int NEW_USER_GOLD = 1000;
    }
}
