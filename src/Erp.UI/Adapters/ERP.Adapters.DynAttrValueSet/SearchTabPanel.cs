/*
 * Builds the criteria area of the search dialog: a tab control with one Basic page, which a
 * BasicPanel fills. The tab control and the panel are public so the search form can read the
 * selected tab index and reach the description box. Dispose frees the designer container before
 * the base class.
 */
namespace Erp.Adapters
{
    /// <summary>
    /// This a Default Search Tab Panel.  This Tab Panel's purpose is to hold all your search
    /// criterias.
    /// </summary>
    public class SearchTabPanel : Ice.Lib.Searches.EpiSearchTabPanel
    {
        #region Form Declared Variables
        /// <summary>
        /// Search Tab Control that houses the basic tab page.
        /// </summary>
        public Ice.Lib.Framework.EpiTabControl searchTab;
        
        /// <summary>
        /// Basic Tab Page that houses the basic search criteria.
        /// </summary>
        private Ice.Lib.Framework.EpiTabPage etpBasic;

        /// <summary>
        /// Docked to fill the Basic page, so it takes that page's size of 434 by 214.
        /// </summary>
        public BasicPanel basicPanel1;

        private System.ComponentModel.IContainer components;
        #endregion

        public SearchTabPanel()
        {
            InitializeComponent();
        }
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchTabPanel));
            this.etpBasic = new Ice.Lib.Framework.EpiTabPage();
            this.basicPanel1 = new Erp.Adapters.BasicPanel();
            this.searchTab = new Ice.Lib.Framework.EpiTabControl();
            this.etpBasic.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.searchTab)).BeginInit();
            this.searchTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // etpBasic
            // 
            this.etpBasic.Controls.Add(this.basicPanel1);
            this.etpBasic.EpiGuid = "535644cf-cd62-45e9-8bf6-8d3d985230ed";
            this.etpBasic.Location = new System.Drawing.Point(2, 24);
            this.etpBasic.Name = "etpBasic";
            this.etpBasic.Size = new System.Drawing.Size(434, 214);
            // 
            // basicPanel1
            // 
            this.basicPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.basicPanel1.EpiGuid = "2657f6ca-f0b2-4294-8cb9-bee1c1ca5417";
            this.basicPanel1.Location = new System.Drawing.Point(0, 0);
            this.basicPanel1.Name = "basicPanel1";
            this.basicPanel1.Size = new System.Drawing.Size(434, 214);
            this.basicPanel1.TabIndex = 0;
            // 
            // searchTab
            // 
            this.searchTab.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.searchTab.Controls.Add(this.etpBasic);
            this.searchTab.EpiGuid = "56e88df7-3b17-4b7a-9981-776d867eef8d";
            this.searchTab.Location = new System.Drawing.Point(0, 0);
            this.searchTab.Name = "searchTab";
            this.searchTab.SelectedIndex = 0;
            this.searchTab.Size = new System.Drawing.Size(438, 240);
            this.searchTab.TabIndex = 0;
            ultraTab1.TabPage = this.etpBasic;
            resources.ApplyResources(ultraTab1, "ultraTab1");
            ultraTab1.ForceApplyResources = "";
            this.searchTab.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1});
            this.searchTab.TabStop = true;
            this.searchTab.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // SearchTabPanel
            // 
            this.Controls.Add(this.searchTab);
            this.Name = "SearchTabPanel";
            this.Size = new System.Drawing.Size(438, 240);
            this.etpBasic.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.searchTab)).EndInit();
            this.searchTab.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
