// Stand-in for the Epicor client framework (Ice.*) that hosts the adapter: a plain host,
// only what the adapter's files use, with the search machinery that its dialog plugs into.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Ice.Lib.Customization;
using Ice.Lib.Framework;
using Ice.Lib.Searches;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;

namespace Ice.Core
{
    /// <summary>The signed-in session.</summary>
    public class Session
    {
        public Session(string company)
        {
            Company = company;
        }

        public string Company { get; }
    }
}

namespace Ice.Bpm.Context
{
    public class ContextDataSet : DataSet
    {
    }
}

namespace Ice.BO
{
    /// <summary>The named search a search runs under.</summary>
    public class NamedSearch
    {
        public SearchDataSetMode SearchDSMode { get; set; }
        public bool AutoSelect { get; set; }
    }
}

namespace Ice.Lib
{
    public static class EpiMessageBox
    {
        public static void Show(string text)
        {
            // Writes the text to standard error instead of showing a message box as the client's
            // EpiMessageBox does, so nothing waits for the user.
            Console.Error.WriteLine(text);
        }
    }
}

namespace Ice.Lib.ExceptionHandler
{
    public static class ExceptionBox
    {
        public static void Show(Exception ex)
        {
            // Writes only the exception's message to standard error, with no dialog, stack trace
            // or inner exceptions, unlike the client's exception box.
            Console.Error.WriteLine(ex.Message);
        }
    }
}

namespace Ice.Lib.ExtendedProps
{
    /// <summary>The extended property that marks a data set as secured for its business object.</summary>
    public static class ExtendedPropertyTags
    {
        public const string SecurityBusinessObject = "SecurityBusinessObject";
    }
}

namespace Ice.Lib.ClassAttribute
{
    public static class ClassAttributeHandler
    {
        /// <summary>Class attributes of the business object's columns; the stand-in server defines none.</summary>
        public static void GetAttributes(DataSet ds, string boName, string boNamespace, Ice.Core.Session session)
        {
        }
    }
}

namespace Ice.Lib.Adapters
{
    public interface IEpiAdapter
    {
    }

    public interface ISearch
    {
    }
}

namespace Ice.Lib.Customization
{
    public class BeforeAdapterMethodArgs : CancelEventArgs
    {
        public BeforeAdapterMethodArgs(string methodName)
        {
            MethodName = methodName;
        }

        public string MethodName { get; }
    }

    public class AfterAdapterMethodArgs : EventArgs
    {
        public AfterAdapterMethodArgs(string methodName)
        {
            MethodName = methodName;
        }

        public string MethodName { get; }
    }
}

namespace Epicor.ServiceModel.Channels
{
    /// <summary>A proxy of a server business object, bound to a session.</summary>
    public abstract class ImplBase : IDisposable
    {
        public Ice.Core.Session Session { get; internal set; }
        public Ice.Bpm.Context.ContextDataSet BpmContext { get; set; }

        /// <summary>
        /// Closes nothing, because no service channel is ever opened in this stub.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public abstract class ImplBase<TContract> : ImplBase
    {
        public static string UriPath => typeof(TContract).FullName.Replace('.', '/');
    }
}

namespace Ice.Lib.Framework
{
    /// <summary>What launches an adapter: the host form, holding the session.</summary>
    public interface ILaunch
    {
        object Session { get; }
    }

    public class Win2WebArgs
    {
    }

    public static class WCFServiceSupport
    {
        public static T CreateImpl<T>(Ice.Core.Session session, string uriPath) where T : Epicor.ServiceModel.Channels.ImplBase, new()
        {
            // The uriPath argument is ignored and no service connection is made; the proxy is
            // built with its parameterless constructor and only receives the session.
            return new T { Session = session };
        }
    }

    public static class EpiString
    {
        /// <summary>The key's string in the calling assembly's Strings resource.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string key)
        {
            Assembly assembly = Assembly.GetCallingAssembly();
            string name = assembly.GetManifestResourceNames().First(n => n.EndsWith(".Strings.resources"));
            return new ResourceManager(name.Substring(0, name.Length - ".resources".Length), assembly).GetString(key);
        }
    }

    public abstract class EpiBaseAdapter : IDisposable
    {
        protected object sender;
        protected internal EpiSearchBase oSearchForm;

        protected EpiBaseAdapter(object sender)
        {
            this.sender = sender;
        }

        public event EventHandler<BeforeAdapterMethodArgs> BeforeAdapterMethod;
        public event EventHandler<AfterAdapterMethodArgs> AfterAdapterMethod;

        public Ice.Core.Session Session => (Ice.Core.Session)((ILaunch)sender).Session;

