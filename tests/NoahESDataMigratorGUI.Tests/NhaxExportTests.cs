using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BusinessSystemExternalControlsLibrary.Implementation;
using Himsa.Noah.BusinessAPI;
using MySqlConnector;
using NoahESDataMigrator.Exceptions;
using NoahESDataMigratorGUI.Nhax;
using NoahESDataMigratorGUI.ViewModels;
using Xunit;

namespace NoahESDataMigratorGUI.Tests
{
    /// <summary>
    /// Runs on the MariaDB that run-tests.sh starts; each test empties the tables and makes its
    /// own rows.
    /// </summary>
    public class NhaxExportTests : IDisposable
    {
        private static readonly string ConnectionString = Environment.GetEnvironmentVariable("NOAH_TEST_CONNECTION")
            ?? throw new InvalidOperationException("NOAH_TEST_CONNECTION is not set; run the tests with run-tests.sh.");

        private static readonly string[] Tables = { "fdm_pat", "fdm_akt", "fdm_histakt", "fdm_logbuch", "fdm_rdocs", "fdm_rechn", "fdm_rgpos", "fdm_terim" };

        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public NhaxExportTests()
        {
            Directory.CreateDirectory(_folder);
            foreach (var table in Tables)
            {
                Execute($"DELETE FROM `{table}`");
            }
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private static void Execute(string sql, params object[] values)
        {
            using (var connection = new MySqlConnection(ConnectionString))
            {
                connection.Open();
                using (var command = new MySqlCommand(sql, connection))
                {
                    for (var i = 0; i < values.Length; i++)
                    {
                        command.Parameters.AddWithValue("@p" + i, values[i]);
                    }
                    command.ExecuteNonQuery();
                }
            }
        }

        private static void AddPatient(int patientId, string actionText = "visit")
        {
            var modified = new DateTime(2026, 11, 30);
            Execute("INSERT INTO fdm_pat (patid, name, mdb_modified) VALUES (@p0, @p1, @p2)", patientId, "Patient " + patientId, modified);
            Execute("INSERT INTO fdm_akt (pat_nr, akttext, mdb_modified) VALUES (@p0, @p1, @p2)", patientId, actionText, modified);
            Execute("INSERT INTO fdm_akt (pat_nr, akttext, mdb_modified) VALUES (@p0, 'no date', NULL)", patientId);
        }

        private NhaxMultiFileExporter NewExporter(long intendedBytesPerFile, long maxBytesPerFile, long maxActionsPerPatient = 0)
        {
            var businessApi = new BusinessAPI(new ServerProfile { name = "test", ConnectionString = ConnectionString }, "user", "password", new BSCallback());
            return new NhaxMultiFileExporter(Path.Combine(_folder, "export{0}.nhax"), businessApi, intendedBytesPerFile, maxBytesPerFile, maxActionsPerPatient);
        }

        private static List<int> PatientIdsIn(string filename)
        {
            return XDocument.Load(filename).Root.Elements("patient").Select(x => (int)x.Attribute("patid")).ToList();
        }

        [Fact]
        public void ExportSplitsThePatientsIntoNumberedCompleteFiles()
        {
            for (var patientId = 1; patientId <= 25; patientId++) AddPatient(patientId);
            var exporter = NewExporter(intendedBytesPerFile: 1000, maxBytesPerFile: 0);

            exporter.Export();

            Assert.True(exporter.Filenames.Count > 2);
            Assert.Equal(Enumerable.Range(1, exporter.Filenames.Count).Select(x => Path.Combine(_folder, $"export{x}.nhax")), exporter.Filenames);
            Assert.Equal(Enumerable.Range(1, 25), exporter.Filenames.SelectMany(PatientIdsIn).OrderBy(x => x));
            var actions = exporter.Filenames.SelectMany(x => XDocument.Load(x).Descendants("action")).ToList();
            Assert.Equal(25, actions.Count);
            Assert.All(actions, x => Assert.Equal("visit", (string)x.Attribute("akttext")));
            Assert.True(exporter.Finished);
            Assert.Equal(25, exporter.PatientsTotalCount);
            Assert.Equal(25, exporter.PatientsProgressCount);
            Assert.Empty(exporter.GetAllFailedExportPatientIds());
        }

        [Fact]
        public void ExportOfNoPatientsWritesNoFile()
        {
            var exporter = NewExporter(intendedBytesPerFile: 1000, maxBytesPerFile: 0);

            exporter.Export();

            Assert.True(exporter.Finished);
            Assert.Empty(exporter.Filenames);
            Assert.Empty(Directory.GetFiles(_folder));
        }

        [Fact]
        public void AFileOverTheMaximumIsDeletedAndItsPatientsRecorded()
        {
            // An intended size of one byte closes the file after each call: the files hold
            // [1], [2, 3] and [4]; the second and the last are over the maximum.
            var bigText = new string('x', 5000);
            AddPatient(1);
            AddPatient(2);
            AddPatient(3, bigText);
            AddPatient(4, bigText);
            var exporter = NewExporter(intendedBytesPerFile: 1, maxBytesPerFile: 3000);

            var exception = Assert.Throws<NhaxMaximumFilesizeExceededException>(() => exporter.Export());

            Assert.Equal(new[] { Path.Combine(_folder, "export1.nhax") }, exporter.Filenames);
            Assert.Equal(exporter.Filenames, Directory.GetFiles(_folder));
            Assert.Equal(new[] { 1 }, PatientIdsIn(exporter.Filenames[0]));
            var failed = exporter.GetAllFailedExportPatientIds();
            Assert.Equal(new[] { 2, 3, 4 }, failed.Keys.OrderBy(x => x));
            Assert.Equal(exception.Message, failed[2]);
            Assert.Equal(exception.Message, failed[3]);
        }

        [Fact]
        public void ExportAfterAbortWritesNoFile()
        {
            AddPatient(1);
            var exporter = NewExporter(intendedBytesPerFile: 1000, maxBytesPerFile: 0);

            exporter.Abort();
            exporter.Export();

            Assert.Empty(exporter.Filenames);
            Assert.Empty(Directory.GetFiles(_folder));
        }

        [Fact]
        public void PatientAndActionReadsFindTheRowsOfTheDatabase()
        {
            AddPatient(7);
            var allAtOnce = NewExporter(1000, 0);
            Assert.Equal(7, allAtOnce.GetNoah4Patient(7).patid);
            Assert.Null(allAtOnce.GetNoah4Patient(8));

            foreach (var table in Tables.Skip(3))
            {
                Execute($"INSERT INTO `{table}` (patid) VALUES (7)");
            }
            Execute("INSERT INTO fdm_histakt (pat_nr) VALUES (7)");
            // Two fdm_akt rows and one row in each of the six other tables.
            Assert.Equal(8, allAtOnce.GetActionsForPatient(7).Count);
            Assert.Null(allAtOnce.Exception);

            // The part-by-part SQL fails at its first query, at its tableid constant.
            var partByPart = NewExporter(1000, 0, maxActionsPerPatient: 10);
            Assert.Empty(partByPart.GetActionsForPatient(7));
            Assert.NotNull(partByPart.Exception);
        }
    }
}
