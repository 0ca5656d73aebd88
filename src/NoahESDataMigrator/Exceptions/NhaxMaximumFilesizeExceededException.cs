using System;

namespace NoahESDataMigrator.Exceptions
{
    /// <summary>
    /// Thrown when a finished NHAX file is larger than the maximum file size.
    /// </summary>
    public class NhaxMaximumFilesizeExceededException : Exception
    {
        public NhaxMaximumFilesizeExceededException(string message, string detail) : base(message)
        {
            Detail = detail;
        }

        public string Detail { get; }
    }
}
