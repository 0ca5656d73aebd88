/*
 * Resolves assemblies the runtime cannot find by reading them from this assembly's manifest
 * resources. Once Attach subscribes ResolveAssembly to AppDomain.AssemblyResolve, each request is
 * answered in a fixed order. An assembly already loaded is returned first. A name that failed
 * before gets null from a shared cache. Otherwise the lowercased name is looked up in two maps
 * filled by the static constructor, and the matching deflate-compressed resource is inflated and
 * loaded, together with its symbol bytes when a symbol entry exists. Misses are added to the cache
 * under a lock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;
using System.Threading;

#pragma warning disable CS0618
namespace Costura
{
    static class AssemblyLoader
    {
        /// <summary>
        /// Guards every read and write of nullCache. The lock is released while resources are read
        /// and loaded, so it protects only the dictionary itself.
        /// </summary>
        static object nullCacheLock = new object();
        /// <summary>
        /// Simple names that resolved to nothing. A name found here returns null at once, without
        /// reading the resources again.
        /// </summary>
        static Dictionary<string, bool> nullCache = new Dictionary<string, bool>();
        /// <summary>
        /// Each key is the lowercased simple name, prefixed with the culture name and a dot for
        /// culture-specific requests. Each value is a manifest resource name. Keys are matched
        /// exactly as written.
        /// </summary>
        static Dictionary<string, string> assemblyNames = new Dictionary<string, string>();
        static Dictionary<string, string> symbolNames = new Dictionary<string, string>();
        /// <summary>
        /// 0 until Attach first runs, then 1.
        /// </summary>
        static int isAttached;

        /// <summary>
        /// Dictionary.Add throws on a key that is already present, so a duplicate key in either map
        /// makes the type initializer fail, and with it every later use of AssemblyLoader. A symbol
        /// entry is read only after its assembly entry has been found, so a symbol key with no
        /// matching assembly key is never used.
        /// </summary>
        static AssemblyLoader()
        {
            assemblyNames.Add("exceptionhandling", "costura.exceptionhandling.dll.compressed");
            symbolNames.Add("exceptionhandling", "costura.exceptionhandling.pdb.compressed");
            assemblyNames.Add("log4net", "costura.log4net.dll.compressed");
            symbolNames.Add("misc", "costura.misc.pdb.compressed");
            assemblyNames.Add("microsoft.bcl.async", "costura.microsoft.bcl.async.dll.compressed");
            symbolNames.Add("microsoft.data.sqlclient", "costura.microsoft.data.sqlclient.pdb.compressed");
            assemblyNames.Add("microsoft.data.sqlclient", "costura.microsoft.data.sqlclient.dll.compressed");
            symbolNames.Add("microsoft.data.sqlclient.resources.*.*", "costura.microsoft.data.sqlclient.resources.*.*.satellite.dll.compressed");
            assemblyNames.Add("microsoft.data.sqlclient.resources.*.*", "costura.microsoft.data.sqlclient.resources.*.*.resources.dll.compressed");
            assemblyNames.Add("microsoft.extensions.dependencyinjection.abstractions", "costura.microsoft.extensions.dependencyinjection.abstractions.dll.compressed");
            assemblyNames.Add("microsoft.extensions.logging.abstractions", "costura.microsoft.extensions.logging.abstractions.dll.compressed");
            symbolNames.Add("system.data.sqlclient", "costura.system.data.sqlclient.pdb.compressed");
            assemblyNames.Add("misc", "costura.misc.dll.compressed");
            assemblyNames.Add("patientmanagerdocumentargumentservices", "costura.patientmanagerdocumentargumentservices.dll.compressed");
            assemblyNames.Add("patientmanagerserver", "costura.patientmanagerserver.dll.compressed");
            assemblyNames.Add("microsoft.identity.client", "costura.microsoft.identity.client.dll.compressed");
            assemblyNames.Add("system.enterpriseservices", "costura.system.enterpriseservices.dll.compressed");
            assemblyNames.Add("system.io", "costura.system.io.dll.compressed");
            assemblyNames.Add("system.runtime", "costura.system.runtime.dll.compressed");
            symbolNames.Add("system.data.sqlclient.resources.*.*", "costura.system.data.sqlclient.resources.*.*.satellite.pdb.compressed");
        }

        static string CultureToString(CultureInfo culture)
        {
            // Null and the invariant culture, whose Name is "", both map to "". A neutral request
            // therefore matches an assembly that has either.
            if (culture == null)
            {
                return "";
            }
            return culture.Name;
        }

        static Assembly ReadExistingAssembly(AssemblyName name)
        {
            var currentDomain = AppDomain.CurrentDomain;
            var assemblies = currentDomain.GetAssemblies();

            foreach (var assembly in assemblies)
            {
                if (assembly.FullName == name.FullName)
                {
                    return assembly;
                }

                var assemblyName = assembly.GetName();

                // Ordinal, case-sensitive comparison of simple names.
                if (assemblyName.Name != name.Name)
                {
                    continue;
                }

                if (CultureToString(assemblyName.CultureInfo) != CultureToString(name.CultureInfo))
                {
                    continue;
                }

                // A name without a token, such as a partial name, gives null; it counts as an
                // empty token.
                var pk1 = assemblyName.GetPublicKeyToken() ?? new byte[0];
                var pk2 = name.GetPublicKeyToken() ?? new byte[0];

                // Lengths are compared first, so an 8-byte token never matches an empty one.
                // Tokens of equal length are then compared byte by byte.
                if (pk1.Length != pk2.Length)
                {
                    continue;
                }

                var isMatch = true;

                for (var i = 0; i < pk1.Length; i++)
                {
                    if (pk1[i] != pk2[i])
                    {
                        isMatch = false;
                        break;
                    }
                }

                if (isMatch)
                {
                    return assembly;
                }
            }

            return null;
        }

        static void CopyTo(Stream source, Stream destination)
        {
            // Reads up to 81920 bytes per pass. The loop ends only when Read returns 0, so a short
            // read just leads to another pass.
            var buffer = new byte[81920];
            int count;

            while ((count = source.Read(buffer, 0, buffer.Length)) != 0)
            {
                destination.Write(buffer, 0, count);
            }
        }

        static Stream LoadStream(string fullName)
        {
            var currentAssembly = Assembly.GetExecutingAssembly();

            // A ".compressed" resource is inflated in full into memory. The resource and deflate
            // streams are disposed on return, while the returned MemoryStream, rewound to 0,
            // belongs to the caller. A missing resource gives null in either branch.
            if (fullName.EndsWith(".compressed"))
            {
                using (var stream = currentAssembly.GetManifestResourceStream(fullName))
                {
                    if (stream == null)
                    {
                        return null;
                    }

                    using (var compressStream = new DeflateStream(stream, CompressionMode.Decompress))
                    {
                        var memStream = new MemoryStream();
                        CopyTo(compressStream, memStream);
                        memStream.Position = 0;
                        return memStream;
                    }
                }
            }

            return currentAssembly.GetManifestResourceStream(fullName);
        }

        /// <summary>
        /// Null when the name has no entry in the map.
        /// </summary>
        static Stream LoadStream(Dictionary<string, string> resourceNames, string name)
        {
            if (resourceNames.TryGetValue(name, out var resourceName))
            {
                return LoadStream(resourceName);
            }

            return null;
        }

        static byte[] ReadStream(Stream stream)
        {
            // Needs a stream that reports Length. The MemoryStream wraps the fixed-size array, so
            // it is filled in place and the array itself is returned.
            var buffer = new byte[stream.Length];
            using (var ms = new MemoryStream(buffer))
            {
                CopyTo(stream, ms);
            }
            return buffer;
        }

        static Assembly ReadFromEmbeddedResources(Dictionary<string, string> assemblyNames, Dictionary<string, string> symbolNames, AssemblyName requestedAssemblyName)
        {
            var executingAssembly = Assembly.GetExecutingAssembly();
            // Builds the lookup key. "Foo" with culture "de-DE" becomes "de-DE.foo", since the
            // culture part is not lowercased; a null or empty culture leaves just "foo".
            var assemblyName = requestedAssemblyName.Name.ToLowerInvariant();
            if (requestedAssemblyName.CultureInfo != null && !string.IsNullOrEmpty(requestedAssemblyName.CultureInfo.Name))
            {
                assemblyName = requestedAssemblyName.CultureInfo.Name + "." + assemblyName;
            }

            using (var assemblyStream = LoadStream(assemblyNames, assemblyName))
            {
                if (assemblyStream == null)
                {
                    return null;
                }

                var assemblyRawBytes = ReadStream(assemblyStream);

                // The symbol map is consulted only after the assembly resource was found. With
                // symbol bytes the assembly is loaded together with them, otherwise from its bytes
                // alone.
                using (var pdbStream = LoadStream(symbolNames, assemblyName))
                {
                    if (pdbStream != null)
                    {
                        var pdbRawBytes = ReadStream(pdbStream);
                        return Assembly.Load(assemblyRawBytes, pdbRawBytes);
                    }

                    return Assembly.Load(assemblyRawBytes);
                }
            }
        }

        /// <summary>
        /// An already loaded match is returned first, so a request for an assembly already in the
        /// domain never loads a second copy from resources.
        /// </summary>
        public static Assembly ResolveAssembly(object sender, ResolveEventArgs e)
        {
            var name = new AssemblyName(e.Name);

            var existingAssembly = ReadExistingAssembly(name);
            if (existingAssembly != null)
            {
                return existingAssembly;
            }

            // The cache is keyed by simple name only, without culture or version. After one miss,
            // later requests for that simple name with any culture return null.
            lock (nullCacheLock)
            {
                if (nullCache.ContainsKey(name.Name))
                {
                    return null;
                }
            }

            var targetAssembly = ReadFromEmbeddedResources(assemblyNames, symbolNames, name);

            if (targetAssembly != null)
            {
                return targetAssembly;
            }

            lock (nullCacheLock)
            {
                nullCache[name.Name] = true;
            }

            return null;
        }

        /// <summary>
        /// Attaches the assembly loader to the current app-domain.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Attach()
        {
            // Exchange sets the flag and returns its old value atomically. Only the first of any
            // number of calls, including concurrent ones, adds the handler.
            if (Interlocked.Exchange(ref isAttached, 1) == 1)
            {
                return;
            }
            AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;
        }
    }
}
#pragma warning restore CS0618