        protected internal abstract string primaryTable { get; }
        protected internal abstract string primaryColumn { get; }
        protected internal abstract string startsWithColumn { get; }
        protected abstract string like { get; }
        protected abstract string searchFormName { get; }
        protected abstract string serviceNamespace { get; }
        public abstract Ice.Bpm.Context.ContextDataSet BpmContext { get; set; }
        public abstract string BusinessObjectName { get; }
        public abstract object BusinessObject { get; }

        protected abstract void OnCreateImpl();
        protected abstract void onBOConnect();
        protected abstract void setDefaultSearchForm(SearchOptions opts);
        public abstract void FormatGridColumns(SearchOptions opts);
        protected abstract DataSet OnGetByID(int ID);
        protected abstract void OnDeleteByID(int ID);
        protected internal abstract DataSet OnGetRows(SearchOptions opts, out bool MorePages, params string[] whereClauses);
        protected internal abstract DataSet OnGetList(string whereClause, SearchOptions opts, out bool MorePages);
        protected abstract void OnUpdate();
        protected abstract void OnDelete();
        public abstract DataSet GetCurrentSearchDataSet(SearchDataSetMode dsMode);
        public abstract DataSet GetCurrentDataSet(DataSetMode dsMode);

        public bool BOConnect()
        {
            OnCreateImpl();
            onBOConnect();
            return true;
        }

        /// <summary>Raises BeforeAdapterMethod; false when a handler cancelled the method.</summary>
        protected bool OnBeforeAdapterMethod(string methodName)
        {
            BeforeAdapterMethodArgs args = new BeforeAdapterMethodArgs(methodName);
            BeforeAdapterMethod?.Invoke(this, args);
            return !args.Cancel;
        }

        protected void OnAfterAdapterMethod(string methodName)
        {
            AfterAdapterMethod?.Invoke(this, new AfterAdapterMethodArgs(methodName));
        }

        protected void setDSExtendedPropsForSecurity(DataSet ds)
        {
            ds.ExtendedProperties[Ice.Lib.ExtendedProps.ExtendedPropertyTags.SecurityBusinessObject] = BusinessObjectName;
        }

        /// <summary>Loads the record into the record-level data.</summary>
        public bool GetByID(int id)
        {
            DataSet data = GetCurrentDataSet(DataSetMode.RecordLevel);
            data.Clear();
            data.Merge(OnGetByID(id));
            return true;
        }

        public bool DeleteByID(int id)
        {
            OnDeleteByID(id);
            GetCurrentDataSet(DataSetMode.RecordLevel).Clear();
            return true;
        }

        public bool Update()
        {
            OnUpdate();
            return true;
        }

        /// <summary>Deletes the current record's row and saves the deletion.</summary>
        public bool Delete()
        {
            DataRow current = GetCurrentDataSet(DataSetMode.RecordLevel).Tables[primaryTable].Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted);
            if (current == null)
                return false;
            current.Delete();
            OnDelete();
            return true;
        }

