/*
 * Wraps an NPOI .xls workbook. Open loads a template, then CreateNewSheet chooses the output file
 * and clones a named sheet. SetCellValue fills that clone, Save writes the whole workbook and
 * Close releases it. The calls must come in that order, because SetCellValue needs m_Sheet and
 * Save needs m_NewFileName, and CreateNewSheet sets both.
 */
namespace WPFExcelReport
{
    using NPOI.HSSF.UserModel;
    using NPOI.SS.UserModel;
    using System;
    using System.IO;

    public class ExcelAgent
    {
        public string Company;
        public string strExcelFile;
        private string m_FileName;
        private string m_NewFileName;
        private IWorkbook m_Book;
        private ISheet m_Sheet;

        public void Open(string strFileName)
        {
            // Backslashes become the platform separator, so Windows-style relative paths work on
            // other systems too.
            this.m_FileName = strFileName.Replace('\\', Path.DirectorySeparatorChar);
            this.m_Book = this.Read(this.m_FileName);
        }

        public void CreateNewSheet(string strNewFileName, string strSheetName, string strNewSheetName, string strPara1, string strPara2)
        {
            // Cuts strExcelFile off the end of the opened path to get the base folder, so
            // m_FileName must end with strExcelFile.
            string strFolder = this.m_FileName.Substring(0, this.m_FileName.Length - this.strExcelFile.Length);
            this.m_NewFileName = strFolder + strNewFileName.Replace('\\', Path.DirectorySeparatorChar);
            // If the output file already exists, the clone is made from that workbook instead of
            // the template, so its earlier sheets survive the save.
            if (File.Exists(this.m_NewFileName))
            {
                this.m_Book = this.Read(this.m_NewFileName);
            }
            this.m_Sheet = this.m_Book.CloneSheet(this.m_Book.GetSheetIndex(strSheetName));
            this.m_Book.SetSheetName(this.m_Book.GetSheetIndex(this.m_Sheet), strNewSheetName);
        }

        public void SetCellValue(int iRow, int iColumn, object value)
        {
            // Row and column are 1-based here, while NPOI indexes from 0.
            IRow row = this.m_Sheet.GetRow(iRow - 1) ?? this.m_Sheet.CreateRow(iRow - 1);
            if (value is string)
            {
                row.CreateCell(iColumn - 1).SetCellValue((string)value);
            }
            else if (!(value is DBNull))
            {
                // DBNull leaves the cell unwritten; any other non-string must convert to double or
                // Convert throws.
                row.CreateCell(iColumn - 1).SetCellValue(Convert.ToDouble(value));
            }
        }

        public void Save(string strFileName)
        {
            // Writes to m_NewFileName, not the argument, and creates its folder first.
            Directory.CreateDirectory(Path.GetDirectoryName(this.m_NewFileName));
            using (FileStream stream = File.Create(this.m_NewFileName))
            {
                this.m_Book.Write(stream);
            }
        }

        public void Close()
        {
            this.m_Book.Close();
            this.m_Book = null;
            this.m_Sheet = null;
        }

        private IWorkbook Read(string strFileName)
        {
            using (FileStream stream = File.OpenRead(strFileName))
            {
                return new HSSFWorkbook(stream);
            }
        }
    }
}
