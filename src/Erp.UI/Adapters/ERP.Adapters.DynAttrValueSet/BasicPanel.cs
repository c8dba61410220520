/*
 * Builds the search criteria for a list search from a sort-column combo, a "starts with" text box
 * and a multiline description box. On the first Load after the panel sits inside a top-level
 * control, InitPanel fills the combo from the in-memory SortByColumns table and the calling
 * application name is stored in whoCalled. BuildWhereClause then reads the selected combo row,
 * writes the sort column and direction onto the SearchOptions, and stores the string from
 * CreateWhereClause in the tables hashtable under a key chosen by the data set mode. ClearPrompts
 * empties the three inputs.
 */
using System;
using System.Collections;
using System.ComponentModel;

using Ice.Lib.Framework;
using Ice.Lib.Searches;


namespace Erp.Adapters
{
    public class BasicPanel : EpiBasePanel, IEpiSearchPanel
    {
        public bool isListDataSetPanel { get { return isListDS; } }

        private bool isListDS = true;
		
		#region User-Defined Code	
		/// <summary>
		/// Holds one row per sortable column: Column is the value passed on as the sort column,
		/// Display is the localized text shown in the combo, and SortOrder is the descending flag
		/// copied to the options.
		/// </summary>
		internal System.Data.DataTable SortByColumns = new System.Data.DataTable();
		#endregion
        public BasicPanel()
        {
            InitializeComponent();
            this.Load += new EventHandler(BasicPanel_Load);
        }

        private void BasicPanel_Load(object sender, System.EventArgs e)
        {
            // TopLevelControl is null until the panel is hosted in a form, and Load can fire
            // again; the flag makes sure InitPanel runs once, since adding the same DataTable
            // columns a second time throws a DuplicateNameException.
            if (!combosLoaded && TopLevelControl != null)
            {
                InitPanel();
                combosLoaded = true;
                if (TopLevelControl is Ice.Lib.Searches.EpiSearchBase)
                {
                    whoCalled = ((Ice.Lib.Searches.EpiSearchBase)(TopLevelControl)).AppCalledFrom;
                }
                else if (TopLevelControl.GetType().GetInterface("INamedSearchForm") != null)
                {
                   whoCalled = ((Ice.Lib.Searches.INamedSearchForm)(TopLevelControl)).AppCalledFrom;
                }
            }
        }

        /// <summary>
        /// Initialize the panel components.
        /// </summary>
        protected virtual void InitPanel()
        {
            //Setup Sort By columns
            SortByColumns.Columns.Add("Column", typeof(string));
            SortByColumns.Columns.Add("Display", typeof(string));
            SortByColumns.Columns.Add("SortOrder", typeof(bool));
            SortByColumns.Rows.Add(new object[] { "Description", EpiString.GetString("Description"), false });
            SortByColumns.Rows.Add(new object[] { "ShortDescription", EpiString.GetString("ShortDescription"), false });
            // Sorting the view on Display lists the localized names alphabetically, whatever order
            // the rows were added in.
            SortByColumns.DefaultView.Sort = "Display";
            cmbSortBy1.DataSource = SortByColumns.DefaultView;
            cmbSortBy1.DisplayMember = "Display";
            cmbSortBy1.ValueMember = "Column";
            cmbSortBy1.SetColumnFilter(new string[] { "Display" });
        }


        /// <summary>
        /// Create and return the where clause for this panel on the given opts object
        /// </summary>
        /// <param name="opts">SearchOptions object</param>
        public Hashtable BuildWhereClause(SearchOptions opts, Hashtable tables)
        {
            // These defaults from the options stand when no combo row is selected.
            string currentSortByColumn = opts.StartsWithColumn;
            string targetTable = opts.PrimaryTableName;

            if (cmbSortBy1.SelectedRow != null)
            {
                currentSortByColumn = cmbSortBy1.SelectedRow.Cells["Column"].Value.ToString();
                // Both rows InitPanel adds set SortOrder to false, so either choice sorts
                // ascending.
                opts.SortDescending = (bool)cmbSortBy1.SelectedRow.Cells["SortOrder"].Value;
            }

            // Set the SortByColumn to the currently selected column
            opts.SortByColumn = currentSortByColumn;

            string whereClause = CreateWhereClause(currentSortByColumn, txtStartWith1.Text, txtSetDescription.Text);
            // In NoDataSet mode the clause always goes under the BaseList key; otherwise it only
            // replaces an existing entry for the primary table, and nothing is stored if that key
            // is absent.
            if (opts.DataSetMode == DataSetMode.NoDataSet)
            {
                //hack alert!
                //Have to special case NoDataSet nomenclature to BaseList
                tables["BaseList"] = whereClause;
            }
            else
            {
                if (tables.Contains(targetTable))
                {
                    tables[targetTable] = whereClause;
                }
            }
            return tables;
        }

