/*
 * Tests the camera-list import from an .xlsx sheet and the checks of the password-change dialog.
 * WriteSheet writes a minimal one-sheet workbook to the temp folder by zipping hand-written
 * package parts. The password test sets the shared AthenaIIData.Password and resets it in a
 * finally block.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using EvdeVex.Common.Models;
using EvdeVex.Common.Utilitys;
using EvdeVex.Core.Datas;
using Valtano.Applications.ApolloPro.ViewModels.Dialogs;
using Xunit;

namespace Tests
{
    public class AppTests
    {
        /// <summary>
        /// Writes a one-sheet .xlsx whose cells are inline strings.
        /// </summary>
        private static string WriteSheet(params string[][] rows)
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
            StringBuilder sheet = new StringBuilder("<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
            for (int r = 0; r < rows.Length; r++)
            {
                sheet.Append("<row r=\"" + (r + 1) + "\">");
                for (int c = 0; c < rows[r].Length; c++)
                    sheet.Append("<c r=\"" + (char)('A' + c) + (r + 1) + "\" t=\"inlineStr\"><is><t>" + rows[r][c] + "</t></is></c>");
                sheet.Append("</row>");
            }
            sheet.Append("</sheetData></worksheet>");
            // The parts chain from the package root: _rels/.rels points to the workbook, its own
            // rels file points to sheet1.xml, and [Content_Types].xml types each part.
            Dictionary<string, string> parts = new Dictionary<string, string>
            {
                ["[Content_Types].xml"] = "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>",
                ["_rels/.rels"] = "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>",
                ["xl/workbook.xml"] = "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets><sheet name=\"Sheet1\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>",
                ["xl/_rels/workbook.xml.rels"] = "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>",
                ["xl/worksheets/sheet1.xml"] = sheet.ToString()
            };
            // Create mode needs a path that does not exist yet, which the random name provides.
            // The archive is complete only once disposed.
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
                foreach (KeyValuePair<string, string> part in parts)
                    using (StreamWriter writer = new StreamWriter(zip.CreateEntry(part.Key).Open()))
                        writer.Write(part.Value);
            return path;
        }

        [Fact]
        public void CameraListImportReadsRowsAfterTheHeaderUntilAnEmptyRow()
        {
            // Rows: header, two cameras, an all-empty row, then a row the import is expected to
            // stop before.
            string path = WriteSheet(
                new[] { "pid", "name", "py", "ip", "port", "url", "valid", "ptz" },
                new[] { "3", "Gate", "gate", "127.0.0.1", "554", "rtsp://127.0.0.1/1", "1", "0" },
                new[] { "4", "Hall", "hall", "127.0.0.2", "8554", "rtsp://127.0.0.2/1", "0", "1" },
                new[] { "", "", "", "", "", "", "", "" },
                new[] { "5", "After", "after", "", "", "", "", "" });

            List<CameraInfo> cameras = ExcelHelper.ImportCameraInfoFromExcel2(path);

            Assert.Equal(new[] { "Gate", "Hall" }, cameras.Select(c => c.Name));
            CameraInfo hall = cameras[1];
            // Hall checks each column: pid "4" becomes ParentID 4, port stays the string "8554",
            // valid "0" gives false and ptz "1" gives true. Type is expected to be cam although
            // the sheet has no type column.
            Assert.Equal(4, hall.ParentID);
            Assert.Equal("127.0.0.2", hall.IP);
            Assert.Equal("8554", hall.Port);
            Assert.Equal("rtsp://127.0.0.2/1", hall.Url);
            Assert.False(hall.IsValid);
            Assert.True(hall.IsPtz);
            Assert.True(cameras[0].IsValid);
            Assert.Equal(AthenaII_CameraType.cam, hall.Type);
        }

        [Fact]
        public void ChangeOwnPasswordChecksTheOldPasswordThenTheConfirmationThenThatItChanges()
        {
            AthenaIIData.Password = "old";
            ModifyPasswordDialogViewModel viewModel = new ModifyPasswordDialogViewModel();
            try
            {
                // Each SetPassword call is expected to report one failing check, in this order. A
                // wrong old password sets PassErrTxt. With the right one, a mismatched
                // confirmation sets VerifyErrTxt. A confirmed new password equal to the old one
                // sets NewErrTxt.
                viewModel.Password = "wrong";
                viewModel.NewPass = "new";
                viewModel.VerifyPass = "new";
                viewModel.SetPassword();
                Assert.NotEmpty(viewModel.PassErrTxt);

                viewModel.Password = "old";
                viewModel.VerifyPass = "other";
                viewModel.SetPassword();
                Assert.Empty(viewModel.PassErrTxt);
                Assert.NotEmpty(viewModel.VerifyErrTxt);

                viewModel.NewPass = "old";
                viewModel.VerifyPass = "old";
                viewModel.SetPassword();
                Assert.Empty(viewModel.VerifyErrTxt);
                Assert.NotEmpty(viewModel.NewErrTxt);
                // The OK button is expected to stay enabled even while NewErrTxt reports an error.
                Assert.True(viewModel.OKBtnEnabled);
            }
            finally
            {
                // This runs even when an assertion fails, so later tests do not see "old".
                viewModel.Clear();
                AthenaIIData.Password = string.Empty;
            }
        }
    }
}
