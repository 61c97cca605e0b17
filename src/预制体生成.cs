/*
 * Compiles each string in datas in memory as C# source against System and UnityEngine. It then
 * calls the static method TempMethod of class TempClass with no arguments. A compile error logs
 * every message and stops the remaining strings. The component disables itself after one Update.
 */
using UnityEngine;
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using System.Collections.Generic;

public class 预制体生成:MonoBehaviour
{
    public List<string> datas;
    void Update()
    {
        foreach(string data in datas){
        var provider = new CSharpCodeProvider();
            var compilerParams = new CompilerParameters
            {
                GenerateInMemory = true,
                ReferencedAssemblies = { "System.dll", "UnityEngine.dll" }
            };
            var results = provider.CompileAssemblyFromSource(compilerParams, data);
            if (results.Errors.HasErrors)
            {
                foreach (CompilerError error in results.Errors)
                {
                    Debug.LogError(error.ErrorText);
                }
                break;
            }
            var type = results.CompiledAssembly.GetType("TempClass");
            var method = type.GetMethod("TempMethod");
            method.Invoke(null, null);}
        enabled=false;
    }
}
