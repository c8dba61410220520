/*
 * Wraps the WCF proxy for the DynAttrValueSet business object so that a client form can create,
 * read, search, validate and save attribute value sets, and update inventory attributes.
 * OnCreateImpl builds the proxy and stores it in dynAttrValueSetBO; every other service call goes
 * through that field. The datasets are kept on the adapter, created lazily on first read, and
 * passed to the proxy by reference: the record-level set is used by the GetNew, MasterUpdate and
 * Update calls, and the two inventory parameter sets are used by both
 * GetInventoryDynAttrValueParams and UpdateInventoryAttributes. Most public methods follow the
 * same pattern: OnBeforeAdapterMethod may veto the call, then the proxy is called, then
 * OnAfterAdapterMethod runs, and a bool is returned. Search runs through setDefaultSearchForm and
 * FormatGridColumns, and through OnGetRows and OnGetList for paged data.
 */
using System;
using System.Collections;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;

using Ice.Lib;
using Ice.Lib.ExtendedProps;
using Ice.Lib.Framework;
using Ice.Lib.Searches;
using Ice.Lib.Customization;
using Ice.Lib.ExceptionHandler;
using Ice.Lib.Adapters;
using Ice.BO;

using Epicor.ServiceModel.Channels;


namespace Erp.Adapters
{
    public class DynAttrValueSetAdapter:Ice.Lib.Framework.EpiBaseAdapter, Ice.Lib.Adapters.IEpiAdapter, Ice.Lib.Adapters.ISearch
    {
        /// <summary>
        /// Backing field for the inventory attribute parameters dataset; it stays null until the
        /// property below is first read.
        /// </summary>
        private Erp.BO.InventoryDynAttrValueParamsDataSet _inventoryDynAttrValueParamsData;
        /// <summary>
        /// Creates the dataset on first access and applies security extended properties once. The
        /// cached instance is then reused, so the dataset given to GetInventoryDynAttrValueParams
        /// is the same one that UpdateInventoryAttributes later sends.
        /// </summary>
        private Erp.BO.InventoryDynAttrValueParamsDataSet inventoryDynAttrValueParamsData
        {
            get
            {
                if (_inventoryDynAttrValueParamsData == null)
                {
                    _inventoryDynAttrValueParamsData = new Erp.BO.InventoryDynAttrValueParamsDataSet();
                    setDSExtendedPropsForSecurity(_inventoryDynAttrValueParamsData);
                }
                return _inventoryDynAttrValueParamsData;
            }
        }

        /// <summary>
        /// Backing field for the inventory transaction parameters dataset, created lazily by the
        /// property below.
        /// </summary>
        private Erp.BO.InvTransParamsDataSet _invTransParamsData;
        /// <summary>
        /// Lazy creation follows the same rule as inventoryDynAttrValueParamsData: one instance per
        /// adapter, with security properties applied once, shared by the inventory get and update
        /// calls.
        /// </summary>
        private Erp.BO.InvTransParamsDataSet invTransParamsData
        {
            get
            {
                if (_invTransParamsData == null)
                {
                    _invTransParamsData = new Erp.BO.InvTransParamsDataSet();
                    setDSExtendedPropsForSecurity(_invTransParamsData);
                }
                return _invTransParamsData;
            }
        }

        /// <summary>
        /// Public read-only access to the cached parameters instance; reading it creates the
        /// dataset if it does not exist yet.
        /// </summary>
        public Erp.BO.InventoryDynAttrValueParamsDataSet InventoryDynAttrValueParamsData
        {
            get 
            {
                return this.inventoryDynAttrValueParamsData; 
            }
        }

        /// <summary>
        /// Public read-only access to the cached transaction parameters instance; it is also
        /// created on first read.
        /// </summary>
        public Erp.BO.InvTransParamsDataSet InvTransParamsData
        {
            get 
            {
                return this.invTransParamsData; 
            }
        }

