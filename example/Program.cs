using System;
using System.Data;
using System.Windows.Forms;
using Erp.Adapters;
using Ice.Lib.Framework;
using Ice.Lib.Searches;

namespace Example
{
    /// <summary>Does the host's part: launches the adapter with a session, as the Epicor client does.</summary>
    internal class Launcher : ILaunch
    {
        public object Session { get; } = new Ice.Core.Session("EPIC06");
    }

    internal static class Program
    {
        /// <summary>Creates one attribute set per argument SHORT=Description, opens the search and prints the chosen sets.</summary>
        [STAThread]
        private static void Main(string[] args)
        {
            DynAttrValueSetAdapter adapter = new DynAttrValueSetAdapter(new Launcher());
            adapter.BOConnect();
            DataTable sets = adapter.DynAttrValueSetData.Tables["DynAttrValueSet"];
            foreach (string arg in args)
            {
                string[] parts = arg.Split(new[] { '=' }, 2);
                adapter.GetNewDynAttrValueSetTableset("");
                DataRow set = sets.Rows[sets.Rows.Count - 1];
                set["ShortDescription"] = parts[0];
                set["Description"] = parts.Length > 1 ? parts[1] : parts[0];
            }
            adapter.Update();

            if (adapter.InvokeSearch(new SearchOptions()) == DialogResult.OK)
            {
                foreach (DataRow set in sets.Rows)
                    Console.WriteLine("{0}\t{1}\t{2}", set["AttributeSetID"], set["ShortDescription"], set["Description"]);
            }
        }
    }
}
