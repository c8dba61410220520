/*
 * Runs a search dialog for DynAttrValueSet records. OnClickSearch binds the results grid to the
 * list dataset or to the full dataset, chosen by the named search's mode, and fills that dataset
 * through the search engine. When exactly one row comes back and auto-select is on, it selects
 * that row and confirms. Otherwise it lays out the grid and activates the first row. The default
 * constructor attaches Enter and Leave handlers to the description box, and Dispose detaches them.
 * SetFormSize stores origFormHeight, and ResetSize builds on that stored height.
 */
using System;

namespace Erp.Adapters
{
    /// <summary>
    /// This is a Default Search Form.
    /// </summary>
    public class DynAttrValueSetSearchForm : Ice.Lib.Searches.EpiSearchBase
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Full dataset, used when the named search is not in list mode; the designer also binds
        /// the grid to it by default.
        /// </summary>
        private Erp.BO.DynAttrValueSetDataSet ds;
        /// <summary>
        /// List-mode dataset; OnClickNewSearch clears it after the base call.
        /// </summary>
        private Erp.BO.DynAttrValueSetListDataSet dsList;
        /// <summary>
        /// Criteria tabs; OnClickSearch reads the selected tab from it, and the constructor reaches
        /// the description box through it.
        /// </summary>
        private SearchTabPanel searchTabPanel1;

        public DynAttrValueSetSearchForm(Ice.Lib.Framework.Win2WebArgs args)
        {
            InitializeComponent();
            
        }

        public DynAttrValueSetSearchForm()
        {
            InitializeComponent();
            
            this.searchTabPanel1.basicPanel1.txtSetDescription.Enter += new System.EventHandler(this.txtSetDescription_Enter);
            this.searchTabPanel1.basicPanel1.txtSetDescription.Leave += new System.EventHandler(this.txtSetDescription_Leave);
        }

        protected override void OnClickSearch()
        {
            if(this.oSearchOptions.NamedSearch.SearchDSMode == Ice.Lib.Searches.SearchDataSetMode.ListMode)
            {
                //use the list dataset
                this.ugdSearchResults.DataSource = this.dsList;
                
                oSearchEngine.SearchIt(oSearchOptions, dsList);

                // Auto-select needs exactly one row, so with zero or several rows the user picks
                // from the grid. The return skips the grid layout steps below.
                if (this.dsList.Tables[0].Rows.Count == 1 && this.oSearchOptions.NamedSearch.AutoSelect)
                {
                    this.OnClickSelect();
                    this.OnClickOk();
                    return;
                }
            }
            else
            {
                this.ugdSearchResults.DataSource = this.ds;
                
                oSearchEngine.SearchIt(this.oSearchOptions, this.ds);

                if (this.ds.Tables[0].Rows.Count == 1 && this.oSearchOptions.NamedSearch.AutoSelect)
                {
                    this.OnClickSelect();
                    this.OnClickOk();
                    return;
                }
            }
            this.unpinCriteriaPanel();

            SetupColumnCaptions();
            resetDefaultGridColumns();

            // set which column is the default sorted column
            if (this.searchTabPanel1.searchTab.SelectedIndex == 0) 
            {
              // Only on the first tab (index 0): the column named by SortByColumn is moved to the
              // front of band 0.
              this.ugdSearchResults.DisplayLayout.Bands[0].Columns[this.oSearchOptions.SortByColumn].Header.VisiblePosition = 0;
              //if we got some results, acteivate them to populate Editors and Child Grids
              if (this.ugdSearchResults.Rows.Count > 0)
              {
                  this.ugdSearchResults.Rows[0].Activate();
              }
            }

            unpinCriteriaPanel();
        }

        protected override void ResetSize()
        {
            // Builds on the height that SetFormSize stored, so 355 becomes 555.
            Height = this.origFormHeight + 200;
        }

        protected override void OnClickNewSearch()
        {
            base.OnClickNewSearch();

            // The list dataset belongs to this form, so it is cleared here in addition to the base
            // reset.
            this.dsList.Clear();
        }

