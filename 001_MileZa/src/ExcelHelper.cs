/*
 * Reads a worksheet into a DataTable and writes a DataTable to a new worksheet, using NPOI for the
 * .xls and .xlsx formats. Each instance is tied to one file path. Both methods open a FileStream
 * on that path and keep it, along with the workbook, in fields. The stream stays open after either
 * method returns and is closed only by Dispose, so the helper belongs in a using block.
 */
using System;
using System.Data;
using System.IO;
using System.Windows;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace MileZa
{
    class ExcelHelper : IDisposable
    {
        private string fileName = null; //文件名
        private IWorkbook workbook = null;
        private FileStream fs = null;
        /// <summary>
        /// Set once Dispose has run, so later calls do nothing.
        /// </summary>
        private bool disposed;

        public ExcelHelper(string fileName)
        {
            this.fileName = fileName;
            disposed = false;
        }

        /// <summary>
        /// 将Excel文件中的数据读出到DataTable中
        /// </summary>
        /// <param name="sheetName">要读入的sheet名称</param>
        /// <param name="isFirstRowColumn">第一行是否是DataTable的列名</param>
        /// <returns></returns>
        public DataTable ExcelToDataTable(string sheetName, bool isFirstRowColumn)
        {
            ISheet sheet = null;
            DataTable data = new DataTable();
            int startRow = 0;

            try
            {
                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                // WorkbookFactory detects the format from the file content, so the extension does
                // not matter when reading.
                workbook = WorkbookFactory.Create(fs);

                if (sheetName != null)
                {
                    sheet = workbook.GetSheet(sheetName);
                    if (sheet == null) //如果没有找到指定的sheetName对应的sheet，则尝试获取第一个sheet
                    {
                        // An unknown sheet name falls back to the first sheet instead of failing.
                        sheet = workbook.GetSheetAt(0);
                    }
                }
                else
                {
                    sheet = workbook.GetSheetAt(0);
                }
                if (sheet != null)
                {
                    IRow firstRow = sheet.GetRow(0);
                    // LastCellNum is one past the last cell index, so a header with cells in A to
                    // C gives 3, and the loops use indexes 0 to 2.
                    int cellCount = firstRow.LastCellNum; //一行最后一个cell的编号 即总的列数

                    if (isFirstRowColumn)
                    {
                        for (int i = 0; i < cellCount; ++i)
                        {
                            ICell cell = firstRow.GetCell(i);
                            DataColumn column = new DataColumn();
                            if (cell != null)
                            {
                                // Header cells are read as text. A missing header cell yields an
                                // unnamed column, which the DataTable names by default.
                                string cellValue = cell.StringCellValue;
                                if (cellValue != null)
                                {
                                    column = new DataColumn(cellValue);
                                }
                            }
                            data.Columns.Add(column);
                        }
                        // Data starts on the row after the sheet's first physical row. LastRowNum
                        // is a 0-based index, so the loop below includes it.
                        startRow = sheet.FirstRowNum + 1;
                    }
                    else
                    {
                        startRow = sheet.FirstRowNum;
                    }

                    //最后一行的标号
                    int rowCount = sheet.LastRowNum;
                    for (int i = startRow; i <= rowCount; ++i)
                    {
                        IRow row = sheet.GetRow(i);
                        // Skipping empty rows means the table can hold fewer rows than the sheet
                        // spans.
                        if (row == null) continue; //没有数据的行默认是null　　　　　　　

                        DataRow dataRow = data.NewRow();
                        // Cells beyond the header width are ignored, and each value is stored as
                        // the text ToString gives.
                        for (int j = row.FirstCellNum; j < cellCount; ++j)
                        {
                            if (row.GetCell(j) != null) //同理，没有数据的单元格都默认是null
                                dataRow[j] = row.GetCell(j).ToString();
                        }
                        data.Rows.Add(dataRow);
                    }
                }

                return data;
            }
            catch (Exception ex)
            {
                // Any failure shows a message box and returns null, so callers must handle a null
                // table.
                MessageBox.Show("Exception: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 将DataTable数据导入到excel中
        /// </summary>
        /// <param name="data">要导入的数据</param>
        /// <param name="sheetName">要导入的excel的sheet的名称</param>
        /// <param name="isColumnWritten">DataTable的列名是否要导入</param>
        /// <returns>导入数据行数(包含列名那一行)</returns>
        public int DataTableToExcel(DataTable data, string sheetName, bool isColumnWritten)
        {
            int i = 0;
            int j = 0;
            int count = 0;
            ISheet sheet = null;

            // OpenOrCreate keeps any existing bytes. SetLength(0) cuts them off just before
            // writing.
            fs = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            // ".xlsx" is tested first because ".xls" also occurs inside ".xlsx"; for "out.xlsx"
            // the first test already matches. With neither extension, no new workbook is created,
            // and on a fresh instance the method returns -1.
            if (fileName.IndexOf(".xlsx") > 0) // 2007版本
                workbook = new XSSFWorkbook();
            else if (fileName.IndexOf(".xls") > 0) // 2003版本
                workbook = new HSSFWorkbook();

            try
            {
                if (workbook != null)
                {
                    sheet = workbook.CreateSheet(sheetName);
                }
                else
                {
                    return -1;
                }

                if (isColumnWritten) //写入DataTable的列名
                {
                    IRow row = sheet.CreateRow(0);
                    for (j = 0; j < data.Columns.Count; ++j)
                    {
                        row.CreateCell(j).SetCellValue(data.Columns[j].ColumnName);
                    }
                    // count is the next sheet row to write, so a header takes row 0 and data
                    // starts at row 1.
                    count = 1;
                }
                else
                {
                    count = 0;
                }

                for (i = 0; i < data.Rows.Count; ++i)
                {
                    IRow row = sheet.CreateRow(count);
                    for (j = 0; j < data.Columns.Count; ++j)
                    {
                        row.CreateCell(j).SetCellValue(data.Rows[i][j].ToString());
                    }
                    ++count;
                }
                // Truncating first lets a shorter output fully replace an older, longer file
                // instead of leaving that file's trailing bytes.
                fs.SetLength(0);
                workbook.Write(fs); //写入到excel
                // Counts the rows written, header included: 3 data rows with isColumnWritten true
                // give 4.
                return count;
            }
            catch (Exception ex)
            {
                // Errors go to the console rather than a message box, and yield -1.
                Console.WriteLine("Exception: " + ex.Message);
                return -1;
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the stream is released; the workbook field is left as it is.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (fs != null)
                    {
                        fs.Close();
                    }
                }

                fs = null;
                disposed = true;
            }
        }
    }
}
