/*
 * Offers one static method that takes a string-keyed dictionary of header values and enumerates
 * its entries.
 */
using System.Collections.Generic;


namespace TorlaVex.AppCommonEx.Ex
{
    public static class AnalysisManagerEx
    {
        public static void ReportABTetsEvent(Dictionary<string, object> userHeaderDic)
        {
            foreach (var item in userHeaderDic)
            {
            }
        }
    }
}
