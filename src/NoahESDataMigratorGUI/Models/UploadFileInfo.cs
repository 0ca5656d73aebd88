/*
 * Holds one row of upload state: a file's optional id and name plus status, progress, failure and
 * update values kept as display strings, each setter passing its backing field by reference to
 * UpdateValue from ViewModelBase.
 */
using System;
using NoahESDataMigratorGUI.ViewModels;

namespace NoahESDataMigratorGUI.Models
{
    public class UploadFileInfo : ViewModelBase
    {
        public Guid? FileId { get => _fileId; set => UpdateValue(ref _fileId, value); }
        public string Filename { get => _filename; set => UpdateValue(ref _filename, value); }

        public string Status { get => _status; set => UpdateValue(ref _status, value); }
        public string Progress { get => _progress; set => UpdateValue(ref _progress, value); }
        public string Failed { get => _failed; set => UpdateValue(ref _failed, value); }
        public string Updated { get => _updated; set => UpdateValue(ref _updated, value); }

        private Guid? _fileId;
        private string _filename;
        private string _status;
        private string _progress;
        private string _failed;
        private string _updated;
        /// <summary>
        /// Assigns through the properties rather than the fields, so every initial value also
        /// passes through UpdateValue.
        /// </summary>
        public UploadFileInfo(Guid? fileId, string filename, string status, string progress, string failed, string updated)
        {
            FileId = fileId;
            Filename = filename;

            Status = status;
            Progress = progress;
            Failed = failed;
            Updated = updated;
        }
    }
}
