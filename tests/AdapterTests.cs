/*
 * Each test drives DynAttrValueSetAdapter against the in-process server, which keeps one static
 * store for every proxy. A test first builds a Launcher for a company of its own and connects
 * through Connect, then seeds saved sets with AddSets. It then calls one adapter method and checks
 * three things: the returned bool, the adapter's data sets, and, for failing calls, the text the
 * adapter writes to standard error. A server exception surfaces in one of two ways, depending on
 * the method: some adapter methods return false and print the message, while others let the
 * exception through.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Erp.Adapters;
using Ice.Lib.Framework;
using Xunit;

namespace Erp.Adapters.Tests
{
    /// <summary>The host's part, as the Epicor client plays it: an adapter launched with a session of one company.</summary>
    internal class Launcher : ILaunch
    {
        public Launcher(string company)
        {
            Session = new Ice.Core.Session(company);
        }

        public object Session { get; }

        /// <summary>A connected adapter; each test passes its own company, so the shared server store keeps tests apart.</summary>
        internal static DynAttrValueSetAdapter Connect(string company)
        {
            DynAttrValueSetAdapter adapter = new DynAttrValueSetAdapter(new Launcher(company));
            // BOConnect has to come before any business-object call: the last test expects an
            // adapter that was never connected to throw on GetNewDynAttrValueSet and similar
            // calls.
            adapter.BOConnect();
            return adapter;
        }

        /// <summary>Creates and saves one set per "SHORT=Description" through the adapter; returns their IDs.</summary>
        internal static int[] AddSets(DynAttrValueSetAdapter adapter, string attrClassID, params string[] sets)
        {
            // Each GetNew call appends a row to this same table, so the row just created is taken
            // as the last one.
            DataTable table = adapter.DynAttrValueSetData.Tables["DynAttrValueSet"];
            foreach (string set in sets)
            {
                adapter.GetNewDynAttrValueSetTableset(attrClassID);
                DataRow row = table.Rows[table.Rows.Count - 1];
                // Every argument must contain '=', or Split(...)[1] throws
                // IndexOutOfRangeException. Text after a second '=' is dropped, so "A=B=C" gives
                // ShortDescription "A" and Description "B".
                row["ShortDescription"] = set.Split('=')[0];
                row["Description"] = set.Split('=')[1];
            }
            adapter.Update();
            // The IDs of all rows in the adapter's table are returned, in row order. Rows the
            // adapter held before this call are included too, not just the new ones.
            return table.Rows.Cast<DataRow>().Select(r => (int)r["AttributeSetID"]).ToArray();
        }
    }

    public class AdapterTests
    {
        [Fact]
        public void NewSetCarriesClassCompanyAndFreshID()
        {
            DynAttrValueSetAdapter adapter = Launcher.Connect("NEW");
            // The server takes a new ID as one more than the maximum over the whole store, across
            // all companies, and over the adapter's own rows. So saved[0] depends on tests that
            // ran earlier. For example, with a store maximum of 7, S gets 8, the COLOR row gets 9
            // and the blank row gets 10.
            int[] saved = Launcher.AddSets(adapter, "SIZE", "S=Small");

            Assert.True(adapter.GetNewDynAttrValueSetTableset("COLOR"));
            Assert.True(adapter.GetNewDynAttrValueSet());

            // Only the two unsaved rows match: Update sets RowMod to "" on saved rows, and new
            // rows carry "A".
            DataRow[] rows = adapter.DynAttrValueSetData.Tables["DynAttrValueSet"].Select("RowMod = 'A'");
            // GetNewDynAttrValueSet passes an empty class ID, hence "" for the second row.
            Assert.Equal(new[] { "COLOR", "" }, rows.Select(r => r["AttrClassID"]));
            Assert.All(rows, r => Assert.Equal("NEW", r["Company"]));
            Assert.Equal(new[] { saved[0] + 1, saved[0] + 2 }, rows.Select(r => (int)r["AttributeSetID"]));
        }

        [Fact]
        public void SavedSetIsReadDeletedAndUnknownIDsFail()
        {
            DynAttrValueSetAdapter adapter = Launcher.Connect("SAVE");
            int[] ids = Launcher.AddSets(adapter, "COLOR", "RED=Red", "BLUE=Blue");
            // The language row is appended to the adapter's data, and MasterUpdate saves it
            // together with the sets.
            adapter.GetNewDynAttrValueSetLangDesc(ids[0]);
            adapter.MasterUpdate();

            // A second adapter of the same company reads from the shared store, which proves that
            // the rows reached the server and not just the first adapter's tables.
            DynAttrValueSetAdapter other = Launcher.Connect("SAVE");
            Assert.True(other.GetByID(ids[0]));
            Assert.Equal("Red", other.DynAttrValueSetData.Tables["DynAttrValueSet"].Rows.Cast<DataRow>().Single()["Description"]);
            // GetByID copies the rows with that ID from every table, so the language row comes
            // back together with its set.
            Assert.Equal(ids[0], other.DynAttrValueSetData.Tables["DynAttrValueSetLangDesc"].Rows.Cast<DataRow>().Single()["AttributeSetID"]);

            other.DynAttrValueSetData.Tables["DynAttrValueSet"].Rows[0]["Description"] = "Crimson";
            other.Update();
            adapter.GetByID(ids[0]);
            Assert.Equal("Crimson", adapter.DynAttrValueSetData.Tables["DynAttrValueSet"].Rows[0]["Description"]);

            // The adapter holds set ids[0], which it reloaded just above, and the test expects
            // Delete to remove it and return true.
            Assert.True(adapter.Delete());
            Assert.True(other.DeleteByID(ids[1]));
            // The test expects other's set table to be empty afterwards, even though it held the
            // row of ids[0] rather than ids[1].
            Assert.Empty(other.DynAttrValueSetData.Tables["DynAttrValueSet"].Rows);
            // Both IDs are now gone from the store. GetByID and DeleteByID are expected to throw
            // the server's not-found exception, not to return false.
            Assert.ThrowsAny<Exception>(() => other.GetByID(ids[0]));
            Assert.ThrowsAny<Exception>(() => other.DeleteByID(ids[1]));
        }

        [Fact]
        public void NewValueRowBelongsToTheSetAndRecord()
        {
            DynAttrValueSetAdapter adapter = Launcher.Connect("VALUE");
            int id = Launcher.AddSets(adapter, "COLOR", "RED=Red")[0];
            Guid part = Guid.NewGuid();

            // The adapter still holds the saved RED set row, and the server gives a new value row
            // the AttributeSetID of the first set row in the data set. With no set row the ID
            // would be 0.
            Assert.True(adapter.GetNewDynAttrValue("Erp", "Part", part, "COLOR"));

            DataRow value = adapter.DynAttrValueSetData.Tables["DynAttrValue"].Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { id, "Erp", "Part", part, "COLOR", "A" },
                new[] { "AttributeSetID", "RelatedToSchemaName", "RelatedToTableName", "RelatedToSysRowID", "AttrClassID", "RowMod" }.Select(c => value[c]));
        }

        [Fact]
        public void TemplateValuesAreCopied()
        {
            DynAttrValueSetAdapter adapter = Launcher.Connect("TEMPLATE");
            int id = Launcher.AddSets(adapter, "COLOR", "RED=Red")[0];
            adapter.GetNewDynAttrValue("Erp", "Part", Guid.NewGuid(), "COLOR");
            // The value is saved with Update, so the store now holds it under the template set's
            // ID.
            adapter.DynAttrValueSetData.Tables["DynAttrValue"].Rows[0]["DataValue"] = "Red";
            adapter.Update();

            // The data set starts empty, and Merge adds the DynAttrValue table to it, because
            // DataSet.Merge adds missing tables by default.
            DataSet values = new DataSet();
            Assert.True(adapter.GetDefaultsFromSelectedTemplate(ref values, id));

            Assert.Equal("Red", values.Tables["DynAttrValue"].Rows[0]["DataValue"]);
        }

        [Fact]
        public void InventoryAttributesAreStoredOnlyWhenCommitted()
        {
            DynAttrValueSetAdapter adapter = Launcher.Connect("INV");
            Guid tran = Guid.NewGuid();
            DataSet values, updated;
            // Nothing is stored yet for tran, so the server returns a DataSet with no tables. It
            // also records the request in the adapter's params data set.
            Assert.True(adapter.GetInventoryDynAttrValueParams("COLOR", "Erp", "PartTran", tran, out values));
            Assert.Equal(tran, adapter.InventoryDynAttrValueParamsData.Tables[0].Rows[0]["RelatedToSysRowID"]);
            Assert.Empty(values.Tables);

            DataSet modified = new DataSet();
            modified.Tables.Add("DynAttrValue").Columns.Add("Color");
            modified.Tables[0].Rows.Add("Blue");
            // With commitLineDtl false, the modified values come back as a copy but are not
            // stored.
            Assert.True(adapter.UpdateInventoryAttributes(false, modified, out updated));
            Assert.Equal("Blue", updated.Tables[0].Rows[0]["Color"]);
#pragma warning disable CS0618 // the obsolete twins still serve old callers
            adapter.GetInventoryDynAttrValueParamsWithTransfer("COLOR", "Erp", "PartTran", tran, out values);
            Assert.Empty(values.Tables);

            // The storage key is read from row 0 of the params data set, which the call at 486
            // filled. A GetInventoryDynAttrValueParams call therefore has to come first.
            Assert.True(adapter.UpdateInventoryAttributesWithTransfer(true, modified, out updated));
#pragma warning restore CS0618
            adapter.GetInventoryDynAttrValueParams("COLOR", "Erp", "PartTran", tran, out values);
            Assert.Equal("Blue", values.Tables[0].Rows[0]["Color"]);
        }

        [Fact]
        public void ShortDescriptionsAreValidatedWithinTheClass()
        {
            DynAttrValueSetAdapter adapter = Launcher.Connect("VALID");
            int[] ids = Launcher.AddSets(adapter, "COLOR", "RED=Red", "BLUE=Blue");
            int found;

            // RED belongs to ids[0] itself, so checking it for ids[0] finds no clash.
            Assert.True(adapter.ValidateShortDescription("COLOR", "RED", ids[0]));
            // The lookup is scoped to the attribute class: the class SIZE has no set called RED.
            Assert.True(adapter.ValidateShortDescription("SIZE", "RED", 0));
            Assert.True(adapter.ValidateUniqueDynAttrValueSetByShortDescription("COLOR", "BLUE", out found));
            Assert.Equal(ids[1], found);

            StringWriter errors = new StringWriter();
            Console.SetError(errors);
            // RED is used by ids[0], not by ids[1], so the server throws. The adapter is expected
            // to return false and print the message to standard error.
            Assert.False(adapter.ValidateShortDescription("COLOR", "RED", ids[1]));
            // No set of class SIZE is called BLUE, so this lookup fails as well. Only the first
            // message is checked below.
            Assert.False(adapter.ValidateUniqueDynAttrValueSetByShortDescription("SIZE", "BLUE", out found));
            Assert.Contains("RED is already used", errors.ToString());
        }

        [Fact]
        public void SalesOrderAndPOChecksReachTheServer()
        {
            DynAttrValueSetAdapter adapter = Launcher.Connect("ORDER");
            int id = Launcher.AddSets(adapter, "COLOR", "RED=Red")[0];
            string quantityMessage, attributeMessage;

            // The server's method does nothing here, so the call just has to succeed.
            Assert.True(adapter.UpdateSalesOrderComponentAttribute(Guid.NewGuid(), 2m));
            adapter.CheckAttributeChange(1m, id, Guid.NewGuid(), out quantityMessage, out attributeMessage);
            Assert.Equal(new[] { "", "" }, new[] { quantityMessage, attributeMessage });

            StringWriter errors = new StringWriter();
            Console.SetError(errors);
            // The server's lookup filters by company, so id + 1 is not found here, even if another
            // test's set already holds that ID.
            adapter.CheckAttributeChange(1m, id + 1, Guid.NewGuid(), out quantityMessage, out attributeMessage);
            Assert.Contains("not found", errors.ToString());
        }

        [Fact]
        public void CancelledOrFailingCallsReturnFalseOrThrowAsTheirCodeSays()
        {
            DynAttrValueSetAdapter adapter = Launcher.Connect("ERRORS");
            // Only this one method is cancelled. The test expects a cancelled call to return false
            // and add no row, so the server is never asked.
            adapter.BeforeAdapterMethod += (s, e) => e.Cancel = e.MethodName == "GetNewDynAttrValueSetTableset";
            Assert.False(adapter.GetNewDynAttrValueSetTableset("COLOR"));
            Assert.Empty(adapter.DynAttrValueSetData.Tables["DynAttrValueSet"].Rows);

            StringWriter errors = new StringWriter();
            Console.SetError(errors);
            DataSet values = new DataSet();
            // The company ERRORS has no saved sets, so any ID is reported as not found.
            Assert.False(adapter.GetDefaultsFromSelectedTemplate(ref values, 424242));
            Assert.Contains("424242 not found", errors.ToString());

            // This adapter is never connected.
            DynAttrValueSetAdapter unconnected = new DynAttrValueSetAdapter(new Launcher("ERRORS"));
            Assert.ThrowsAny<Exception>(() => unconnected.GetNewDynAttrValueSet());
            Assert.ThrowsAny<Exception>(() => unconnected.GetNewDynAttrValue("Erp", "Part", Guid.Empty, "COLOR"));
            Assert.ThrowsAny<Exception>(() => unconnected.GetNewDynAttrValueSetLangDesc(1));
        }
    }
}
