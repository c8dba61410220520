// Stand-in for the ERP application server behind the adapter: the business object Erp.BO.DynAttrValueSet
// with its data sets, as a plain in-memory store that serves every proxy of the process.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

namespace Erp.BO
{
    public class DynAttrValueSetDataSet : DataSet
    {
        public DynAttrValueSetDataSet()
        {
            DataSetName = "DynAttrValueSetDataSet";
            Tables.Add(ServerTables.Create("DynAttrValueSet", "Company AttributeSetID Description ShortDescription AttrClassID AttributeSetHash SysRevID SysRowID BitFlag RowMod"));
            Tables.Add(ServerTables.Create("DynAttrValue", "Company AttributeSetID AttrClassID RelatedToSchemaName RelatedToTableName RelatedToSysRowID ColumnName DataValue SysRowID RowMod"));
            Tables.Add(ServerTables.Create("DynAttrValueSetLangDesc", "Company AttributeSetID LangNameID Description SysRowID RowMod"));
            Tables.Add(ServerTables.Create("DynAttrClassDtlComboValues", "Company AttributeSetID AttrClassID ColumnName ComboValue SysRowID RowMod"));
        }
    }

    public class DynAttrValueSetListDataSet : DataSet
    {
        public DynAttrValueSetListDataSet()
        {
            DataSetName = "DynAttrValueSetListDataSet";
            Tables.Add(ServerTables.Create("DynAttrValueSetList", "Company AttributeSetID Description ShortDescription AttrClassID SysRowID RowMod"));
        }
    }

    public class InventoryDynAttrValueParamsDataSet : DataSet
    {
        public InventoryDynAttrValueParamsDataSet()
        {
            Tables.Add(ServerTables.Create("InventoryDynAttrValueParams", "Company AttrClassID RelatedToSchemaName RelatedToTableName RelatedToSysRowID"));
        }
    }

    public class InvTransParamsDataSet : DataSet
    {
        public InvTransParamsDataSet()
        {
            Tables.Add(ServerTables.Create("InvTransParams", "Company TranType"));
        }
    }

    internal static class ServerTables
    {
        /// <summary>A table of the named columns; SysRowID, where there is one, is the key.</summary>
        internal static DataTable Create(string name, string columns)
        {
            DataTable table = new DataTable(name);
            foreach (string column in columns.Split(' '))
                table.Columns.Add(column, column.EndsWith("SysRowID") ? typeof(Guid) : column == "AttributeSetID" || column == "BitFlag" ? typeof(int) : column == "SysRevID" ? typeof(long) : typeof(string));
            if (table.Columns.Contains("SysRowID"))
                table.PrimaryKey = new[] { table.Columns["SysRowID"] };
            return table;
        }
    }
}

namespace Erp.Contracts
{
    public interface DynAttrValueSetSvcContract
    {
    }
}

namespace Erp.Proxy.BO
{
    using Erp.BO;

    public class DynAttrValueSetImpl : Epicor.ServiceModel.Channels.ImplBase<Erp.Contracts.DynAttrValueSetSvcContract>, Erp.Contracts.DynAttrValueSetSvcContract
    {
        private static readonly DynAttrValueSetDataSet store = new DynAttrValueSetDataSet();
        private static readonly Dictionary<Guid, DataSet> inventoryValues = new Dictionary<Guid, DataSet>();

        private string Company => Session.Company;

        public DynAttrValueSetDataSet GetByID(int attributeSetID)
        {
            DynAttrValueSetDataSet result = new DynAttrValueSetDataSet();
            lock (store)
            {
                Find(attributeSetID);
                foreach (DataTable table in store.Tables)
                    Copy(table.Select(OfCompany("AttributeSetID = " + attributeSetID)), result.Tables[table.TableName]);
            }
            return result;
        }

        public void DeleteByID(int attributeSetID)
        {
            lock (store)
            {
                Find(attributeSetID);
                foreach (DataTable table in store.Tables)
                    foreach (DataRow row in table.Select(OfCompany("AttributeSetID = " + attributeSetID)))
                        row.Delete();
                store.AcceptChanges();
            }
        }

        public DynAttrValueSetListDataSet GetList(string whereClause, int pageSize, int absolutePage, out bool morePages)
        {
            DynAttrValueSetListDataSet result = new DynAttrValueSetListDataSet();
            lock (store)
                Copy(Page(Select(store.Tables["DynAttrValueSet"], whereClause), pageSize, absolutePage, out morePages), result.Tables[0]);
            return result;
        }

        /// <summary>The sets that match the first clause, with those of their child rows that match the others.</summary>
        public DynAttrValueSetDataSet GetRows(string whereClauseDynAttrValueSet, string whereClauseDynAttrValue, string whereClauseDynAttrValueSetLangDesc, string whereClauseDynAttrClassDtlComboValues, int pageSize, int absolutePage, out bool morePages)
        {
            DynAttrValueSetDataSet result = new DynAttrValueSetDataSet();
            string[] whereClauses = { whereClauseDynAttrValueSet, whereClauseDynAttrValue, whereClauseDynAttrValueSetLangDesc, whereClauseDynAttrClassDtlComboValues };
            lock (store)
            {
                DataRow[] sets = Page(Select(store.Tables[0], whereClauses[0]), pageSize, absolutePage, out morePages);
                Copy(sets, result.Tables[0]);
                HashSet<int> ids = new HashSet<int>(sets.Select(s => (int)s["AttributeSetID"]));
                for (int i = 1; i < whereClauses.Length; i++)
                    Copy(Select(store.Tables[i], whereClauses[i]).Where(r => ids.Contains((int)r["AttributeSetID"])), result.Tables[i]);
            }
            return result;
        }

