using System.Collections.Generic;
using NoahESDataMigratorGUI.Models;
using Xunit;

namespace NoahESDataMigratorGUI.Tests
{
    public class UploadFileInfoTests
    {
        [Fact]
        public void AChangedValueIsToldToTheViewAndAnUnchangedOneIsNot()
        {
            var info = new UploadFileInfo(null, "export1.nhax", "Waiting", "0 %", "0", "");
            var changed = new List<string>();
            info.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            info.Progress = "50 %";
            info.Status = "Waiting";

            Assert.Equal(new[] { "Progress" }, changed);
            Assert.Equal("50 %", info.Progress);
        }
    }
}