        /// <summary>
        /// Table name that the base search machinery uses for this business object.
        /// </summary>
        protected override string primaryTable
        {
            get { return "DynAttrValueSet"; }
        }

        /// <summary>
        /// Key column of the primary table, which is the integer used by OnGetByID and
        /// OnDeleteByID.
        /// </summary>
        protected override string primaryColumn
        {
            get { return "AttributeSetID"; }
        }

        protected override string startsWithColumn
        {
            get { return "AttributeSetID"; }
        }

        /// <summary>
        ///E.g. PartNum LIKE 'ABC%'  --  PartNum is like
        /// </summary>
        protected override string like
        {
            // Table-qualified column used for "starts with" filtering, so a typed prefix such as
            // 12 filters on DynAttrValueSet.AttributeSetID LIKE '12%'.
            get { return "DynAttrValueSet.AttributeSetID"; }
        }

        protected override string searchFormName
        {
            get { return EpiString.GetString("DefaultSearchTitle"); }
        }

        /// <summary>
        /// Creates the dedicated search form and then lays out its columns; FormatGridColumns must
        /// run after the form exists because it sets oSearchForm.Text.
        /// </summary>
        protected override void setDefaultSearchForm(SearchOptions opts)
        {
            this.oSearchForm = new DynAttrValueSetSearchForm();
            this.FormatGridColumns(opts);
        }

        public override void FormatGridColumns(SearchOptions opts)
        {
            // The title is set for any search form, but the columns are only defined when the form
            // is the dedicated type.
            this.oSearchForm.Text = Ice.Lib.Framework.EpiString.GetString("AttributeSetSearch");

            // ***
            //      Since only the supplied DynAttrValueSetSearchForm is currently set up to use EpiSearchColumn format
            //      then we will do this if statement
            // ***
            if (oSearchForm is DynAttrValueSetSearchForm) {
                // Clears the existing columns first so that calling this again does not add
                // duplicates.
                oSearchForm.ClearEpiSearchColumns();
                // ***
                //      Create your EpiSearchColumns here.  You can add as many as you wish
                //      Evaluation of which EpiSearchColumns  that are displayed are evaluated in order
                //      of First EpiSearchColumn added to the form is displayed first .... the last one
                //      is hidden from view ... this allows you to optimize your own width for each column
                //      first parameter is the DataBase column name
                //      second parameter is the Text that appears in the column header
                //      third parameter is the width of the column in pixels
                // ***
                ArrayList searchColumns = new ArrayList();
                // Each column takes a database column name, localized header text and a width in
                // pixels.
                EpiSearchColumn colShortDescription =           new EpiSearchColumn("ShortDescription",                      EpiString.GetString("ShortDescription"), 100);
                EpiSearchColumn colDescription =           new EpiSearchColumn("Description",                      EpiString.GetString("Description"), 100);
                EpiSearchColumn colAttributeSetID =           new EpiSearchColumn("AttributeSetID",                      EpiString.GetString("ID"), 70);


                // Display order is ShortDescription, Description, then AttributeSetID.
                searchColumns.AddRange(new object[] { colShortDescription, colDescription, colAttributeSetID});
                for (int i = 0; i < searchColumns.Count; i++)
                {
                    // Only the final entry gets the true flag; with three columns that is i == 2,
                    // the AttributeSetID column.
                    if (i == searchColumns.Count - 1)
                        oSearchForm.SetEpiSearchColumn((Ice.Lib.Searches.EpiSearchColumn)searchColumns[i], true); // this is the last one so indicate that
                    else
                        oSearchForm.SetEpiSearchColumn((Ice.Lib.Searches.EpiSearchColumn)searchColumns[i]);
                }
            }
        }

        /// <summary>
        /// Loads one set by its integer AttributeSetID and returns the proxy's dataset directly.
        /// </summary>
        protected override System.Data.DataSet OnGetByID(int ID)
        {
            return dynAttrValueSetBO.GetByID(ID);
        }

