/*
 * Builds a Visual Basic class from added code pieces, compiles it in memory and runs it. It
 * compiles against a fixed set of system assemblies plus any the caller adds. Callers add imports,
 * references, body code and extra functions. They then call Execute, which compiles and runs
 * Result, or Compile, which only builds the instance. Errors are collected as text in ErrorMessage
 * instead of being thrown, and the return value of the script's Result is kept in Result.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Tools;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms;

public class ScriptEngine
{
  private string mScriptCode;
  private string mErrorMessage;
  private object mResult;
  private ScriptBase mScriptClass;
  /// <summary>
  /// These three lists hold strings and stay in effect across compiles until Clear is called.
  /// </summary>
  private ArrayList mReferenceAssemblies;
  private ArrayList mNamespaces;
  private ArrayList mFunctions;

  public ScriptEngine()
  {
    mScriptCode = "";
    mErrorMessage = "";
    mResult = null;
    mReferenceAssemblies = new ArrayList();
    mNamespaces = new ArrayList();
    mFunctions = new ArrayList();
  }

  /// <summary>
  /// Resets every setting and the compiled instance, so the engine can be reused for an unrelated
  /// script.
  /// </summary>
  public void Clear()
  {
    mScriptCode = "";
    mErrorMessage = "";
    mResult = null;
    mScriptClass = null;
    mReferenceAssemblies.Clear();
    mNamespaces.Clear();
    mFunctions.Clear();
  }

  public void AddNamespace(string assemblyNamespace)
  {
    mNamespaces.Add(assemblyNamespace);
  }

  public void AddReferenceAssembly(string assemblyFileName)
  {
    mReferenceAssemblies.Add(assemblyFileName);
  }

  public void AddFunction(string code)
  {
    mFunctions.Add(code);
  }

  public void AddFunction(System.Text.StringBuilder code)
  {
    mFunctions.Add(code.ToString());
  }

  public string ErrorMessage
  {
    get
    {
      return mErrorMessage;
    }
  }

  public object Result
  {
    get
    {
      return mResult;
    }
  }

  /// <summary>
  /// Builds the script instance without running it. Success means ErrorMessage stayed empty,
  /// because CreateScriptingClass records failures there instead of throwing.
  /// </summary>
  public bool Compile()
  {
    mResult = null;
    mErrorMessage = "";
    bool ret = false;
    mScriptClass = CreateScriptingClass();
    if (mErrorMessage == "")
    {
      ret = true;
    }
    return ret;
  }

  public object ScriptClass
  {
    get
    {
      return mScriptClass;
    }
  }

  /// <summary>
  /// Each call adds text to the body of the generated Result function, and every piece ends with
  /// CRLF.
  /// </summary>
  public void AddCode(string code)
  {
    mScriptCode = mScriptCode + code + "\r\n";
  }

  /// <summary>
  /// Recompiles on every call, then runs Result. A false return means ErrorMessage holds compile or
  /// runtime error text, and Result stays null.
  /// </summary>
  public bool Execute()
  {
    mErrorMessage = "";
    mResult = null;
    try
    {
      mScriptClass = CreateScriptingClass();
    }
    catch (System.Exception ex)
    {
      mErrorMessage = ex.Message;
    }
    bool ret;
    if (mErrorMessage != "")
    {
      ret = false;
    }
    else
    {
      try
      {
        mResult = mScriptClass.Result();
      }
      catch (System.Exception ex)
      {
        mErrorMessage = ex.Message;
      }
      ret = mErrorMessage == "";
    }
    return ret;
  }

  /// <summary>
  /// Local file path of this assembly, added as a reference so the generated class can inherit
  /// ScriptBase.
  /// </summary>
  private string AssemblyFilename()
  {
    Uri uriCodeBase = new Uri(Assembly.GetExecutingAssembly().Location);
    return uriCodeBase.LocalPath;
  }

private ScriptBase CreateScriptingClass()
  {
    ScriptBase ret;
    Assembly assembly;
    string code;
    List<Microsoft.CodeAnalysis.PortableExecutableReference> referenceBuilder =
    [
      AssemblyGenerator.GetPortableRef(AssemblyGenerator.SysAssembly),
      AssemblyGenerator.GetPortableRef(AssemblyGenerator.SysDataAssembly),
      AssemblyGenerator.GetPortableRef(AssemblyGenerator.SysPriCoreAssembly),
      AssemblyGenerator.GetPortableRef(AssemblyGenerator.SysRuntimeAssembly),
      AssemblyGenerator.GetPortableRef(AssemblyGenerator.SysWinFormAssembly),
      AssemblyGenerator.GetPortableRef(AssemblyGenerator.MSVBAssembly),
      AssemblyGenerator.GetPortableRef(AssemblyGenerator.MSVBCoreAssembly),
      AssemblyGenerator.GetPortableRef(AssemblyFilename())
    ];

    foreach (string f in mReferenceAssemblies)
    {
      referenceBuilder.Add(AssemblyGenerator.GetPortableRef(f));
    }

    code = "imports system.windows.forms\r\nimports Microsoft.VisualBasic\r\nImports System.Math\r\n";
    foreach (string ns in mNamespaces)
    {
      code = code + "imports " + ns + "\r\n";
    }
    // For example, with namespace X and body 'return 1', the source holds the three default
    // imports and then 'imports X'. Next comes class ScriptExecution inheriting ScriptBase, whose
    // Result function contains 'return 1'. Added functions follow before 'end class'.
    code = code + "public class ScriptExecution\r\ninherits " + typeof(ScriptBase).FullName + "\r\npublic overrides function Result() as object\r\n" + mScriptCode + "\r\nend function\r\n";
    foreach (string s in mFunctions)
    {
      code = code + s + "\r\n";
    }
    code = code + "end class";

#pragma warning disable CS8604 // Mögliches Nullverweisargument.
    List<Microsoft.CodeAnalysis.Diagnostic> compileErrors = null;

    try
    {
      var compileResult = AssemblyGenerator.CompileVB(code, referenceBuilder, null);
      assembly = AssemblyGenerator.CreateAssembly(compileResult, out compileErrors);
    }
    catch (System.Exception ex)
    {
      mErrorMessage = ex.Message;
      ret = null;
      return ret;
    }

    // Every diagnostic text is appended to ErrorMessage with no separator, and no instance is
    // created.
    if (compileErrors.Count > 0)
    {
      foreach (var diag in compileErrors)
      {
        mErrorMessage += diag.ToString();
      }
      ret = null;
    }
    else
    {
      try
      {
        // The generated type is found by name, with case ignored and an exception if it is
        // missing. It is then created with its parameterless constructor and cast to ScriptBase.
        ret =  (ScriptBase)Activator.CreateInstance(assembly.GetType("ScriptExecution",true,true));
      }
      catch (System.Exception ex)
      {
        mErrorMessage = ex.Message;
        ret = null;
      }
    }

#pragma warning restore CS8604 // Mögliches Nullverweisargument.
    return ret;
  }

}
