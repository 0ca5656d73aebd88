/*
 * Writes queued patient ids into a sequence of Nhax files, opening each file lazily and naming it
 * from the template and the next file number. After each ExportPatient call, the open file's
 * processed byte count is checked against the intended size. Once past it, the file is finished
 * and its size on disk is checked against the maximum; an oversized file is deleted and its
 * patients are recorded as failed. Callers make any number of ExportPatient calls, then call
 * CompleteExport once.
 */
using Himsa.Noah.BusinessAPI;
using NoahESDataMigrator.Exceptions;
using PatientManagerServer.ImportExport;
using PatientManagerServer.ImportExport.NoahDatenbank;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NoahESDataMigratorGUI.Nhax
{
    public class NhaxMultiWriter
    {
        private string _filenameTemplate;
        private BusinessAPI _businessApi;
        private string _password;
        /// <summary>
        /// Both limits are replaced by the constructor arguments.
        /// </summary>
        private long _intendedBytesPerFile = 1 * 1024;   // 1 kB
        private long _maxBytesPerFile = 1 * 1024;   // 1 kB
        private bool _includeFastViews;
        private Nhax_Export _nhaxwriter;
        private int _fileCount;
        private int _exportedPatientsCount = 0;
        /// <summary>
        /// Ids written into the open file. The list is kept after the file closes, until the next
        /// file opens, so failures can be attributed to the closed file's patients.
        /// </summary>
        private List<int> _patientIdsInCurrentFile;
        /// <summary>
        /// Ids waiting to be written. An id is never queued twice, and the list is cleared after
        /// each write.
        /// </summary>
        private List<int> _patientIdsToExport;
        private List<string> _filenames = new List<string>();
        private string _progressText;
        private Dictionary<int, string> _failedExportPatientIds = new Dictionary<int, string>();

        public NhaxMultiWriter(string filenameTemplate,
            BusinessAPI businessApi,
            string password,
            long intendedBytesPerFile,
            long maxBytesPerFile,
            bool includeFastViews)
        {
            _filenameTemplate = filenameTemplate;
            _businessApi = businessApi;
            _password = password;
            _intendedBytesPerFile = intendedBytesPerFile;
            _maxBytesPerFile = maxBytesPerFile;
            _includeFastViews = includeFastViews;
        }

        public void ExportPatient(int patientId)
        {
            if (_patientIdsToExport == null) _patientIdsToExport = new List<int>();
            if (!_patientIdsToExport.Contains(patientId)) _patientIdsToExport.Add(patientId);

            // When the limit has been passed, the file is closed and the id only stays queued. It
            // is written into the new file on the next call, together with that call's id, or by
            // CompleteExport.
            if (ShouldBeFinalized())
            {
                FinalizeExportAndCheckForSize();
            }
            else
            {
                ExportPatients();
            }
        }

        private void ExportPatients()
        {
            if (_nhaxwriter == null)
            {
                _patientIdsInCurrentFile = new List<int>();
                // The number is the count of names plus one: template "export_{0}.nhax" with two
                // names already present gives "export_3.nhax". A deleted file's name is removed,
                // so the next file reuses its number.
                Filenames.Add(String.Format(_filenameTemplate, Filenames.Count + 1));
                _nhaxwriter = new Nhax_Export(CurrentFilename, _businessApi, _password, false);
                _nhaxwriter.IncludeActionsWithRevisedFlag = true;
                _nhaxwriter.LockAndEncryptFile = false;
                _nhaxwriter.ExportActions = Nhax_Export.NHAX_EXPORT_TYPE.AllActions;
                _nhaxwriter.CheckModifiedDate = true;
                // Reads mdb_modified as an object and passes it to Utilities.IsDate.
                _nhaxwriter.DatePredicate = x => NoahESDataMigrator.Utilities.IsDate(x.ReadValue<object>("mdb_modified"));
                _nhaxwriter.ShouldAskToCancelBecauseOfMaxPatientsLimit = false;
                _nhaxwriter.ShouldFailOnError = false;
                _nhaxwriter.IncludeFastviews = _includeFastViews;
            }

            if (_patientIdsToExport != null && _patientIdsToExport.Count > 0)
            {
                // Sorting hands Nhax_Export the ids in ascending order.
                _patientIdsToExport.Sort();

                foreach (var patientId in _patientIdsToExport)
                {
                    if (!_patientIdsInCurrentFile.Contains(patientId))
                        _patientIdsInCurrentFile.Add(patientId);
                }

                // Adds the count that Nhax_Export returns for this batch.
                _exportedPatientsCount += _nhaxwriter.ExportPatientsAndActions(_patientIdsToExport);

                _patientIdsToExport.Clear();
            }

            // Copied after every write, so ProgressText reflects the most recent call.
            _progressText = _nhaxwriter.ProgressText;
        }

        private bool ShouldBeFinalized()
        {
            if (_nhaxwriter == null) return false;

            var bytes = _nhaxwriter.ProcessedBytes;

            // Strictly greater: with an intended size of 1024, a file at exactly 1024 processed
            // bytes stays open.
            if(bytes > _intendedBytesPerFile)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Trace for an oversized file: FinalizeExport first stores the final progress text for
        /// each of its patients. The throw below is then caught, and the indexer overwrites those
        /// entries with the exception's message.
        /// </summary>
        private void FinalizeExportAndCheckForSize()
        {
            FinalizeExport();

            try
            {
                var size = SizeOfFile(CurrentFilename);

                if (_maxBytesPerFile > 0 && size > _maxBytesPerFile)
                {
                    DeleteCurrentFile();
                    throw new NhaxMaximumFilesizeExceededException(String.Format(Translation.MaximumFilesizeForExceededTextFormat, "Nhax", PercentageRepresentation.NewBytePercentageStructure(_maxBytesPerFile).ToString(), "[unreadable]1][unreadable]"), $"[unreadable] - { _filenames.Count}" + "\"");
                }
            }
            catch(Exception ex)
            {
                // Any failure here, including the size error just thrown, is recorded against
                // every patient of the file, and the export continues.
                foreach (var patientNumber in _patientIdsInCurrentFile) FailedExportPatientIds[patientNumber] = ex.Message;
            }
        }

        private void FinalizeExport()
        {
            _nhaxwriter.Finish();

            // Measured on disk after Finish. With a maximum of 0 or less, no file counts as
            // oversized.
            var oversized = _maxBytesPerFile > 0 && SizeOfFile(CurrentFilename) > _maxBytesPerFile;

            foreach(var patientNumber in _patientIdsInCurrentFile)
            {
                // Every patient in a closed file over the maximum size gets an entry holding the
                // writer's final progress text. An id that is already present keeps its existing
                // message.
                if (oversized && !_failedExportPatientIds.Keys.Contains(patientNumber))
                {
                    _failedExportPatientIds.Add(patientNumber, _nhaxwriter.ProgressText);
                }
            }

            // Clearing the writer makes the next ExportPatients call open a new file.
            _nhaxwriter = null;

            _fileCount++;
        }

        /// <summary>
        /// Writes the patients still queued, finishes the open file, then checks its size.
        /// </summary>
        public void CompleteExport()
        {
            if (_patientIdsToExport != null && _patientIdsToExport.Count > 0) ExportPatients();
            if (_nhaxwriter != null) FinalizeExport();

            // Here an oversized file keeps FinalizeExport's progress-text entries and is deleted,
            // and the exception reaches the caller instead of being caught. When nothing was
            // queued and no file was open, this checks the most recent remaining file again.
            var size = SizeOfFile(CurrentFilename);

            if (_maxBytesPerFile > 0 && size > _maxBytesPerFile)
            {
                DeleteCurrentFile();
                throw new NhaxMaximumFilesizeExceededException(String.Format(Translation.MaximumFilesizeForExceededTextFormat, "Nhax", PercentageRepresentation.NewBytePercentageStructure(_maxBytesPerFile).ToString(), "[unreadable]1][unreadable]"), $"[unreadable] - { _filenames.Count}" + "\"");
            }
        }

        /// <summary>
        /// 0 for a missing file, which covers the empty name returned when no file exists.
        /// </summary>
        private long SizeOfFile(string filename)
        {
            if (File.Exists(filename))
            {
                return new FileInfo(filename).Length;
            }

            return 0;
        }

        private void DeleteCurrentFile()
        {
            // The file is deleted from disk; removing its name makes CurrentFilename point to the
            // previous file, or to "" when none remain.
            File.Delete(CurrentFilename);
            _filenames.Remove(CurrentFilename);
            _nhaxwriter = null;
        }

        public List<string> Filenames { get => _filenames; private set => _filenames = value; }
        /// <summary>
        /// "" when no file has been opened or all files were deleted.
        /// </summary>
        public string CurrentFilename => _filenames.Count == 0 ? "" : _filenames.Last();

        public int PatientsProgressCount => _exportedPatientsCount;

        public string ProgressText { get => _progressText; private set => _progressText = value; }

        public Dictionary<int, string> FailedExportPatientIds { get => _failedExportPatientIds; private set => _failedExportPatientIds = value; }
    }
}
