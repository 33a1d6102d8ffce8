using System;
using System.Data;
using ExcelDataReader;

namespace PoolTournament2.Classes
{
    /// <summary>
    /// Reads a workbook into a DataSet, which ExcelDataReader 3 leaves to its separate DataSet
    /// package: one DataTable per sheet, empty cells as DBNull.
    /// </summary>
    public static class ExcelReaderExtensions
    {
        /// <summary>
        /// With UseHeaderRow the first row of each sheet gives the column captions; an empty
        /// caption becomes "Column" plus its index.
        /// </summary>
        public static DataSet AsDataSet(this IExcelDataReader Reader, bool UseHeaderRow)
        {
            DataSet result = new DataSet();
            do
            {
                DataTable Sheet = new DataTable(Reader.Name);
                bool isFirstRow = true;
                while (Reader.Read())
                {
                    while (Sheet.Columns.Count < Reader.FieldCount)
                    {
                        Sheet.Columns.Add(null, typeof(object));
                    }
                    if (isFirstRow && UseHeaderRow)
                    {
                        for (int i = 0; i < Reader.FieldCount; i++)
                        {
                            string Caption = Convert.ToString(Reader.GetValue(i));
                            Sheet.Columns[i].Caption = string.IsNullOrEmpty(Caption) ? "Column" + i : Caption;
                        }
                    }
                    else
                    {
                        DataRow Row = Sheet.NewRow();
                        for (int i = 0; i < Reader.FieldCount; i++)
                        {
                            Row[i] = Reader.GetValue(i) ?? DBNull.Value;
                        }
                        Sheet.Rows.Add(Row);
                    }
                    isFirstRow = false;
                }
                result.Tables.Add(Sheet);
            } while (Reader.NextResult());
            return result;
        }
    }
}
