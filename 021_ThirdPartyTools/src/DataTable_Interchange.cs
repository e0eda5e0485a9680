/*
 * Converts between DataTables and lists of objects by matching public property names to column
 * names through reflection. ToDataTable and ListToDataTable build columns from properties and rows
 * from property values. DataTableToList goes the other way and sets only the properties that have
 * a matching column. DataGridView2DataTable copies the grid's column headers into a table that has
 * no rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace ThirdPartyTools
{
    public class DataTable_Interchange
    {
        public DataTable DataGridView2DataTable(DataGridView dgv)
        {
            DataTable dt = new DataTable();
            foreach (DataGridViewColumn column in dgv.Columns)
            {
                // Each column is named after its header text and gets the default string type.
                // Duplicate header texts make Columns.Add throw.
                DataColumn dc = new DataColumn(column.HeaderText.ToString());
                dt.Columns.Add(dc);
            }
            return dt;
        }

    }
    public static class DataTable_List_Interchange
    {
        public static DataTable ToDataTable<T>(List<T> items)
        {
            var tb = new DataTable(typeof(T).Name);

            // Get all the properties by using reflection   
            var props = typeof(T).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);

            foreach (var prop in props)
            {
                // A Nullable<T> property gets a column of type T, because DataTable columns cannot
                // use a Nullable type.
                var piType = prop.PropertyType.IsGenericType && prop.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>)
                             ? Nullable.GetUnderlyingType(prop.PropertyType)
                             : prop.PropertyType;

                tb.Columns.Add(prop.Name, piType);
            }
            // populate the table  
            foreach (var item in items)
            {
                // Values are read in the same props order used to add the columns, so
                // Rows.Add(object[]) puts each value in its own column.
                var values = new object[props.Length];
                for (var i = 0; i < props.Length; i++)
                {
                    values[i] = props[i].GetValue(item, null);
                }
                tb.Rows.Add(values);
            }
            return tb;
        }

        /// <summary>
        /// 把自訂類別轉成DataTable
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="ListValue"></param>
        /// <returns></returns>
        public static DataTable ListToDataTable<TResult>(this IEnumerable<TResult> ListValue) where TResult : class, new()
        {
            DataTable dtReturn = new DataTable();
            System.Reflection.PropertyInfo[] oProps = null;

            foreach (var objRecord in ListValue)
            {
                // Columns come from the runtime type of the first record, and its PropertyInfos
                // are reused for every later record. An empty sequence gives a table with no
                // columns. As in ToDataTable, Nullable<T> property types are unwrapped here.
                if (dtReturn.Columns.Count == 0)
                {
                    oProps = objRecord.GetType().GetProperties();
                    foreach (var pi in oProps)
                    {
                        dtReturn.Columns.Add(pi.Name, Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType);
                    }
                }
                DataRow dr = dtReturn.NewRow();
                foreach (var pi in oProps)
                {
                    // A null property value is stored as DBNull.Value, which is how a DataTable
                    // marks missing data.
                    dr[pi.Name] = pi.GetValue(objRecord, null) ?? DBNull.Value;
                }
                dtReturn.Rows.Add(dr);
            }
            // Marks every added row as Unchanged, so the returned table starts with no pending
            // changes.
            dtReturn.AcceptChanges();
            return dtReturn;
        }

        /// <summary>
        /// 把DataTable轉成自訂類別
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="DataTableValue"></param>
        /// <returns></returns>
        public static List<TResult> DataTableToList<TResult>(this DataTable DataTableValue) where TResult : class, new()
        {
            List<TResult> oReturn = new List<TResult>();
            var Itype = typeof(TResult);
            List<System.Reflection.PropertyInfo> ObjProperty = new List<System.Reflection.PropertyInfo>();
            foreach (var objProp in Itype.GetProperties())
            {
                // Properties without a column of the same name are left out, so they keep whatever
                // the parameterless constructor sets.
                if (DataTableValue.Columns.IndexOf(objProp.Name) != -1)
                {
                    ObjProperty.Add(objProp);
                }
            }
            foreach (DataRow dr in DataTableValue.Rows)
            {
                TResult Record = new TResult();
                foreach (var pi in ObjProperty)
                {
                    // DBNull cells are skipped, which leaves the property at its default. A cell
                    // value whose type does not fit the property makes SetValue throw.
                    if (dr[pi.Name] != DBNull.Value)
                        pi.SetValue(Record, dr[pi.Name], null);
                }
                oReturn.Add(Record);
            }
            return oReturn;
        }
    }
}
