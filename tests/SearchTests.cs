/*
 * The adapter's modal search dialog is driven from the tests by subscribing a handler to
 * Application.Idle just before InvokeSearch. That handler runs once the dialog's message loop goes
 * idle, takes the last open form and acts as the user by typing into prompts and clicking buttons.
 * InvokeSearch then returns the dialog result, and the test checks it together with the rows the
 * adapter loaded. Find and Column look up controls by name anywhere within the form. The last test
 * calls BasicPanel.BuildWhereClause directly, without a dialog, to pin down the clause text that
 * the server's Select parses.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Erp.Adapters;
using Ice.Lib.Searches;
using Xunit;

namespace Erp.Adapters.Tests
{
    public class SearchTests
    {
        /// <summary>Opens the adapter's search dialog and, once it is up, lets the user act on it.</summary>
        private static DialogResult Search(DynAttrValueSetAdapter adapter, SearchOptions opts, Action<Form> user)
        {
            EventHandler idle = null;
            idle = (s, e) =>
            {
                // Idle fires again and again, so the handler removes itself first. Without that,
                // user would run again on each later idle.
                Application.Idle -= idle;
                // The search dialog is assumed to be the form opened last.
                user(Application.OpenForms.Cast<Form>().Last());
            };
            Application.Idle += idle;
            return adapter.InvokeSearch(opts);
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            // Nested controls are searched too, and Single throws if the name is missing or occurs
            // twice.
            return (T)form.Controls.Find(name, true).Single();
        }

        private static string[] Column(Form form, string column)
        {
            // The cells are cast to string, so this only suits text columns such as
            // ShortDescription.
            return Find<DataGridView>(form, "ugdSearchResults").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[column].Value).ToArray();
        }

        [Fact]
        public void DialogFindsSetsByDescriptionInSortOrderAndReturnsTheChosenOne()
        {
            DynAttrValueSetAdapter adapter = Launcher.Connect("SEARCH");
            Launcher.AddSets(adapter, "COLOR", "RED=Red", "BLUE=Blue", "GRN=Green");
            // In set mode with a list-mode named search, the chosen rows end up in
            // DynAttrValueSetList rather than DynAttrValueSetData.
            SearchOptions opts = new SearchOptions { DataSetMode = DataSetMode.SetMode };
            opts.NamedSearch.SearchDSMode = SearchDataSetMode.ListMode;

            DialogResult result = Search(adapter, opts, form =>
            {
                Assert.Equal("Attribute Set Search", form.Text);
                BasicPanel panel = Find<BasicPanel>(form, "basicPanel1");
                Assert.Null(panel.cmbSortBy1.SelectedRow);
                Find<Button>(form, "btnSearch").PerformClick();
                // No sort is chosen, so the rows come in AttributeSetID order, which is the order
                // they were created.
                Assert.Equal(new[] { "RED", "BLUE", "GRN" }, Column(form, "ShortDescription"));

                // "re" matches Red and Green, because the DataTable comparison is case-insensitive
                // by default. Sort option 1 orders by ShortDescription, as the where-clause test
                // shows, so GRN comes before RED.
                panel.txtSetDescription.Text = "re";
                panel.cmbSortBy1.SelectedIndex = 1;
                Find<Button>(form, "btnSearch").PerformClick();
                DataGridView grid = Find<DataGridView>(form, "ugdSearchResults");
                Assert.Equal(new[] { "Short Description", "Description", "ID" },
                    grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.HeaderText));
                Assert.Equal(new[] { "GRN", "RED" }, Column(form, "ShortDescription"));

                // Row 1 is RED, and only that row stays selected when Add is clicked.
                grid.Rows[1].Selected = true;
                grid.Rows[0].Selected = false;
                Find<Button>(form, "btnAdd").PerformClick();
            });

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("Red", adapter.DynAttrValueSetList.Tables[0].Rows.Cast<DataRow>().Single()["Description"]);
        }

        [Fact]
        public void RecordLevelSearchLoadsTheChosenSetAndNewSearchClears()
        {
            DynAttrValueSetAdapter adapter = Launcher.Connect("RECORD");
            int[] ids = Launcher.AddSets(adapter, "COLOR", "RED=Red", "BLUE=Blue");
            // The data is cleared so that afterwards the adapter holds only the chosen set.
            adapter.DynAttrValueSetData.Clear();

            DialogResult result = Search(adapter, new SearchOptions(), form =>
            {
                BasicPanel panel = Find<BasicPanel>(form, "basicPanel1");
                panel.txtSetDescription.Text = "Blue";
                Find<Button>(form, "btnNewSearch").PerformClick();
                Assert.Equal("", panel.txtSetDescription.Text);

                Find<Button>(form, "btnSearch").PerformClick();
                Assert.Equal(new[] { "RED", "BLUE" }, Column(form, "ShortDescription"));
                Find<Button>(form, "btnNewSearch").PerformClick();
                Assert.Empty(Column(form, "ShortDescription"));

                // The start-with value applies to the sort column, here AttributeSetID, so only
                // sets with an ID of at least ids[1] remain.
                panel.txtStartWith1.Text = ids[1].ToString();
                Find<Button>(form, "btnSearch").PerformClick();
                Assert.Equal(new[] { "BLUE" }, Column(form, "ShortDescription"));
                Find<Button>(form, "btnAdd").PerformClick();
            });

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(ids[1], adapter.DynAttrValueSetData.Tables["DynAttrValueSet"].Rows.Cast<DataRow>().Single()["AttributeSetID"]);
        }

        [Fact]
        public void SingleResultIsChosenAtOnceWhenTheNamedSearchSaysSo()
        {
            DynAttrValueSetAdapter adapter = Launcher.Connect("AUTO");
            int[] ids = Launcher.AddSets(adapter, "COLOR", "RED=Red", "BLUE=Blue");
            SearchOptions opts = new SearchOptions();
            // With AutoSelect, a search that finds exactly one row ends the dialog with OK, so the
            // user action never clicks Add.
            opts.NamedSearch.AutoSelect = true;

            DialogResult result = Search(adapter, opts, form =>
            {
                Find<BasicPanel>(form, "basicPanel1").txtSetDescription.Text = "Red";
                Find<Button>(form, "btnSearch").PerformClick();
            });

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(ids[0], adapter.DynAttrValueSetData.Tables["DynAttrValueSet"].Rows[0]["AttributeSetID"]);
        }

        [Fact]
        public void WhereClauseFollowsTheCriteria()
        {
            BasicPanel panel = new BasicPanel();
            Form form = new Form();
            form.Controls.Add(panel);
            form.Show();
            SearchOptions opts = new SearchOptions { PrimaryTableName = "DynAttrValueSet", StartsWithColumn = "AttributeSetID" };
            // The keys are the table names the clause is wanted for, and the result is keyed the
            // same way.
            Hashtable tables = new Hashtable { { "DynAttrValueSet", "" } };

            // With no criteria, the clause is "AttributeSetID > 0" and the sort is the
            // StartsWithColumn, which is also written back to opts.SortByColumn.
            Assert.Equal("AttributeSetID > 0 BY AttributeSetID", panel.BuildWhereClause(opts, tables)["DynAttrValueSet"]);
            Assert.Equal("AttributeSetID", opts.SortByColumn);

            panel.cmbSortBy1.SelectedIndex = 1;
            ((DataView)panel.cmbSortBy1.DataSource)[1].Row["SortOrder"] = true;
            panel.txtStartWith1.Text = "O'B";
            panel.txtSetDescription.Text = "it's\r\nred";
            // Single quotes are doubled, CRLF becomes LF, and the start-with value is compared on
            // the chosen sort column.
            Assert.Equal("ShortDescription >= 'O''B' AND CONTAINS(Description,'it''s\nred') BY ShortDescription", panel.BuildWhereClause(opts, tables)["DynAttrValueSet"]);
            Assert.True(opts.SortDescending);

            opts.DataSetMode = DataSetMode.NoDataSet;
            panel.ClearPrompts();
            // In NoDataSet mode, the clause comes back under "BaseList" instead of the table name,
            // and ClearPrompts restores the default clause.
            Assert.Equal("AttributeSetID > 0 BY AttributeSetID", panel.BuildWhereClause(opts, new Hashtable())["BaseList"]);
            form.Dispose();
        }
    }
}