        /// <summary>
        /// Deletes on the server by key without touching the local datasets.
        /// </summary>
        protected override void OnDeleteByID(int ID)
        {
            dynAttrValueSetBO.DeleteByID(ID);
        }
        
        /// <summary>
        /// Requires exactly four where clauses, mapped by position to the proxy's GetRows
        /// arguments; any other count throws TargetParameterCountException before the server is
        /// called. Paging comes from opts.PageSize and opts.AbsolutePage, and MorePages is set by
        /// the proxy.
        /// </summary>
        protected override System.Data.DataSet OnGetRows(Ice.Lib.Searches.SearchOptions opts, out bool MorePages, params string[] whereClauses)
        {
            // Here we make a call to the BO to retreive an updated data set based on the where clauses passed in
            if (whereClauses.Length != 4)
            {
                throw new TargetParameterCountException();
            }   
           
            return dynAttrValueSetBO.GetRows(whereClauses[0], whereClauses[1], whereClauses[2], whereClauses[3], opts.PageSize, opts.AbsolutePage, out MorePages);
        }

        /// <summary>
        /// A single where clause with the same paging values returns the lighter list dataset.
        /// </summary>
        protected override System.Data.DataSet OnGetList(string whereClause, Ice.Lib.Searches.SearchOptions opts, out bool MorePages)
        {
            // here we make a call to the BO to retreive the updated Recordset of DynAttrValueSets
            // The calling convention does not use the opts because we do not expose a parent/child 
            // portion of this impl.  If we did, options would be used to set parent struct values.
            return dynAttrValueSetBO.GetList(whereClause, opts.PageSize, opts.AbsolutePage, out MorePages);
        }

        /// <summary>
        /// Sends the whole record-level dataset, so every pending row change in it goes to the
        /// server together.
        /// </summary>
        protected override void OnUpdate()
        {
            dynAttrValueSetBO.Update(dynAttrValueSetData);
        }

        protected override void OnDelete()
        {
            dynAttrValueSetBO.Update(dynAttrValueSetData);
        }

        #region Adapter Method Implementation

        #region WCF ServiceImplementation Methods
        /// <summary>
        /// Unlike the methods further down, this one rethrows proxy exceptions to the caller
        /// instead of showing them, so it only returns false when OnBeforeAdapterMethod vetoes the
        /// call.
        /// </summary>
        public bool GetNewDynAttrValueSet()
        {
            bool allOK = true;
            try
            {
                if (OnBeforeAdapterMethod("GetNewDynAttrValueSet"))
                {
                    dynAttrValueSetBO.GetNewDynAttrValueSet(dynAttrValueSetData); 
                    OnAfterAdapterMethod("GetNewDynAttrValueSet");
                }
                else
                    allOK = false;
            }
            catch
            {
                allOK = false;
                throw;
            }
            return allOK;
        }

        protected override void onBOConnect()
        {
        }

        /// <summary>
        /// Asks the server to add a new attribute value to dynAttrValueSetData for the record named
        /// by schema, table and SysRowID under the given attribute class; exceptions propagate like
        /// in GetNewDynAttrValueSet.
        /// </summary>
        public bool GetNewDynAttrValue(string relatedToSchemaName, string relatedToTableName, System.Guid relatedToSysRowID, string attrClassID)
        {
            bool allOK = true;
            try
            {
                if (OnBeforeAdapterMethod("GetNewDynAttrValue"))
                {
                                        dynAttrValueSetBO.GetNewDynAttrValue(dynAttrValueSetData,relatedToSchemaName,relatedToTableName,relatedToSysRowID,attrClassID);
 
                    OnAfterAdapterMethod("GetNewDynAttrValue");
                }
                else
                    allOK = false;
            }
            catch
            {
                allOK = false;
                throw;
            }
            return allOK;
        }