        /// <summary>
        /// Helper function that returns a string representing the a where clause.
        /// </summary>
        /// <param name="primaryColumn">The primary column of the where clause.</param>
        /// <param name="startsWith">The value to use.</param>
        /// <param name="setDescription">The value to use.</param>
        /// <returns>The finished where clause.</returns>
        internal static string CreateWhereClause(string primaryColumn, string startsWith, string setDescription)
        {   

            System.Text.StringBuilder whereClauseBuilder = new System.Text.StringBuilder();

            // Single quotes are doubled inside the literal, e.g. column Description with input
            // O'Neil gives "Description >= 'O''Neil'".
            if (!String.IsNullOrEmpty(startsWith))
            {
				whereClauseBuilder.AppendFormat("{0} >= '{1}'", primaryColumn, startsWith.Replace("'", "''"));
            }

            if (!string.IsNullOrEmpty(setDescription))
            {
                // The multiline box can hold CRLF pairs; they are reduced to LF before quoting,
                // and the text is always matched against Description, not the sort column.
                setDescription = setDescription.Replace("\r\n", "\n");				
                setDescription = setDescription.Replace("'", "''");
                AddToWhereClause(whereClauseBuilder, string.Format("CONTAINS(Description,'{0}')", setDescription));
            }

            // Make sure there is SOME WHERE clause
            if (whereClauseBuilder.Length == 0)
            {
                // Fallback criterion, so the clause is not empty when both inputs are blank.
                AddToWhereClause(whereClauseBuilder, "AttributeSetID > 0");
            }

			// Be polite and don't raise the Exception if somebody forgot .BySomething
            if (whereClauseBuilder.Length > 0 && !String.IsNullOrEmpty(primaryColumn))
            {
                // Example: column Description, start A and description red give "Description >=
                // 'A' AND CONTAINS(Description,'red') BY Description".
                whereClauseBuilder.AppendFormat(" BY {0}", primaryColumn);
            }
            
            return whereClauseBuilder.ToString();
        }

        /// <summary>
        /// Adds a new criteria onto the end of the existing where clause, separated by an " AND " string
        /// </summary>
        /// <param name="newCriteria">Where clause criteria to add to where clause</param>
        private static void AddToWhereClause(System.Text.StringBuilder whereClauseBuilder, string newCriteria)
        {
            // Only criteria after the first get the " AND " separator.
            if (whereClauseBuilder.Length == 0)
            {
                whereClauseBuilder.Append(newCriteria);
            }
            else
            {
                whereClauseBuilder.Append(" AND " + newCriteria);
            }
        }

        /// <summary>
        /// Clear all panel prompts.
        /// </summary>
        public void ClearPrompts()
        {
            cmbSortBy1.Value = "";
            txtStartWith1.Text = "";
            txtSetDescription.Text = "";
        }
        
        
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // A failed unsubscribe shows a localized message naming the panel instead of
                    // throwing, so the components still get disposed.
                    this.Load -= new EventHandler(BasicPanel_Load);
                }
                catch
                {
                    Ice.Lib.EpiMessageBox.Show(EpiString.GetString("EventDeregError") + this.Name);
                }
                
