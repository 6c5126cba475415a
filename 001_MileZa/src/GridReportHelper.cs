/*
 * Copies rows from a DataReader, a DataTable or a List<T> into the detail recordset of a Grid++
 * report object from gregn6Lib. Each overload first pairs data columns with report fields by
 * case-insensitive name, then for each data row calls Append, sets the paired fields and calls
 * Post. Null values are skipped, leaving that field unset for the row, and columns or fields
 * without a partner are ignored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using gregn6Lib;

namespace MileZa
{
    //快速发送报表工具
    //使用说明：
        //1.从数据库查询的数据结果，该数据是DataReader，DataTable或者List(T)
        //2.需要预先设计报表模板，且列名称需要与数据结果中列名完全匹配
    /// <summary>
    /// 快速发送数据到Gridpp报表对象
    /// </summary>
    public class GridReportHelper
    {
        /// <summary>
        /// One data column paired with one report field; the arrays are sized by column count
        /// because the break lets each column pair with at most one field.
        /// </summary>
        struct MatchFieldPairType
        {
            /// <summary>
            /// 报表模板字段对象
            /// </summary>
            public IGRField grField;
            /// <summary>
            /// 字段匹配的数据结果列（对象属性）的索引
            /// </summary>
            public int MatchColumnIndex;
        }

        /// <summary>
        /// 发送数据阅读器中数据到报表模板对象。这里报表模板的字段名与阅读器字段名匹配
        /// </summary>
        /// <param name="Report">报表对象</param>
        /// <param name="dr">数据阅读器</param>
        public static void FillRecordToReport(IGridppReport Report, IDataReader dr)
        {
            // The reader overload matches on each field's RunningDBField, while the DataTable and
            // List overloads match on the field's Name; a column "NAME" pairs with a field whose
            // RunningDBField is "name".
            MatchFieldPairType[] pairs = new MatchFieldPairType[dr.FieldCount];   //匹配对
            int pairsCount = 0;
            for (int i = 0; i < dr.FieldCount; i++) //数据列名称是否能匹配到报表模板中的字段名，无大小写区分
                foreach (IGRField item in Report.DetailGrid.Recordset.Fields)
                    if (string.Compare(item.RunningDBField, dr.GetName(i), true) == 0)
                    {
                        pairs[pairsCount].grField = item;
                        pairs[pairsCount].MatchColumnIndex = i;
                        pairsCount++;
                        break;
                    }

            // The reader is read forward once, so after this call it sits past its last row.
            while (dr.Read())
            {
                Report.DetailGrid.Recordset.Append();   //开始发送本角列表中一行数据
                for (int i = 0; i < pairsCount; i++)
                {
                    int colIndex = pairs[i].MatchColumnIndex;
                    if (!dr.IsDBNull(colIndex))
                        pairs[i].grField.Value = dr.GetValue(colIndex);    //发送本行数据中的每一个字段数据
                }
                Report.DetailGrid.Recordset.Post();    //完成本行数据发送                
            }
        }

        /// <summary>
        /// 发送DataTable中数据到报表模板对象。这里报表模板的字段名与阅读器字段名匹配
        /// </summary>
        /// <param name="Report">报表对象</param>
        /// <param name="dt">数据源</param>
        public static void FillRecordToReport(IGridppReport Report, DataTable dt)
        {
            MatchFieldPairType[] pairs = new MatchFieldPairType[dt.Columns.Count];   //匹配对
            int pairsCount = 0;
            for (int i = 0; i < dt.Columns.Count; i++) //数据列名称是否能匹配到报表模板中的字段名，无大小写区分
                foreach (IGRField item in Report.DetailGrid.Recordset.Fields)
                    if (string.Compare(item.Name, dt.Columns[i].ColumnName, true) == 0)
                    {
                        pairs[pairsCount].grField = item;
                        pairs[pairsCount].MatchColumnIndex = i;
                        pairsCount++;
                        break;
                    }
            // DataTable rows are visited in their stored order, each becoming one report record.
            foreach (DataRow row in dt.Rows)
            {
                Report.DetailGrid.Recordset.Append();   //开始发送本角列表中一行数据
                for (int i = 0; i < pairsCount; i++)
                {
                    int colIndex = pairs[i].MatchColumnIndex;
                    if (!row.IsNull(colIndex))
                        pairs[i].grField.Value = row[colIndex];    //发送本行数据中的每一个字段数据
                }
                Report.DetailGrid.Recordset.Post();    //完成本行数据发送    
            }
        }

        /// <summary>
        /// 发送List<T>中数据到报表模板对象。这里报表模板的字段名与阅读器字段名匹配
        /// </summary>
        /// <param name="Report">报表对象</param>
        /// <param name="list">数据源</param>
        public static void FillRecordToReport<T>(IGridppReport Report, List<T> list)
        {
            Type type = typeof(T);
            // Sized by the count of all public members, methods included, because any member whose
            // name equals a field name can be paired.
            MatchFieldPairType[] pairs = new MatchFieldPairType[type.GetMembers().Length];   //匹配对
            int pairsCount = 0;
            int index = 0;
            foreach (MemberInfo member in type.GetMembers())   //属性名称是否能匹配到报表模板中的字段名，无大小写区分
            {
                foreach (IGRField field in Report.DetailGrid.Recordset.Fields)
                    if (string.Compare(field.Name, member.Name, true) == 0)
                    {
                        pairs[pairsCount].grField = field;
                        pairs[pairsCount].MatchColumnIndex = index;
                        pairsCount++;
                        break;
                    }
                index++;
            }

            foreach (T item in list)
            {
                Report.DetailGrid.Recordset.Append();   //开始发送本行数据
                for (index = 0; index < pairsCount; index++)
                {
                    // Values are fetched by the field's Name through GetPropertyValue, whose
                    // comparison is case-sensitive; a pair made with a case difference, or with a
                    // method rather than a property, returns null and leaves the field unset.
                    object val = GetPropertyValue(item, pairs[index].grField.Name);
                    if (val!=null)
                        pairs[index].grField.Value = val;    //发送本行数据中的每一个字段数据
                }
                Report.DetailGrid.Recordset.Post();    //完成本行数据发送    
            }
        }

        /// <summary>
        /// Scans the object's properties through TypeDescriptor for an exact, case-sensitive name
        /// match and returns its value, or null when no property has that name or its value is
        /// null.
        /// </summary>
        public static object GetPropertyValue(object obj, string name)
        {
            object result = null;
            foreach (PropertyDescriptor item in TypeDescriptor.GetProperties(obj))
            {
                if (item.Name == name)
                    result = item.GetValue(obj);
            }
            return result;
        }
    }
}