        public void GetNewDynAttrValueSet(DynAttrValueSetDataSet ds)
        {
            GetNewDynAttrValueSetTableset("", ds);
        }

        public void GetNewDynAttrValueSetTableset(string attrClassID, DynAttrValueSetDataSet ds)
        {
            int next;
            lock (store)
                next = Math.Max(MaxID(store), MaxID(ds)) + 1;
            NewRow(ds.Tables["DynAttrValueSet"], next)["AttrClassID"] = attrClassID;
        }

        /// <summary>A new value row of the set in ds, for the given record.</summary>
        public void GetNewDynAttrValue(DynAttrValueSetDataSet ds, string relatedToSchemaName, string relatedToTableName, Guid relatedToSysRowID, string attrClassID)
        {
            DataRow set = ds.Tables["DynAttrValueSet"].Select().FirstOrDefault();
            DataRow row = NewRow(ds.Tables["DynAttrValue"], set == null ? 0 : (int)set["AttributeSetID"]);
            row["RelatedToSchemaName"] = relatedToSchemaName;
            row["RelatedToTableName"] = relatedToTableName;
            row["RelatedToSysRowID"] = relatedToSysRowID;
            row["AttrClassID"] = attrClassID;
        }

        public void GetNewDynAttrValueSetLangDesc(DynAttrValueSetDataSet ds, int attributeSetID)
        {
            NewRow(ds.Tables["DynAttrValueSetLangDesc"], attributeSetID);
        }

        /// <summary>Stores the added, changed and deleted rows of all tables; the rows come back saved.</summary>
        public void Update(DynAttrValueSetDataSet ds)
        {
            foreach (DataTable table in ds.Tables)
                foreach (DataRow row in table.Rows)
                    if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified)
                        row["RowMod"] = "";
            lock (store)
            {
                store.Merge(ds);
                store.AcceptChanges();
            }
            ds.AcceptChanges();
        }

        public void MasterUpdate(DynAttrValueSetDataSet ds)
        {
            Update(ds);
        }

        /// <summary>The template set's values copied into ds.</summary>
        public void GetDefaultsFromSelectedTemplate(ref DataSet modifiedDynAttrValueDS, int templateAttributeSetID)
        {
            modifiedDynAttrValueDS.Merge(GetByID(templateAttributeSetID).Tables["DynAttrValue"]);
        }

        /// <summary>Records the request in the params data set and returns the values stored for that record.</summary>
        public void GetInventoryDynAttrValueParams(string attrClassID, string relatedToSchemaName, string relatedToTableName, Guid relatedToSysRowID, InvTransParamsDataSet invTransParams, InventoryDynAttrValueParamsDataSet inventoryDynAttrValueParams, out DataSet inventoryDynAttrValueDS)
        {
            inventoryDynAttrValueParams.Tables[0].Clear();
            inventoryDynAttrValueParams.Tables[0].Rows.Add(Company, attrClassID, relatedToSchemaName, relatedToTableName, relatedToSysRowID);
            lock (store)
                inventoryDynAttrValueDS = inventoryValues.TryGetValue(relatedToSysRowID, out DataSet stored) ? stored.Copy() : new DataSet();
        }

        public void GetInventoryDynAttrValueParamsWithTransfer(string attrClassID, string relatedToSchemaName, string relatedToTableName, Guid relatedToSysRowID, InvTransParamsDataSet invTransParams, InventoryDynAttrValueParamsDataSet inventoryDynAttrValueParams, out DataSet inventoryDynAttrValueDS)
        {
            GetInventoryDynAttrValueParams(attrClassID, relatedToSchemaName, relatedToTableName, relatedToSysRowID, invTransParams, inventoryDynAttrValueParams, out inventoryDynAttrValueDS);
        }

        /// <summary>Returns the modified values; stores them for the requested record when commitLineDtl.</summary>
        public void UpdateInventoryAttributes(bool commitLineDtl, InventoryDynAttrValueParamsDataSet inventoryDynAttrValueParams, DataSet modifiedDynAttrValueDS, InvTransParamsDataSet invTransParams, out DataSet updatedDynAttrValueDS)
        {
            updatedDynAttrValueDS = modifiedDynAttrValueDS.Copy();
            updatedDynAttrValueDS.AcceptChanges();
            if (commitLineDtl)
                lock (store)
                    inventoryValues[(Guid)inventoryDynAttrValueParams.Tables[0].Rows[0]["RelatedToSysRowID"]] = updatedDynAttrValueDS.Copy();
        }

