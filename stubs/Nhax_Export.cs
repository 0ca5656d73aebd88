// Stand-in for the NHAX writer of the library PatientManagerServer: it writes each patient's
// fdm_pat row with its fdm_akt rows to the file as XML. It neither encrypts nor writes fast views.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Himsa.Noah.BusinessAPI;
using MySqlConnector;

namespace PatientManagerServer.ImportExport.NoahDatenbank
{
    public class Nhax_Export
    {
        public enum NHAX_EXPORT_TYPE
        {
            AllActions
        }

        private readonly string _filename;
        private readonly BusinessAPI _businessApi;
        private readonly FileStream _stream;
        private readonly XmlWriter _writer;
        private int _patientsCount;

        /// <summary>
        /// Creates the file; it is complete XML only after Finish.
        /// </summary>
        public Nhax_Export(string filename, BusinessAPI businessApi, string password, bool encrypt)
        {
            _filename = filename;
            _businessApi = businessApi;
            _stream = new FileStream(filename, FileMode.Create, FileAccess.Write);
            _writer = XmlWriter.Create(_stream, new XmlWriterSettings { Indent = true });
            _writer.WriteStartElement("nhax");
        }

        public bool IncludeActionsWithRevisedFlag { get; set; }
        public bool LockAndEncryptFile { get; set; }
        public NHAX_EXPORT_TYPE ExportActions { get; set; }
        public bool CheckModifiedDate { get; set; }
        public Func<Record, bool> DatePredicate { get; set; }
        public bool ShouldAskToCancelBecauseOfMaxPatientsLimit { get; set; }
        public bool ShouldFailOnError { get; set; }
        public bool IncludeFastviews { get; set; }

        public long ProcessedBytes
        {
            get
            {
                _writer.Flush();
                return _stream.Length;
            }
        }

        public string ProgressText => $"{_patientsCount} patients in {Path.GetFileName(_filename)}";

        /// <summary>
        /// Writes each patient found with its actions, leaving out the actions that fail
        /// DatePredicate when CheckModifiedDate is set; returns how many patients were written.
        /// </summary>
        public int ExportPatientsAndActions(IEnumerable<int> patientIds)
        {
            var written = 0;
            foreach (var patientId in patientIds)
            {
                var patient = Read("SELECT * FROM [fdm_pat] WHERE [patid] = @patid", patientId).SingleOrDefault();
                if (patient == null) continue;

                _writer.WriteStartElement("patient");
                WriteValues(patient);
                foreach (var action in Read("SELECT * FROM [fdm_akt] WHERE [pat_nr] = @patid", patientId))
                {
                    if (CheckModifiedDate && !DatePredicate(action)) continue;

                    _writer.WriteStartElement("action");
                    WriteValues(action);
                    _writer.WriteEndElement();
                }
                _writer.WriteEndElement();
                written++;
            }
            _patientsCount += written;
            return written;
        }

        /// <summary>
        /// Ends and closes the file.
        /// </summary>
        public void Finish()
        {
            _writer.WriteEndElement();
            _writer.Close();
            _stream.Close();
        }

        private List<Record> Read(string sql, int patientId)
        {
            return _businessApi.DataSource.ExecuteList(SqlCommand.CreateCommand(sql, x => x.ToRecord(), new MySqlParameter("@patid", patientId)));
        }

        private void WriteValues(Record record)
        {
            foreach (var value in record.Values.Where(x => !(x.Value is DBNull)))
            {
                var text = value.Value is DateTime date ? XmlConvert.ToString(date, XmlDateTimeSerializationMode.Unspecified) : Convert.ToString(value.Value, CultureInfo.InvariantCulture);
                _writer.WriteAttributeString(XmlConvert.EncodeLocalName(value.Key), text);
            }
        }
    }
}
