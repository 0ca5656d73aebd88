using NoahESDataMigratorGUI.Helpers;
using Xunit;

namespace NoahESDataMigratorGUI.Tests
{
    public class DelegateCommandTests
    {
        [Fact]
        public void ExecuteRunsTheCallback()
        {
            var runs = 0;
            new DelegateCommand(() => runs++).Execute(null);

            Assert.Equal(1, runs);
        }

        [Fact]
        public void CanExecuteAsksThePredicateAndIsTrueWithoutOne()
        {
            Assert.False(new DelegateCommand(null, x => (string)x == "yes").CanExecute("no"));
            Assert.True(new DelegateCommand(null, x => (string)x == "yes").CanExecute("yes"));
            Assert.True(new DelegateCommand(null).CanExecute("no"));
        }
    }
}