        /// <summary>
        /// Adds a language description row for the given set id to dynAttrValueSetData; a veto
        /// returns false and exceptions are rethrown.
        /// </summary>
        public bool GetNewDynAttrValueSetLangDesc(int attributeSetID)
        {
            bool allOK = true;
            try
            {
                if (OnBeforeAdapterMethod("GetNewDynAttrValueSetLangDesc"))
                {
                                        dynAttrValueSetBO.GetNewDynAttrValueSetLangDesc(dynAttrValueSetData,attributeSetID);
 
                    OnAfterAdapterMethod("GetNewDynAttrValueSetLangDesc");
                }
                else
                    allOK = false;
            }
            catch
            {
                allOK = false;
                throw;
            }
            return allOK;
        }

        /// <summary>
        /// The caller's dataset is passed by ref, so the proxy may replace it with template
        /// defaults. A proxy exception is shown in ExceptionBox and becomes false, and
        /// OnAfterAdapterMethod still runs because it sits outside the try.
        /// </summary>
        public bool GetDefaultsFromSelectedTemplate(ref System.Data.DataSet modifiedDynAttrValueDS, int templateAttributeSetID)
        {
            bool allOK = true;
            if (OnBeforeAdapterMethod("GetDefaultsFromSelectedTemplate"))
            {
                try
                {
                                        dynAttrValueSetBO.GetDefaultsFromSelectedTemplate(ref modifiedDynAttrValueDS,templateAttributeSetID);
 
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex);
                    allOK = false;
                }
                OnAfterAdapterMethod("GetDefaultsFromSelectedTemplate"); 
            }
            else
                allOK = false;

            return allOK;
        }

        /// <summary>
        /// The out dataset is set to an empty DataSet first, so the caller gets a non-null value
        /// even when the before hook vetoes the call. The proxy receives the adapter's cached
        /// transaction and parameter datasets, the same instances that UpdateInventoryAttributes
        /// sends later.
        /// </summary>
        public bool GetInventoryDynAttrValueParams(string attrClassID, string relatedToSchemaName, string relatedToTableName, System.Guid relatedToSysRowID, out System.Data.DataSet inventoryDynAttrValueDS)
        {
            bool allOK = true;
            inventoryDynAttrValueDS = new System.Data.DataSet();
            if (OnBeforeAdapterMethod("GetInventoryDynAttrValueParams"))
            {
                try
                {
                                        dynAttrValueSetBO.GetInventoryDynAttrValueParams(attrClassID,relatedToSchemaName,relatedToTableName,relatedToSysRowID,invTransParamsData,inventoryDynAttrValueParamsData,out inventoryDynAttrValueDS);
 
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex);
                    allOK = false;
                }
                OnAfterAdapterMethod("GetInventoryDynAttrValueParams"); 
            }
            else
                allOK = false;

