using System;
using Costura;
using Xunit;

namespace NoahESDataMigratorGUI.Tests
{
    public class AssemblyLoaderTests
    {
        [Fact]
        public void ResolveAssemblyGivesTheLoadedAssemblyAndNullForAnUnknownName()
        {
            var loaded = typeof(Settings).Assembly;

            Assert.Same(loaded, AssemblyLoader.ResolveAssembly(null, new ResolveEventArgs(loaded.FullName)));
            // A name without a public key token matches the loaded unsigned assembly.
            Assert.Same(loaded, AssemblyLoader.ResolveAssembly(null, new ResolveEventArgs(loaded.GetName().Name)));
            Assert.Null(AssemblyLoader.ResolveAssembly(null, new ResolveEventArgs("NotEmbeddedAnywhere, Version=1.0.0.0")));
        }
    }
}
