// Replacement for System.CodeDom's runtime C# compiling, which .NET here does not support: it hands the
// source on to Roslyn (Microsoft.CodeAnalysis.CSharp) and loads the result in memory.
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;

namespace System.CodeDom.Compiler
{
    public class CompilerParameters
    {
        public bool GenerateInMemory { get; set; }
        public List<string> ReferencedAssemblies { get; } = new();
    }

    public class CompilerError
    {
        public string ErrorText { get; set; }
        public override string ToString() => ErrorText;
    }

    public class CompilerErrorCollection : List<CompilerError>
    {
        public bool HasErrors => Count > 0;
    }

    public class CompilerResults
    {
        public CompilerErrorCollection Errors { get; } = new();
        public Assembly CompiledAssembly { get; internal set; }
    }
}

namespace Microsoft.CSharp
{
    public class CSharpCodeProvider
    {
        public CompilerResults CompileAssemblyFromSource(CompilerParameters options, params string[] sources)
        {
            var references = new List<string>();
            foreach (var name in options.ReferencedAssemblies)
            {
                if (name == "System.dll")
                    references.AddRange(((string)AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES")).Split(Path.PathSeparator));
                else if (name == "UnityEngine.dll")
                    references.Add(typeof(UnityEngine.Object).Assembly.Location);
                else
                    references.Add(name);
            }
            var compilation = CSharpCompilation.Create("TempAssembly" + Guid.NewGuid().ToString("N"),
                sources.Select(s => CSharpSyntaxTree.ParseText(s)),
                references.Where(File.Exists).Distinct().Select(r => MetadataReference.CreateFromFile(r)),
                new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
            var results = new CompilerResults();
            using var image = new MemoryStream();
            var emitted = compilation.Emit(image);
            foreach (var d in emitted.Diagnostics.Where(d => d.Severity == DiagnosticSeverity.Error))
                results.Errors.Add(new CompilerError { ErrorText = d.ToString() });
            if (emitted.Success) results.CompiledAssembly = Assembly.Load(image.ToArray());
            return results;
        }
    }
}