            return allOK;
        }

        /// <summary>
        /// Same flow as GetInventoryDynAttrValueParams, including the early empty out value and the
        /// after hook running after a failure, but it calls the WithTransfer service operation.
        /// </summary>
        [Obsolete("This method has been obsoleted, use GetInventoryDynAttrValueParams")]
        public bool GetInventoryDynAttrValueParamsWithTransfer(string attrClassID, string relatedToSchemaName, string relatedToTableName, System.Guid relatedToSysRowID, out System.Data.DataSet inventoryDynAttrValueDS)
        {
            bool allOK = true;
            inventoryDynAttrValueDS = new System.Data.DataSet();
            if (OnBeforeAdapterMethod("GetInventoryDynAttrValueParamsWithTransfer"))
            {
                try
                {
                                        dynAttrValueSetBO.GetInventoryDynAttrValueParamsWithTransfer(attrClassID,relatedToSchemaName,relatedToTableName,relatedToSysRowID,invTransParamsData,inventoryDynAttrValueParamsData,out inventoryDynAttrValueDS);
 
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex);
                    allOK = false;
                }
                OnAfterAdapterMethod("GetInventoryDynAttrValueParamsWithTransfer"); 
            }
            else
                allOK = false;

            return allOK;
        }

        /// <summary>
        /// Fills the adapter's record-level dataset with a new set for the attribute class; errors
        /// are shown and reported as false.
        /// </summary>
        public bool GetNewDynAttrValueSetTableset(string attrClassID)
        {
            bool allOK = true;
            if (OnBeforeAdapterMethod("GetNewDynAttrValueSetTableset"))
            {
                try
                {
                                        dynAttrValueSetBO.GetNewDynAttrValueSetTableset(attrClassID,dynAttrValueSetData);
 
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex);
                    allOK = false;
                }
                OnAfterAdapterMethod("GetNewDynAttrValueSetTableset"); 
            }
            else
                allOK = false;

            return allOK;
        }

        /// <summary>
        /// Saves the record-level dataset, then calls AcceptChanges so the rows count as unchanged.
        /// If the proxy throws, AcceptChanges is skipped and the pending changes stay, so the
        /// caller can retry.
        /// </summary>
        public bool MasterUpdate()
        {
            bool allOK = true;
            if (OnBeforeAdapterMethod("MasterUpdate"))
            {
                try
                {
                                        dynAttrValueSetBO.MasterUpdate(dynAttrValueSetData);
                    dynAttrValueSetData.AcceptChanges();
 
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex);
                    allOK = false;
                }
                OnAfterAdapterMethod("MasterUpdate"); 
            }
            else
                allOK = false;

            return allOK;
        }

        /// <summary>
        /// Sends the cached parameter and transaction datasets together with the caller's modified
        /// values, and returns the server result through the out parameter, which starts as an
        /// empty DataSet. AcceptChanges runs on the parameters dataset only after a successful
        /// call.
        /// </summary>
        public bool UpdateInventoryAttributes(bool commitLineDtl, System.Data.DataSet modifiedDynAttrValueDS, out System.Data.DataSet updatedDynAttrValueDS)
        {
            bool allOK = true;
            updatedDynAttrValueDS = new System.Data.DataSet();
            if (OnBeforeAdapterMethod("UpdateInventoryAttributes"))
            {
                try
                {
                                        dynAttrValueSetBO.UpdateInventoryAttributes(commitLineDtl,inventoryDynAttrValueParamsData,modifiedDynAttrValueDS,invTransParamsData,out updatedDynAttrValueDS);
                    inventoryDynAttrValueParamsData.AcceptChanges();
 
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex);
                    allOK = false;
                }
                OnAfterAdapterMethod("UpdateInventoryAttributes"); 
            }
            else
                allOK = false;

            return allOK;
        }

        /// <summary>
        /// Same as UpdateInventoryAttributes, including AcceptChanges only on success, but it calls
        /// the WithTransfer operation.
        /// </summary>
        [Obsolete("This method has been obsoleted, use UpdateInventoryAttributes")]
        public bool UpdateInventoryAttributesWithTransfer(bool commitLineDtl, System.Data.DataSet modifiedDynAttrValueDS, out System.Data.DataSet updatedDynAttrValueDS)
        {
            bool allOK = true;
            updatedDynAttrValueDS = new System.Data.DataSet();
            if (OnBeforeAdapterMethod("UpdateInventoryAttributesWithTransfer"))
            {
                try
                {
                                        dynAttrValueSetBO.UpdateInventoryAttributesWithTransfer(commitLineDtl,inventoryDynAttrValueParamsData,modifiedDynAttrValueDS,invTransParamsData,out updatedDynAttrValueDS);
                    inventoryDynAttrValueParamsData.AcceptChanges();
 
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex);
                    allOK = false;
                }
                OnAfterAdapterMethod("UpdateInventoryAttributesWithTransfer"); 
            }
            else
                allOK = false;

            return allOK;
        }

        /// <summary>
        /// Uses no local dataset; only the order line SysRowID and the quantity go to the server,
        /// and any failure is shown and returns false.
        /// </summary>
        public bool UpdateSalesOrderComponentAttribute(System.Guid orderDtlSysRowID, decimal quantityEntered)
        {
            bool allOK = true;
            if (OnBeforeAdapterMethod("UpdateSalesOrderComponentAttribute"))
            {
                try
                {
                                        dynAttrValueSetBO.UpdateSalesOrderComponentAttribute(orderDtlSysRowID,quantityEntered);
 
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex);
                    allOK = false;
                }
                OnAfterAdapterMethod("UpdateSalesOrderComponentAttribute"); 
            }
            else
                allOK = false;

            return allOK;
        }

        /// <summary>
        /// Validation failures arrive as proxy exceptions; they are shown to the user and turned
        /// into a false result.
        /// </summary>
        public bool ValidateShortDescription(string attrClassID, string shortDescription, int attributeSetID)
        {
            bool allOK = true;
            if (OnBeforeAdapterMethod("ValidateShortDescription"))
            {
                try
                {
                                        dynAttrValueSetBO.ValidateShortDescription(attrClassID,shortDescription,attributeSetID);
 
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex);
                    allOK = false;
                }
                OnAfterAdapterMethod("ValidateShortDescription"); 
            }
            else
                allOK = false;

            return allOK;
        }

        /// <summary>
        /// attributeSetID starts at 0, so it stays 0 when the hook vetoes the call, and also when
        /// the proxy throws before setting it.
        /// </summary>
        public bool ValidateUniqueDynAttrValueSetByShortDescription(string attrClassID, string shortDescription, out int attributeSetID)
        {
            bool allOK = true;
            attributeSetID = 0;
            if (OnBeforeAdapterMethod("ValidateUniqueDynAttrValueSetByShortDescription"))
            {
                try
                {
                                        dynAttrValueSetBO.ValidateUniqueDynAttrValueSetByShortDescription(attrClassID,shortDescription,out attributeSetID);
 
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex);
                    allOK = false;
                }
                OnAfterAdapterMethod("ValidateUniqueDynAttrValueSetByShortDescription"); 
            }
            else
                allOK = false;

            return allOK;
        }

        /// <summary>
        /// Returns nothing; both messages start empty and stay empty when the hook vetoes the call.
        /// Exceptions are shown but not rethrown, so the caller only gets the two message strings.
        /// </summary>
        public void CheckAttributeChange(decimal remainingQty, int attributeSetID, System.Guid poRelSysRowID, out string notifySalesQtyMsg, out string notifySalesAttributeMsg)
        {
            notifySalesQtyMsg = String.Empty;
            notifySalesAttributeMsg = String.Empty;
            if (OnBeforeAdapterMethod("CheckAttributeChange"))
            {
                try
                {
                                        dynAttrValueSetBO.CheckAttributeChange(remainingQty,attributeSetID,poRelSysRowID,out notifySalesQtyMsg,out notifySalesAttributeMsg);
 
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex);
                }
                OnAfterAdapterMethod("CheckAttributeChange");
            }
        }

        #endregion WCF ServiceImplementation Methods
        #endregion Adapter Method Implementation

        /// <summary>
        /// Builds the proxy from the current session and the contract's UriPath; the other service
        /// calls depend on this assignment having run.
        /// </summary>
        protected override void OnCreateImpl()
        {
            dynAttrValueSetBO = 
                WCFServiceSupport.CreateImpl<Erp.Proxy.BO.DynAttrValueSetImpl>(this.Session, ImplBase<Erp.Contracts.DynAttrValueSetSvcContract>.UriPath);
        }

        /// <summary>
        /// Derived from the same UriPath by replacing every '/' with ':'; for example "a/b/c"
        /// becomes "a:b:c".
        /// </summary>
        protected override string serviceNamespace
        {
            get
            {
                return ImplBase<Erp.Contracts.DynAttrValueSetSvcContract>.UriPath.Replace('/', ':');
            }
        }

        /// <summary>
        /// Proxy instance; it is null until OnCreateImpl runs and is set back to null in Dispose.
        /// </summary>
        private Erp.Proxy.BO.DynAttrValueSetImpl dynAttrValueSetBO;

          