                if (components != null)
                    components.Dispose();
            } 
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		public EpiGroupBox grpBasic;

		public EpiTextBox txtStartWith1;

		private EpiLabel lblStartsWith1;

		private EpiLabel lblSortBy1;

		public EpiUltraCombo cmbSortBy1;

		private EpiGroupBox grpSetDescription;

		public EpiTextBox txtSetDescription;

		/// <summary>
		/// Set during the first Load from the host form's AppCalledFrom; stays null if the host is
		/// neither search type.
		/// </summary>
		public string whoCalled;

		/// <summary>
		/// Guards InitPanel in BasicPanel_Load so the sort table is built only once.
		/// </summary>
		private bool combosLoaded;
		
		/// <summary>
		/// The sort combo is a DropDownList, so only rows from SortByColumns can be chosen, and the
		/// description box is multiline, which is why CreateWhereClause normalizes line breaks.
		/// </summary>
		private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BasicPanel));
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			this.grpBasic = new global::Ice.Lib.Framework.EpiGroupBox();
			this.txtStartWith1 = new global::Ice.Lib.Framework.EpiTextBox();
			this.lblStartsWith1 = new global::Ice.Lib.Framework.EpiLabel();
			this.lblSortBy1 = new global::Ice.Lib.Framework.EpiLabel();
			this.cmbSortBy1 = new global::Ice.Lib.Framework.EpiUltraCombo();
			this.grpSetDescription = new global::Ice.Lib.Framework.EpiGroupBox();
			this.txtSetDescription = new global::Ice.Lib.Framework.EpiTextBox();
			((System.ComponentModel.ISupportInitialize)(this.grpBasic)).BeginInit();
			this.grpBasic.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtStartWith1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbSortBy1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grpSetDescription)).BeginInit();
			this.grpSetDescription.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtSetDescription)).BeginInit();
			this.SuspendLayout();
			// 
			// grpBasic
			// 
			this.grpBasic.Controls.Add(this.txtStartWith1);
			this.grpBasic.Controls.Add(this.lblStartsWith1);
			this.grpBasic.Controls.Add(this.lblSortBy1);
			this.grpBasic.Controls.Add(this.cmbSortBy1);
			this.grpBasic.EpiGuid = "1b401b54-d85f-4d69-9958-cd203d9bb21c";
			this.grpBasic.Location = new System.Drawing.Point(6, 6);
			this.grpBasic.Name = "grpBasic";
			this.grpBasic.Size = new System.Drawing.Size(414, 85);
			this.grpBasic.TabIndex = 0;
			resources.ApplyResources(this.grpBasic, "grpBasic");
			// 
			// txtStartWith1
			// 
			resources.ApplyResources(appearance1, "appearance1");
			this.txtStartWith1.Appearance = appearance1;
			this.txtStartWith1.AutoSize = false;
			this.txtStartWith1.EpiGuid = "74433a45-f153-4c6a-9ebe-530bb392aeca";
			this.txtStartWith1.EpiLabel = "lblStartsWith1";
			this.txtStartWith1.Location = new System.Drawing.Point(138, 48);
			this.txtStartWith1.Name = "txtStartWith1";
			this.txtStartWith1.Size = new System.Drawing.Size(216, 21);
			this.txtStartWith1.TabIndex = 3;
			// 
			// lblStartsWith1
			// 
			resources.ApplyResources(appearance2, "appearance2");
			this.lblStartsWith1.Appearance = appearance2;
			this.lblStartsWith1.EpiGuid = "d68e17b4-bd79-493b-b81c-bee8997220b4";
			this.lblStartsWith1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.lblStartsWith1.Location = new System.Drawing.Point(28, 48);
			this.lblStartsWith1.Name = "lblStartsWith1";
			this.lblStartsWith1.Size = new System.Drawing.Size(109, 20);
			this.lblStartsWith1.TabIndex = 2;
			resources.ApplyResources(this.lblStartsWith1, "lblStartsWith1");
			// 
			// lblSortBy1
			// 
			resources.ApplyResources(appearance3, "appearance3");
			this.lblSortBy1.Appearance = appearance3;
			this.lblSortBy1.EpiGuid = "0fb8682a-f204-4a79-a330-640b289af719";
			this.lblSortBy1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.lblSortBy1.Location = new System.Drawing.Point(28, 24);
			this.lblSortBy1.Name = "lblSortBy1";
			this.lblSortBy1.Size = new System.Drawing.Size(109, 20);
			this.lblSortBy1.TabIndex = 0;
			resources.ApplyResources(this.lblSortBy1, "lblSortBy1");
			// 
			// cmbSortBy1
			// 
			this.cmbSortBy1.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
			this.cmbSortBy1.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
			this.cmbSortBy1.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Rounded1;
			ultraGridBand1.ColHeadersVisible = false;
			ultraGridBand1.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
			ultraGridBand1.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
			this.cmbSortBy1.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
			this.cmbSortBy1.EpiGuid = "1e69eef0-c525-4fe9-80ef-5896972802ac";
			this.cmbSortBy1.EpiLabel = "lblSortBy1";
			this.cmbSortBy1.Location = new System.Drawing.Point(138, 24);
			this.cmbSortBy1.Name = "cmbSortBy1";
			this.cmbSortBy1.RetrieveOnActivate = false;
			this.cmbSortBy1.Size = new System.Drawing.Size(216, 22);
			this.cmbSortBy1.TabIndex = 1;
			// 
			// grpSetDescription
			// 
			this.grpSetDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.grpSetDescription.Controls.Add(this.txtSetDescription);
			this.grpSetDescription.EpiGuid = "33c5e88c-e156-472d-9b82-38c195f5d947";
			this.grpSetDescription.Location = new System.Drawing.Point(6, 97);
			this.grpSetDescription.Name = "grpSetDescription";
			this.grpSetDescription.Size = new System.Drawing.Size(414, 91);
			this.grpSetDescription.TabIndex = 1;
			resources.ApplyResources(this.grpSetDescription, "grpSetDescription");
			// 
			// txtSetDescription
			// 
			this.txtSetDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			resources.ApplyResources(appearance4, "appearance4");
			this.txtSetDescription.Appearance = appearance4;
			this.txtSetDescription.AutoSize = false;
			this.txtSetDescription.EpiGuid = "e33f7952-dc58-4891-acd6-9d382aadca94";
			this.txtSetDescription.Location = new System.Drawing.Point(138, 25);
			this.txtSetDescription.Multiline = true;
			this.txtSetDescription.Name = "txtSetDescription";
			this.txtSetDescription.Size = new System.Drawing.Size(216, 48);
			this.txtSetDescription.TabIndex = 0;
			this.txtSetDescription.WordWrap = false;
			// 
			// BasicPanel
			// 
			this.Controls.Add(this.grpSetDescription);
			this.Controls.Add(this.grpBasic);
			this.Name = "BasicPanel";
			this.Size = new System.Drawing.Size(426, 200);
			this.Controls.SetChildIndex(this.grpBasic, 0);
			this.Controls.SetChildIndex(this.grpSetDescription, 0);
			((System.ComponentModel.ISupportInitialize)(this.grpBasic)).EndInit();
			this.grpBasic.ResumeLayout(false);
			this.grpBasic.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtStartWith1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbSortBy1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grpSetDescription)).EndInit();
			this.grpSetDescription.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.txtSetDescription)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }
		#endregion
    }
}
