using System.Collections.Generic;
using System.IO;
using ExcelDataReader;
using EvdeVex.Common.Models;

namespace EvdeVex.Common.Utilitys
{
    /// <summary>
    /// Reads a camera list from the first sheet of an Excel file (.xls or .xlsx). The first row is
    /// the header and is skipped; an empty row ends the list.
    /// </summary>
    public static class ExcelHelper
    {
        /// <summary>
        /// Columns: organisation, name, py, ip, port, url, ptz (1 or 0). Cameras are grouped under
        /// one organisation node per distinct organisation name, in sheet order.
        /// </summary>
        public static List<CameraInfo> ImportCameraInfoFromExcel(string filePath)
        {
            List<CameraInfo> organizations = new List<CameraInfo>();
            Dictionary<string, CameraInfo> byName = new Dictionary<string, CameraInfo>();
            foreach (object[] row in ReadRows(filePath))
            {
                string orgName = Cell(row, 0);
                CameraInfo org;
                if (!byName.TryGetValue(orgName, out org))
                {
                    org = new CameraInfo() { Type = AthenaII_CameraType.org, Name = orgName, Py = string.Empty };
                    byName.Add(orgName, org);
                    organizations.Add(org);
                }
                org.Children.Add(ReadCamera(row, 6));
            }
            return organizations;
        }

        /// <summary>
        /// Columns: parent organisation id, name, py, ip, port, url, valid (1 or 0), ptz (1 or 0).
        /// </summary>
        public static List<CameraInfo> ImportCameraInfoFromExcel2(string filePath)
        {
            List<CameraInfo> cameras = new List<CameraInfo>();
            foreach (object[] row in ReadRows(filePath))
            {
                CameraInfo camera = ReadCamera(row, 7);
                int parentID;
                int.TryParse(Cell(row, 0), out parentID);
                camera.ParentID = parentID;
                camera.IsValid = Cell(row, 6) == "1";
                cameras.Add(camera);
            }
            return cameras;
        }

        /// <summary>
        /// Both layouts hold name, py, ip, port and url in columns 1 to 5.
        /// </summary>
        private static CameraInfo ReadCamera(object[] row, int ptzColumn)
        {
            return new CameraInfo()
            {
                Type = AthenaII_CameraType.cam,
                Name = Cell(row, 1),
                Py = Cell(row, 2),
                IP = Cell(row, 3),
                Port = Cell(row, 4),
                Url = Cell(row, 5),
                IsPtz = Cell(row, ptzColumn) == "1"
            };
        }

        private static string Cell(object[] row, int index)
        {
            return index < row.Length && row[index] != null ? row[index].ToString().Trim() : string.Empty;
        }

        private static List<object[]> ReadRows(string filePath)
        {
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            List<object[]> rows = new List<object[]>();
            using (FileStream stream = File.Open(filePath, FileMode.Open, FileAccess.Read))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                bool header = true;
                while (reader.Read())
                {
                    object[] row = new object[reader.FieldCount];
                    for (int i = 0; i < row.Length; i++)
                        row[i] = reader.GetValue(i);
                    if (header)
                    {
                        header = false;
                        continue;
                    }
                    if (string.IsNullOrEmpty(Cell(row, 1)))
                        break;
                    rows.Add(row);
                }
            }
            return rows;
        }
    }
}