//Data Set Properties and Private DataSets
#region Properties and Private Datasets and XSD info
   private Erp.BO.DynAttrValueSetDataSet _dynAttrValueSetData;
   /// <summary>
   /// The search copies are separate instances from the working datasets, so search results loaded
   /// through GetCurrentSearchDataSet do not overwrite the record being edited.
   /// </summary>
   private Erp.BO.DynAttrValueSetDataSet _dynAttrValueSetDataSearch;
   private Erp.BO.DynAttrValueSetListDataSet _dynAttrValueSetList;
   private Erp.BO.DynAttrValueSetListDataSet _dynAttrValueSetListSearch;
  
   /// <summary>
   /// Creates the record-level dataset on first read, loads class attributes with the session taken
   /// from sender, and applies security. The getter casts sender to ILaunch, so a sender of another
   /// type throws InvalidCastException here. The setter replaces the instance without disposing the
   /// old one.
   /// </summary>
   private Erp.BO.DynAttrValueSetDataSet dynAttrValueSetData
   {
      get
      {
        if (_dynAttrValueSetData == null)
        {
            _dynAttrValueSetData = new Erp.BO.DynAttrValueSetDataSet();
            Ice.Lib.ClassAttribute.ClassAttributeHandler.GetAttributes(_dynAttrValueSetData, "DynAttrValueSet", "Erp.BO", (Ice.Core.Session)((ILaunch)sender).Session);
            setDSExtendedPropsForSecurity(_dynAttrValueSetData);
        }
        return _dynAttrValueSetData;
      }
      set
      {
        _dynAttrValueSetData = value;
      }
   }

   /// <summary>
   /// Record-level search copy, initialized the same way as dynAttrValueSetData.
   /// </summary>
   private Erp.BO.DynAttrValueSetDataSet dynAttrValueSetDataSearch
   {
      get
      {
        if (_dynAttrValueSetDataSearch == null)
        {
            _dynAttrValueSetDataSearch = new Erp.BO.DynAttrValueSetDataSet();
            Ice.Lib.ClassAttribute.ClassAttributeHandler.GetAttributes(_dynAttrValueSetDataSearch, "DynAttrValueSet", "Erp.BO", (Ice.Core.Session)((ILaunch)sender).Session);
            setDSExtendedPropsForSecurity(_dynAttrValueSetDataSearch);
        }
        return _dynAttrValueSetDataSearch;
       }
       set
       {
        _dynAttrValueSetDataSearch = value;
       }
   }

   /// <summary>
   /// List-level working dataset returned for SetMode, initialized with the same attribute and
   /// security steps.
   /// </summary>
   private Erp.BO.DynAttrValueSetListDataSet dynAttrValueSetList
   {
      get
      {
        if (_dynAttrValueSetList == null)
        {
            _dynAttrValueSetList = new Erp.BO.DynAttrValueSetListDataSet();
            Ice.Lib.ClassAttribute.ClassAttributeHandler.GetAttributes(_dynAttrValueSetList, "DynAttrValueSet", "Erp.BO", (Ice.Core.Session)((ILaunch)sender).Session);
            setDSExtendedPropsForSecurity(_dynAttrValueSetList);
        }
        return _dynAttrValueSetList;
      }
      set
      {
        _dynAttrValueSetList = value;
      }
   }

   /// <summary>
   /// List-level search copy returned by GetCurrentSearchDataSet for SetMode.
   /// </summary>
   private Erp.BO.DynAttrValueSetListDataSet dynAttrValueSetListSearch
   {
      get
      {
        if (_dynAttrValueSetListSearch == null)
        {
            _dynAttrValueSetListSearch = new Erp.BO.DynAttrValueSetListDataSet();
            Ice.Lib.ClassAttribute.ClassAttributeHandler.GetAttributes(_dynAttrValueSetListSearch, "DynAttrValueSet", "Erp.BO", (Ice.Core.Session)((ILaunch)sender).Session);
            setDSExtendedPropsForSecurity(_dynAttrValueSetListSearch);
        }
        return _dynAttrValueSetListSearch;
       }
       set
       {
        _dynAttrValueSetListSearch = value;
       }
   }