        /// <summary>Shows the adapter's search dialog; on OK the chosen rows land in the adapter's data.</summary>
        public DialogResult InvokeSearch(SearchOptions opts)
        {
            opts.PrimaryTableName = primaryTable;
            opts.StartsWithColumn = startsWithColumn;
            setDefaultSearchForm(opts);
            oSearchForm.oSearchOptions = opts;
            oSearchForm.oSearchEngine = new EpiSearchEngine(this, oSearchForm);
            DialogResult result = oSearchForm.ShowDialog();
            if (result == DialogResult.OK)
            {
                if (opts.DataSetMode == DataSetMode.RecordLevel)
                {
                    foreach (DataRow row in oSearchForm.returnDS.Tables[0].Rows)
                        GetByID((int)row[primaryColumn]);
                }
                else
                    GetCurrentDataSet(opts.DataSetMode).Merge(oSearchForm.returnDS);
            }
            oSearchForm.Dispose();
            return result;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class EpiBasePanel : UserControl
    {
        public string EpiGuid { get; set; }
    }

    public class EpiTextBox : TextBox, ISupportInitialize
    {
        public string EpiGuid { get; set; }
        public string EpiLabel { get; set; }
        public Infragistics.Win.Appearance Appearance { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class EpiLabel : Label
    {
        public string EpiGuid { get; set; }
        public Infragistics.Win.Appearance Appearance { get; set; }
    }

    public class EpiGroupBox : GroupBox, ISupportInitialize
    {
        public string EpiGuid { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class EpiUltraCombo : UltraCombo
    {
        public string EpiGuid { get; set; }
        public string EpiLabel { get; set; }
        public bool RetrieveOnActivate { get; set; }
        public object Sender { get; set; }

        /// <summary>Shows the first of the given columns in the list.</summary>
        public void SetColumnFilter(string[] columns)
        {
            DisplayMember = columns[0];
        }
    }

    public class EpiTabControl : Infragistics.Win.UltraWinTabControl.UltraTabControl
    {
        public string EpiGuid { get; set; }
    }

    public class EpiTabPage : Infragistics.Win.UltraWinTabControl.UltraTabPageControl
    {
        public string EpiGuid { get; set; }
    }
}

namespace Ice.Lib.Searches
{
    public enum SearchDataSetMode { RecordLevel, SetMode, ListMode }
    public enum DataSetMode { RecordLevel, SetMode, NoDataSet }

    public class SearchOptions
    {
        public string PrimaryTableName { get; set; }
        public string StartsWithColumn { get; set; }
        public string SortByColumn { get; set; }
        public bool SortDescending { get; set; }
        public DataSetMode DataSetMode { get; set; }
        public int PageSize { get; set; }
        public int AbsolutePage { get; set; }
        public Ice.BO.NamedSearch NamedSearch { get; set; } = new Ice.BO.NamedSearch();
    }

    public interface IEpiSearchPanel
    {
        Hashtable BuildWhereClause(SearchOptions opts, Hashtable tables);
        void ClearPrompts();
    }

    public interface INamedSearchForm
    {
        string AppCalledFrom { get; }
    }

    public class EpiSearchTabPanel : EpiBasePanel
    {
    }

    public class EpiSearchColumn
    {
        public EpiSearchColumn(string columnName, string caption, int width)
        {
            ColumnName = columnName;
            Caption = caption;
            Width = width;
        }

        public string ColumnName { get; }
        public string Caption { get; }
        public int Width { get; }
    }

    /// <summary>Runs a search: the dialog's panels write the where clauses, the adapter fetches the rows.</summary>
    public class EpiSearchEngine
    {
        private readonly EpiBaseAdapter adapter;
        private readonly EpiSearchBase form;

        public EpiSearchEngine(EpiBaseAdapter adapter, EpiSearchBase form)
        {
            this.adapter = adapter;
            this.form = form;
        }

        public void SearchIt(SearchOptions opts, DataSet ds)
        {
            DataTable[] tables = adapter.GetCurrentSearchDataSet(SearchDataSetMode.RecordLevel).Tables.Cast<DataTable>().ToArray();
            Hashtable whereClauses = new Hashtable();
            foreach (DataTable table in tables)
                whereClauses[table.TableName] = "";
            foreach (IEpiSearchPanel panel in form.SearchPanels)
                whereClauses = panel.BuildWhereClause(opts, whereClauses);

            bool morePages;
            DataSet found;
            try
            {
                if (opts.NamedSearch.SearchDSMode == SearchDataSetMode.ListMode)
                    found = adapter.OnGetList((string)whereClauses[opts.DataSetMode == DataSetMode.NoDataSet ? "BaseList" : opts.PrimaryTableName], opts, out morePages);
                else
                    found = adapter.OnGetRows(opts, out morePages, tables.Select(t => (string)whereClauses[t.TableName]).ToArray());
            }
            catch (Exception ex)
            {
                Ice.Lib.ExceptionHandler.ExceptionBox.Show(ex);
                return;
            }
            ds.Clear();
            ds.Merge(found);
        }
    }

    /// <summary>The search dialog: criteria above, results below, the buttons at the criteria's right.</summary>
    public class EpiSearchBase : Form, INamedSearchForm
    {
        protected internal DataSet returnDS = new DataSet();
        protected internal EpiSearchEngine oSearchEngine;
        protected internal SearchOptions oSearchOptions;
        protected int origFormHeight;
        private readonly List<EpiSearchColumn> epiSearchColumns = new List<EpiSearchColumn>();

        protected Panel pnlSearchCrit = new Panel { Name = "pnlSearchCrit" };
        protected Button btnAdd = new Button { Name = "btnAdd", Text = "OK" };
        protected Button btnSearch = new Button { Name = "btnSearch", Text = "Search" };
        protected Button btnNewSearch = new Button { Name = "btnNewSearch", Text = "New Search" };
        protected Button btnClearResults = new Button { Name = "btnClearResults", Text = "Clear" };
        protected Button btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
        protected Button btnOptions = new Button { Name = "btnOptions", Text = "Options", Enabled = false };
        protected Button btnNamedSearch = new Button { Name = "btnNamedSearch", Text = "Named Search", Enabled = false, Location = new Point(492, 6) };
        protected EpiUltraCombo cmbNamedSearch = new EpiUltraCombo { Name = "cmbNamedSearch", Enabled = false, Location = new Point(40, 6), Width = 438 };
        protected Panel pnlSearchGrid = new Panel { Name = "pnlSearchGrid" };
        protected UltraGrid ugdSearchResults = new UltraGrid { Name = "ugdSearchResults" };
        protected UltraStatusBar ultraStatusBar1 = new UltraStatusBar();
        protected UltraStatusBar ultraStatusBar2 = new UltraStatusBar();
        protected UltraDockManager ultraDockManager1 = new UltraDockManager();
        protected Panel windowDockingArea1 = new Panel();
        protected Panel dockableWindow1 = new Panel { Dock = DockStyle.Fill };
        protected Panel _SearchFormUnpinnedTabAreaLeft = new Panel();
        protected Panel _SearchFormUnpinnedTabAreaRight = new Panel();
        protected Panel _SearchFormUnpinnedTabAreaTop = new Panel();
        protected Panel _SearchFormUnpinnedTabAreaBottom = new Panel();

        public EpiSearchBase()
        {
            pnlSearchCrit.Controls.AddRange(new Control[] { btnAdd, btnSearch, btnNewSearch, btnClearResults, btnCancel, btnOptions, btnNamedSearch, cmbNamedSearch });
            dockableWindow1.Controls.Add(pnlSearchCrit);
            windowDockingArea1.Controls.Add(dockableWindow1);
            pnlSearchGrid.Controls.Add(ugdSearchResults);
            Controls.AddRange(new Control[] { pnlSearchGrid, windowDockingArea1, _SearchFormUnpinnedTabAreaLeft, _SearchFormUnpinnedTabAreaRight,
                _SearchFormUnpinnedTabAreaTop, _SearchFormUnpinnedTabAreaBottom, ultraStatusBar2, ultraStatusBar1 });
            btnAdd.Click += (s, e) => { OnClickSelect(); OnClickOk(); };
            btnSearch.Click += (s, e) => OnClickSearch();
            btnNewSearch.Click += (s, e) => OnClickNewSearch();
            btnClearResults.Click += (s, e) => ClearResults();
            ugdSearchResults.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) { OnClickSelect(); OnClickOk(); } };
            AcceptButton = btnSearch;
            CancelButton = btnCancel;
        }

        public string AppCalledFrom { get; set; }

        internal IEnumerable<IEpiSearchPanel> SearchPanels => PanelsIn(this);

        private static IEnumerable<IEpiSearchPanel> PanelsIn(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                if (child is IEpiSearchPanel panel)
                    yield return panel;
                foreach (IEpiSearchPanel inner in PanelsIn(child))
                    yield return inner;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            SetFormSize();
            base.OnLoad(e);
        }

        protected virtual void OnClickSearch()
        {
        }

        /// <summary>Clears every panel's prompts and the results.</summary>
        protected virtual void OnClickNewSearch()
        {
            foreach (IEpiSearchPanel panel in SearchPanels)
                panel.ClearPrompts();
            ClearResults();
        }

        private void ClearResults()
        {
            (ugdSearchResults.DataSource as DataSet)?.Clear();
        }

        protected virtual void SetFormSize()
        {
            origFormHeight = Height;
        }

        protected virtual void ResetSize()
        {
        }

        /// <summary>Makes room for the results below the criteria.</summary>
        protected void unpinCriteriaPanel()
        {
            ResetSize();
        }

        /// <summary>The chosen result rows into returnDS.</summary>
        protected void OnClickSelect()
        {
            DataTable chosen = ((DataSet)ugdSearchResults.DataSource).Tables[0].Clone();
            foreach (DataRow row in ugdSearchResults.SelectedDataRows)
                chosen.ImportRow(row);
            returnDS.Reset();
            returnDS.Tables.Add(chosen);
        }

        protected void OnClickOk()
        {
            DialogResult = DialogResult.OK;
        }

        public void ClearEpiSearchColumns()
        {
            epiSearchColumns.Clear();
        }

        public void SetEpiSearchColumn(EpiSearchColumn column, bool last = false)
        {
            epiSearchColumns.Add(column);
        }

        protected void SetupColumnCaptions()
        {
            foreach (EpiSearchColumn column in epiSearchColumns)
                ugdSearchResults.DisplayLayout.Bands[0].Columns[column.ColumnName].Header.Caption = column.Caption;
        }

        /// <summary>Shows the registered search columns, in their order and widths, and hides the rest.</summary>
        protected void resetDefaultGridColumns()
        {
            UltraGridBand band = ugdSearchResults.DisplayLayout.Bands[0];
            foreach (UltraGridColumn column in band.Columns)
                column.Hidden = !epiSearchColumns.Any(c => c.ColumnName == column.Key);
            for (int i = 0; i < epiSearchColumns.Count; i++)
            {
                UltraGridColumn column = band.Columns[epiSearchColumns[i].ColumnName];
                column.Width = epiSearchColumns[i].Width;
                column.Header.VisiblePosition = i;
            }
        }
    }
}