        public void UpdateInventoryAttributesWithTransfer(bool commitLineDtl, InventoryDynAttrValueParamsDataSet inventoryDynAttrValueParams, DataSet modifiedDynAttrValueDS, InvTransParamsDataSet invTransParams, out DataSet updatedDynAttrValueDS)
        {
            UpdateInventoryAttributes(commitLineDtl, inventoryDynAttrValueParams, modifiedDynAttrValueDS, invTransParams, out updatedDynAttrValueDS);
        }

        public void ValidateShortDescription(string attrClassID, string shortDescription, int attributeSetID)
        {
            if (SetsByShortDescription(attrClassID, shortDescription).Any(r => (int)r["AttributeSetID"] != attributeSetID))
                throw new Exception(string.Format("Short Description {0} is already used in attribute class {1}.", shortDescription, attrClassID));
        }

        public void ValidateUniqueDynAttrValueSetByShortDescription(string attrClassID, string shortDescription, out int attributeSetID)
        {
            DataRow set = SetsByShortDescription(attrClassID, shortDescription).FirstOrDefault();
            if (set == null)
                throw new Exception(string.Format("No attribute set of class {0} has Short Description {1}.", attrClassID, shortDescription));
            attributeSetID = (int)set["AttributeSetID"];
        }

        /// <summary>The stand-in holds no sales orders: nothing to change.</summary>
        public void UpdateSalesOrderComponentAttribute(Guid orderDtlSysRowID, decimal quantityEntered)
        {
        }

        /// <summary>The stand-in holds no PO releases: nothing to report for a known set.</summary>
        public void CheckAttributeChange(decimal remainingQty, int attributeSetID, Guid poRelSysRowID, out string notifySalesQtyMsg, out string notifySalesAttributeMsg)
        {
            lock (store)
                Find(attributeSetID);
            notifySalesQtyMsg = "";
            notifySalesAttributeMsg = "";
        }

        private DataRow Find(int attributeSetID)
        {
            DataRow set = store.Tables["DynAttrValueSet"].Select(OfCompany("AttributeSetID = " + attributeSetID)).FirstOrDefault();
            if (set == null)
                throw new Exception(string.Format("Attribute set {0} not found.", attributeSetID));
            return set;
        }

        private IEnumerable<DataRow> SetsByShortDescription(string attrClassID, string shortDescription)
        {
            lock (store)
                return store.Tables["DynAttrValueSet"].Select(OfCompany(string.Format("AttrClassID = '{0}' AND ShortDescription = '{1}'", Quote(attrClassID), Quote(shortDescription))));
        }

        private DataRow NewRow(DataTable table, int attributeSetID)
        {
            DataRow row = table.NewRow();
            row["Company"] = Company;
            row["AttributeSetID"] = attributeSetID;
            row["SysRowID"] = Guid.NewGuid();
            row["RowMod"] = "A";
            table.Rows.Add(row);
            return row;
        }

        private string OfCompany(string filter)
        {
            return string.Format("Company = '{0}'", Quote(Company)) + (filter == "" ? "" : " AND (" + filter + ")");
        }

        /// <summary>
        /// The company's rows that match a where clause as BasicPanel writes it:
        /// comparisons, CONTAINS(col,'text') and AND, with " BY col" for the order; an empty clause matches all.
        /// </summary>
        private DataRow[] Select(DataTable table, string whereClause)
        {
            Match by = Regex.Match(whereClause, @" BY (\w+)$");
            string filter = Regex.Replace(whereClause.Substring(0, whereClause.Length - by.Length), @"CONTAINS\((\w+),'((?:[^']|'')*)'\)",
                m => string.Format("{0} LIKE '%{1}%'", m.Groups[1].Value, Regex.Replace(m.Groups[2].Value, @"[*%\[\]]", "[$0]")));
            // as in SQL, a quoted number compares with a number column
            filter = Regex.Replace(filter, @"(\w+) >= '(-?\d+)'", m => table.Columns[m.Groups[1].Value]?.DataType == typeof(int) ? m.Groups[1].Value + " >= " + m.Groups[2].Value : m.Value);
            return table.Select(OfCompany(filter), by.Success ? by.Groups[1].Value : "AttributeSetID");
        }

        private static DataRow[] Page(DataRow[] rows, int pageSize, int absolutePage, out bool morePages)
        {
            int skip = Math.Max(absolutePage - 1, 0) * pageSize;
            morePages = pageSize > 0 && rows.Length > skip + pageSize;
            return pageSize > 0 ? rows.Skip(skip).Take(pageSize).ToArray() : rows;
        }

        private static void Copy(IEnumerable<DataRow> rows, DataTable into)
        {
            foreach (DataRow row in rows)
                into.LoadDataRow(into.Columns.Cast<DataColumn>().Select(c => row[c.ColumnName]).ToArray(), true);
        }

        private static int MaxID(DataSet ds)
        {
            object max = ds.Tables["DynAttrValueSet"].Compute("MAX(AttributeSetID)", "");
            return max is int id ? id : 0;
        }

        private static string Quote(string value)
        {
            return value.Replace("'", "''");
        }
    }
}
