/*
 * Lazily created singleton exposing the export and pricing A/B test role checks; every getter
 * queries the shared test service on each read.
 */
using System;

namespace TorlaVex.AudioClips.ViewModels
{
    public class ABVM
    {
        public static ABVM Instance
        {
            get { return r_s_instance.Value; }
        }

        public bool IsExportRoleA
        {
            get { return AppCommonEx.AB.ABTest.Instance.IsRoleA("ExportRole"); }
        }

        public bool IsPriceTestRoleB
        {
            // Roles B and C are read from the same PriceTestRole key.
            get { return AppCommonEx.AB.ABTest.Instance.IsRoleB("PriceTestRole"); }
        }

        public bool IsPriceTestRoleC
        {
            get { return AppCommonEx.AB.ABTest.Instance.IsRoleC("PriceTestRole"); }
        }


        /// <summary>
        /// Lazy&lt;T&gt; creates the instance in a thread-safe way by default, so concurrent first
        /// reads of Instance all get one object.
        /// </summary>
        private static readonly Lazy<ABVM> r_s_instance = new Lazy<ABVM>(() =>
        {
            return new ABVM();
        });
    }


}