        protected override void SetFormSize()
        {
            /* 
             * Reset this base form size so the Search Form is not distorted.
             * Use this method to modify the size of the current search form.
             */
            this.Height = 355;
            this.Width = 615;
            //Only change the docking area size in [SetFormSize()], don't change it anywhere else!
            this.windowDockingArea1.Height = 300;

            // Must come after the Height assignment so that ResetSize adds to 355.
            origFormHeight = this.Height;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // If removing the handlers fails, a message with the form name is shown and
                // disposal still goes on to components and the base.
                try
                {
                    this.searchTabPanel1.basicPanel1.txtSetDescription.Leave -= new System.EventHandler(this.txtSetDescription_Leave);
                    this.searchTabPanel1.basicPanel1.txtSetDescription.Enter -= new System.EventHandler(this.txtSetDescription_Enter);
                }
                catch 
                {
                    Ice.Lib.EpiMessageBox.Show(Ice.Lib.Framework.EpiString.GetString("EventDeregError") + this.Name);
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DynAttrValueSetSearchForm));
            Infragistics.Win.UltraWinGrid.UltraGridBand band0 = new Infragistics.Win.UltraWinGrid.UltraGridBand("DynAttrValueSet", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Company");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("AttributeSetID");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Description");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ShortDescription");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("AttrClassID");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("AttributeSetHash");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SysRevID");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SysRowID");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn9 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("BitFlag");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn10 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("RowMod");
            this.ds = new Erp.BO.DynAttrValueSetDataSet();
            this.dsList = new Erp.BO.DynAttrValueSetListDataSet();
            this.searchTabPanel1 = new Erp.Adapters.SearchTabPanel();
            ((System.ComponentModel.ISupportInitialize)(this.returnDS)).BeginInit();
            this.pnlSearchCrit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbNamedSearch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraStatusBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraStatusBar2)).BeginInit();
            this.ultraStatusBar2.SuspendLayout();
            this.windowDockingArea1.SuspendLayout();
            this.dockableWindow1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugdSearchResults)).BeginInit();
            this.pnlSearchGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ds)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsList)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlSearchCrit
            // 
            this.pnlSearchCrit.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.pnlSearchCrit.Controls.Add(this.searchTabPanel1);
            this.pnlSearchCrit.Size = new System.Drawing.Size(604, 447);
            this.pnlSearchCrit.Controls.SetChildIndex(this.btnOptions, 0);
            this.pnlSearchCrit.Controls.SetChildIndex(this.searchTabPanel1, 0);
            this.pnlSearchCrit.Controls.SetChildIndex(this.btnAdd, 0);
            this.pnlSearchCrit.Controls.SetChildIndex(this.btnClearResults, 0);
            this.pnlSearchCrit.Controls.SetChildIndex(this.btnCancel, 0);
            this.pnlSearchCrit.Controls.SetChildIndex(this.btnSearch, 0);
            this.pnlSearchCrit.Controls.SetChildIndex(this.btnNewSearch, 0);
            this.pnlSearchCrit.Controls.SetChildIndex(this.cmbNamedSearch, 0);
            this.pnlSearchCrit.Controls.SetChildIndex(this.btnNamedSearch, 0);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.Location = new System.Drawing.Point(492, 54);
            // 
            // cmbNamedSearch
            // 
            ultraGridBand1.ColHeadersVisible = false;
            this.cmbNamedSearch.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.cmbNamedSearch.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.cmbNamedSearch.Sender = null;
            // 
            // ultraStatusBar1
            // 
            this.ultraStatusBar1.Location = new System.Drawing.Point(0, 293);
            this.ultraStatusBar1.Size = new System.Drawing.Size(604, 21);
            // 
            // btnNewSearch
            // 
            this.btnNewSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNewSearch.Location = new System.Drawing.Point(492, 102);
            // 
            // btnSearch
            // 
            this.btnSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSearch.Location = new System.Drawing.Point(492, 78);
            // 
            // btnClearResults
            // 
            this.btnClearResults.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClearResults.Location = new System.Drawing.Point(492, 126);
            // 
            // ultraDockManager1
            // 
            this.ultraDockManager1.DefaultGroupSettings.ForceSerialization = true;
            this.ultraDockManager1.DefaultPaneSettings.ForceSerialization = true;
            // 
            // ultraStatusBar2
            // 
            this.ultraStatusBar2.Location = new System.Drawing.Point(0, 268);
            this.ultraStatusBar2.Size = new System.Drawing.Size(604, 25);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(492, 174);
            // 
            // btnOptions
            // 
            this.btnOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOptions.Location = new System.Drawing.Point(492, 150);
            // 
            // _SearchFormUnpinnedTabAreaLeft
            // 
            this._SearchFormUnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this._SearchFormUnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 268);
            // 
            // _SearchFormUnpinnedTabAreaRight
            // 
            this._SearchFormUnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._SearchFormUnpinnedTabAreaRight.Location = new System.Drawing.Point(604, 0);
            this._SearchFormUnpinnedTabAreaRight.Size = new System.Drawing.Size(0, 268);
            // 
            // _SearchFormUnpinnedTabAreaTop
            // 
            this._SearchFormUnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._SearchFormUnpinnedTabAreaTop.Size = new System.Drawing.Size(604, 0);
            // 
            // _SearchFormUnpinnedTabAreaBottom
            // 
            this._SearchFormUnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._SearchFormUnpinnedTabAreaBottom.Location = new System.Drawing.Point(0, 268);
            this._SearchFormUnpinnedTabAreaBottom.Size = new System.Drawing.Size(604, 0);
            // 
            // windowDockingArea1
            // 
            this.windowDockingArea1.Dock = System.Windows.Forms.DockStyle.Top;
            this.windowDockingArea1.Size = new System.Drawing.Size(604, 468);
            // 
            // dockableWindow1
            // 
            this.dockableWindow1.Size = new System.Drawing.Size(604, 465);
            // 
            // ugdSearchResults
            // 
            this.ugdSearchResults.DataSource = this.ds;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Hidden = true;
            ultraGridColumn1.Width = 138;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridColumn4.Header.VisiblePosition = 3;
            ultraGridColumn5.Header.VisiblePosition = 4;
            ultraGridColumn6.Header.VisiblePosition = 5;
            ultraGridColumn7.Header.VisiblePosition = 7;
            ultraGridColumn8.Header.VisiblePosition = 8;
            ultraGridColumn9.Header.VisiblePosition = 9;
            ultraGridColumn10.Header.VisiblePosition = 6;
            ultraGridColumn10.Hidden = true;
            ultraGridColumn10.Width = 100;
            band0.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn5,
            ultraGridColumn6,
            ultraGridColumn7,
            ultraGridColumn8,
            ultraGridColumn9,
            ultraGridColumn10});
            this.ugdSearchResults.DisplayLayout.BandsSerializer.Add(band0);
            this.ugdSearchResults.DisplayLayout.MaxBandDepth = 1;
            this.ugdSearchResults.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.ugdSearchResults.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ugdSearchResults.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.ugdSearchResults.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.ugdSearchResults.DisplayLayout.Override.ExpansionIndicator = Infragistics.Win.UltraWinGrid.ShowExpansionIndicator.Never;
            this.ugdSearchResults.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            this.ugdSearchResults.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.None;
            this.ugdSearchResults.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.ugdSearchResults.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ugdSearchResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ugdSearchResults.Size = new System.Drawing.Size(604, 0);
            this.ugdSearchResults.TabIndex = 100;
            // 
            // pnlSearchGrid
            // 
            this.pnlSearchGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSearchGrid.Size = new System.Drawing.Size(604, 0);
            this.pnlSearchGrid.Controls.SetChildIndex(this.ugdSearchResults, 0);
            // 
            // ds
            // 
            this.ds.DataSetName = "DynAttrValueSetDataSet";
            this.ds.Locale = new System.Globalization.CultureInfo("en-US");
            this.ds.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // dsList
            // 
            this.dsList.DataSetName = "DynAttrValueSetListDataSet";
            this.dsList.Locale = new System.Globalization.CultureInfo("en-US");
            this.dsList.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // searchTabPanel1
            // 
            this.searchTabPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.searchTabPanel1.EpiGuid = "494a4b0f-1ada-4fe9-8fcd-2a730bd5b075";
            this.searchTabPanel1.Location = new System.Drawing.Point(40, 36);
            this.searchTabPanel1.Name = "searchTabPanel1";
            this.searchTabPanel1.Size = new System.Drawing.Size(438, 240);
            this.searchTabPanel1.TabIndex = 8;
            // 
            // DynAttrValueSetSearchForm
            // 
            this.ClientSize = new System.Drawing.Size(604, 314);
            this.Name = "DynAttrValueSetSearchForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.ultraStatusBar1.SetStatusBarText(this, "23");
            ((System.ComponentModel.ISupportInitialize)(this.returnDS)).EndInit();
            this.pnlSearchCrit.ResumeLayout(false);
            this.pnlSearchCrit.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbNamedSearch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraStatusBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraStatusBar2)).EndInit();
            this.ultraStatusBar2.ResumeLayout(false);
            this.windowDockingArea1.ResumeLayout(false);
            this.dockableWindow1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugdSearchResults)).EndInit();
            this.pnlSearchGrid.ResumeLayout(false);
            this.pnlSearchGrid.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ds)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsList)).EndInit();
            this.ResumeLayout(false);

        }

        private void txtSetDescription_Enter(object sender, System.EventArgs e)
        {
            // Clearing AcceptButton while the description box has focus stops the Enter key from
            // clicking Search there.
            this.AcceptButton = null;
        }

        private void txtSetDescription_Leave(object sender, System.EventArgs e)
        {
            // Restores btnSearch as the default button once focus leaves the description box.
            this.AcceptButton = btnSearch;
        }

    }

}
