/*
 * Holds this assembly's manifest module, set once by the static constructor, and resolves types in
 * it by token.
 */
namespace TypeResolution
{
    using System;
    using System.Runtime;
    using System.Reflection;
    
    internal class ModuleTypeResolver
    {
        
        internal static System.Reflection.Module ManifestModule;
        
        static ModuleTypeResolver()
        {
            ManifestModule = typeof(ModuleTypeResolver).Assembly.ManifestModule;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ResolveTypeByToken(int typeToken)
        {
            // OR-ing with 0x2000000 turns 5 into 0x2000005 before resolving; the returned Type is
            // discarded.
            ManifestModule.ResolveType(typeToken | 0x2000000);
        }
    }
}
