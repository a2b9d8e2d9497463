/*
 * Turns a whole-number string into a short display form with one truncated decimal and a unit
 * suffix, used for gold amounts. The branches test powers of a thousand from 10^27 down to 10^3.
 * Each keeps the digits above that power, inserts a point and appends k, m, b, t, aa, ab, ac, ad
 * or ae.
 */
using System.Numerics;
using UnityEngine;

public static class MathChange
{
   public static string OnChangeGoldNumber(string strTotal)
    {

        //100000 100t 103t

        BigInteger num = BigInteger.Parse(strTotal);
        // Negative totals are only logged. They fail every comparison below and come back
        // unchanged from the final branch.
        if (num <0)
        {
            Debug.Log(strTotal + "<color=red>=====金币单次为  总数==================</color>" + num);
        }
        // Anything above 10^30 is shown as a fixed cap instead of being scaled.
        if (num >BigInteger.Parse("1000000000000000000000000000000"))
        {
          
            return "999.9ae";
        }
        //ae
        else if (num > BigInteger.Parse("1000000000000000000000000000"))
        {
            // charNum is the count of digits kept before the point: the total digits minus the
            // threshold's digits, plus one.
            long charNum = num.ToString().Length- "1000000000000000000000000000".Length+1;
            string numStr = num.ToString().Insert((int)charNum, ".");
            return numStr.Substring(0, (int)charNum + 2) + "ae";
        }
        else if (num > BigInteger.Parse("1000000000000000000000000"))
        {
            long charNum = num.ToString().Length - "1000000000000000000000000".Length + 1;
            string numStr = num.ToString().Insert((int)charNum, ".");
            return numStr.Substring(0, (int)charNum + 2) + "ad";
        }
        //ac
        else if (num > BigInteger.Parse("1000000000000000000000"))
        {
            long charNum = num.ToString().Length - "1000000000000000000000".Length + 1;
            string numStr = num.ToString().Insert((int)charNum, ".");
            return numStr.Substring(0, (int)charNum + 2) + "ac";
        }
        //ab
        else if (num > 1000000000000000000)
        {
            long charNum = num.ToString().Length - 1000000000000000000.ToString().Length + 1;
            string numStr = num.ToString().Insert((int)charNum, ".");
            return numStr.Substring(0, (int)charNum + 2) + "ab";
        }
        else if (num > 1000000000000000)
        {
            long charNum = num.ToString().Length - 1000000000000000.ToString().Length + 1;
            string numStr = num.ToString().Insert((int)charNum, ".");
            return numStr.Substring(0, (int)charNum + 2) + "aa";
        }//t
        else if (num > 1000000000000)
        {
            long charNum = num.ToString().Length - 1000000000000.ToString().Length + 1;
            string numStr = num.ToString().Insert((int)charNum, ".");
            return numStr.Substring(0, (int)charNum + 2) + "t";
        }
        //b
        else if (num > 1000000000)
        {
            long charNum = num.ToString().Length - 1000000000.ToString().Length + 1;
            string numStr = num.ToString().Insert((int)charNum, ".");
            return numStr.Substring(0, (int)charNum + 2) + "b";
        }
        //m
        else if (num > 1000000)
        {
            // For example, 1234567 has 7 digits, so 7 - 7 + 1 = 1. That gives "1.234567", which is
            // cut to "1.2m".
            long charNum = num.ToString().Length -1000000.ToString().Length +1;
            string numStr = num.ToString().Insert((int)charNum, ".");
            return numStr.Substring(0, (int)charNum + 2) + "m";
        }
        //k
        else if (num >1000)
        {
            // The comparisons are strict and digits are cut, not rounded: 1000 stays "1000", 1999
            // becomes "1.9k" and 123456 becomes "123.4k".
            long charNum = num.ToString().Length - 1000.ToString().Length + 1;
            string numStr = num.ToString().Insert((int)charNum, ".");
            return numStr.Substring(0, (int)charNum + 2) + "k";
        }    
        else
        {
            //显示单位
            return num.ToString();
        }
    }
}