#endregion Properties and Private Datasets and XSD info

//Basic Properties
        public override Ice.Bpm.Context.ContextDataSet BpmContext
        {
            // Forwards to the proxy: reads return null and writes are ignored while no proxy
            // exists, before OnCreateImpl or after Dispose.
            get
            {
                if (null != dynAttrValueSetBO)
                    return dynAttrValueSetBO.BpmContext;
                return null;
            }
            set
            {
                if (null != dynAttrValueSetBO)
                    dynAttrValueSetBO.BpmContext = value;
            }
        }

        /// <summary>
        /// Public access to the record-level dataset; the first read creates it, which needs sender
        /// to be an ILaunch.
        /// </summary>
        public Erp.BO.DynAttrValueSetDataSet DynAttrValueSetData
        {
            get
            {
                return dynAttrValueSetData;
            }
        }

        public Erp.BO.DynAttrValueSetListDataSet DynAttrValueSetList
        {
            get
            {
                return dynAttrValueSetList;
            }
        }       

        /// <summary>
        /// Fully qualified business object name.
        /// </summary>
        public override string BusinessObjectName
        {
            get
            {
                return "Erp.BO.DynAttrValueSet";
            }
        }

        /// <summary>
        /// Returns the proxy itself, which is null before creation and after disposal.
        /// </summary>
        public override object BusinessObject
        {
            get
            {
                return this.dynAttrValueSetBO;
            }
        }
          
        /// <summary>
        /// SetMode maps to the list search copy and RecordLevel to the record search copy; any
        /// other mode gets a new empty DataSet on each call, which is not stored.
        /// </summary>
        public override System.Data.DataSet GetCurrentSearchDataSet(SearchDataSetMode dsMode)
        {
            if (dsMode == SearchDataSetMode.SetMode)
                return dynAttrValueSetListSearch;
            else if (dsMode == SearchDataSetMode.RecordLevel)
                return dynAttrValueSetDataSearch;
            else
                return new DataSet();

        }
       
        /// <summary>
        /// Same mapping for the working datasets: list for SetMode, record for RecordLevel,
        /// otherwise a new empty DataSet.
        /// </summary>
        public override System.Data.DataSet GetCurrentDataSet(DataSetMode dsMode)
        {
            if (dsMode == DataSetMode.SetMode)
                return dynAttrValueSetList;
            else if (dsMode == DataSetMode.RecordLevel)
                return dynAttrValueSetData;
            else
                return new DataSet();
           
        }

        /// <summary>
        /// Sender is kept by the base class and later cast to ILaunch when the datasets are first
        /// created.
        /// </summary>
        public DynAttrValueSetAdapter(object Sender) : base(Sender)
        {
        }

        /// <summary>
        /// Datasets are disposed only while a proxy exists, and each backing field is nulled after
        /// disposal so a later read would create a new instance; base.Dispose runs in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (null != this.dynAttrValueSetBO)
                {
                    this.dynAttrValueSetBO.Dispose();

                    if (dynAttrValueSetData != null)
                    {
                       dynAttrValueSetData.Dispose();
                       this._dynAttrValueSetData = null;
                    }
                    if (_dynAttrValueSetDataSearch != null)
                    {
                       _dynAttrValueSetDataSearch.Dispose();
                       this._dynAttrValueSetDataSearch = null;
                    }
                    if (_dynAttrValueSetList != null)
                    {
                       _dynAttrValueSetList.Dispose();
                       this._dynAttrValueSetList = null;
                    }
                    if (_dynAttrValueSetListSearch != null)
                    {
                       _dynAttrValueSetListSearch.Dispose();
                       this._dynAttrValueSetListSearch = null;
                    }

                    // Clearing the proxy makes BpmContext and BusinessObject return null after
                    // disposal.
                    this.dynAttrValueSetBO = null;
                }
                
            }
            base.Dispose(disposing);
        }

    }
}
